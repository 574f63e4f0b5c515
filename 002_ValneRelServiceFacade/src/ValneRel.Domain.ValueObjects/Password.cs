namespace ValneRel.Domain.ValueObjects
{
    /// <summary>
    /// A user's password, as it is stored. It converts from and to string and prints as its value.
    /// </summary>
    public class Password
    {
        public string Value { get; set; }

        /// <summary>
        /// True when the given text equals the stored value, so an encrypted password is matched
        /// with an encrypted text and a plain one with a plain text.
        /// </summary>
        public bool Match(string password)
        {
            return Value == password;
        }

        public override string ToString()
        {
            return Value;
        }

        public static implicit operator Password(string value)
        {
            return value == null ? null : new Password { Value = value };
        }

        public static implicit operator string(Password password)
        {
            return password == null ? null : password.Value;
        }
    }
}
