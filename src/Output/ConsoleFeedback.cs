using System;
using TestDox.Core.Configuration;

namespace TestDox.Core.Output
{
    /// <summary>
    /// Feedback written to the console: Debug at Max only, Info at Normal and Max, the rest always
    /// </summary>
    public class ConsoleFeedback : IFeedback
    {
        private VerbosityLevel level = VerbosityLevel.Normal;

        public void Setup(VerbosityLevel level)
        {
            this.level = level;
        }

        public void Debug(string message, params object[] values)
        {
            if (level >= VerbosityLevel.Max)
            {
                System.Console.WriteLine(message, values);
            }
        }

        public void Info(string message, params object[] values)
        {
            if (level >= VerbosityLevel.Normal)
            {
                System.Console.WriteLine(message, values);
            }
        }

        public void Warning(string message, params object[] values)
        {
            System.Console.WriteLine(message, values);
        }

        /// <summary>
        /// Shows the message, then the messages of the exception and of each inner exception
        /// </summary>
        public void Error(string message, Exception ex)
        {
            System.Console.WriteLine(message);
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                System.Console.WriteLine("  " + e.Message);
            }
        }

        public void Important(string message)
        {
            System.Console.WriteLine(message);
        }

        public void Update(string message)
        {
            System.Console.WriteLine(message);
        }
    }
}
