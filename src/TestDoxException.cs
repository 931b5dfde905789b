using System;

namespace TestDox.Core
{
    /// <summary>
    /// A failure that TestDox reports to the user
    /// </summary>
    public class TestDoxException : Exception
    {
        public TestDoxException(string message)
            : base(message)
        {
        }

        public TestDoxException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
