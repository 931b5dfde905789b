using System;
using System.IO;
using TestDox.Core.Configuration;

namespace TestDox.Core.Output
{
    /// <summary>
    /// A log file in the output folder: Info lines at Normal and Max, errors always, with their
    /// stack trace at Max
    /// </summary>
    public class FileLog : ILog
    {
        private VerbosityLevel level;
        private string file;

        public void Setup(VerbosityLevel level, string path)
        {
            this.level = level;
            file = Path.GetFullPath(Path.Combine(path, String.Format("TestDox.Log.{0:yyyyMMddHHmmss}.txt", DateTime.Now)));
            File.WriteAllText(file, string.Empty);
        }

        public void Info(string message, params object[] values)
        {
            if (level >= VerbosityLevel.Normal)
            {
                File.AppendAllText(file, String.Format(message, values) + Environment.NewLine);
            }
        }

        public void Error(string message, Exception ex)
        {
            File.AppendAllText(file, message + Environment.NewLine + (level >= VerbosityLevel.Max ? ex.ToString() : ex.Message) + Environment.NewLine);
        }

        public void SayGoodbye(IFeedback feedback)
        {
            feedback.Info("Log written to {0}", file);
        }
    }
}
