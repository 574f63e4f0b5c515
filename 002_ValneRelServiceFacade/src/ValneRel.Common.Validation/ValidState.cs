using System;

namespace ValneRel.Common.Validation
{
    /// <summary>
    /// Checks a condition and throws the given exception type when it does not hold.
    /// </summary>
    public static class ValidState
    {
        public static void Requires<TException>(bool condition, string message = null) where TException : Exception
        {
            if (!condition)
                throw message == null
                    ? Activator.CreateInstance<TException>()
                    : (TException)Activator.CreateInstance(typeof(TException), message);
        }
    }
}
