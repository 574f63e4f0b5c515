using System;
using System.Security.Cryptography;
using System.Text;

namespace ValneRel.Common
{
    /// <summary>
    /// One-way encryption of passwords: the same text always gives the same result, and nothing
    /// turns it back.
    /// </summary>
    public static class Cryptography
    {
        public static string Encrypt(string text)
        {
            return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }
}
