using System;
using TestDox.Core.Configuration;

namespace TestDox.Core.Output
{
    /// <summary>
    /// A log of a TestDox run
    /// </summary>
    public interface ILog
    {
        void Setup(VerbosityLevel level, string path);

        void Info(string message, params object[] values);

        void Error(string message, Exception ex);

        void SayGoodbye(IFeedback feedback);
    }
}
