/*
 * Provides one channel for reporting to the user while TestDox runs, with its level set through
 * Setup. Debug, Info and Warning take a composite format string with values, while Error,
 * Important and Update take finished text.
 */
using System;
using TestDox.Core.Configuration;

namespace TestDox.Core.Output
{
    /// <summary>
    /// Feedback to the user while TestDox runs
    /// </summary>
    public interface IFeedback
    {
        void Setup(VerbosityLevel level);

        void Debug(string message, params object[] values);

        void Info(string message, params object[] values);

        void Warning(string message, params object[] values);

        void Error(string message, Exception ex);

        void Important(string message);

        void Update(string message);
    }
}
