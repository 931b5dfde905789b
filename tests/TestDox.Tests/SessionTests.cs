/*
 * Drives TestDox.Core in-process: a session is built on a feedback channel, loaded with command
 * line words, then run with a log and an output writer. RecordingFeedback keeps the formatted text
 * of every Info, Warning, Error, Important and Update call and drops Debug, so tests can assert on
 * exact lines. The Load helper points the search path at the sample folder and the output at a
 * given folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TestDox.Core;
using TestDox.Core.Configuration;
using TestDox.Core.Output;
using Xunit;

namespace TestDox.Tests
{
    /// <summary>
    /// TestDox.Core as a library caller uses it: Load, then Run with a log and a writer
    /// </summary>
    public class SessionTests
    {
        private class RecordingFeedback : IFeedback
        {
            internal readonly List<string> Lines = new List<string>();

            public void Setup(VerbosityLevel level) { }
            public void Debug(string message, params object[] values) { }
            public void Info(string message, params object[] values) { Lines.Add(string.Format(message, values)); }
            public void Warning(string message, params object[] values) { Lines.Add(string.Format(message, values)); }
            /// <summary>
            /// Only the top exception message is kept, whereas ConsoleFeedback also prints the
            /// inner exceptions.
            /// </summary>
            public void Error(string message, Exception ex) { Lines.Add(message + ": " + ex.Message); }
            public void Important(string message) { Lines.Add(message); }
            public void Update(string message) { Lines.Add(message); }
        }

        private static TestDoxSession Load(IFeedback feedback, string outFolder, params string[] args)
        {
            var session = new TestDoxSession(feedback);
            // Extra words come last, so a repeated name such as /P replaces the default, since
            // Arguments keeps the last value.
            Assert.True(session.Load(new[] { "/P:" + TestDoxRun.SampleFolder, "/O:" + outFolder, "/NC" }.Concat(args).ToArray()));
            return session;
        }

        [Theory]
        [InlineData(typeof(TextOutputWriter), "TestDox Analysis\n\nCalculator\n - Adds Two Numbers\n - Divide by zero throws\n\nParser\n - Parse XML File\n")]
        [InlineData(typeof(HtmlOutputWriter), "<h3>Calculator<small> (Sample.CalculatorTests)</small></h3>")]
        [InlineData(typeof(XmlOutputWriter), "prettyName=\"Adds Two Numbers\"")]
        [InlineData(typeof(BriefHtmlOutputWriter), "<li>Divide by zero throws</li>")]
        public void Each_writer_reports_the_readable_names(Type writerType, string expected)
        {
            string outFolder = TestDoxRun.NewFolder();
            // The writer is created bare, so the session itself must set it up in the output
            // folder, as the directory check below confirms.
            var writer = (IOutputWriter)Activator.CreateInstance(writerType);

            Assert.True(Load(new RecordingFeedback(), outFolder).Run(new NullLog(), writer));

            Assert.Contains(expected, File.ReadAllText(writer.OutputFile));
            Assert.Equal(outFolder, Path.GetDirectoryName(writer.OutputFile));
        }

        [Fact]
        public void File_log_lands_beside_the_report_with_the_lines_its_verbosity_allows()
        {
            string scanFolder = TestDoxRun.NewFolder(true);
            File.WriteAllText(Path.Combine(scanFolder, "Broken.dll"), "not an assembly");
            string minFolder = TestDoxRun.NewFolder();
            string maxFolder = TestDoxRun.NewFolder();
            var feedback = new RecordingFeedback();

            // Both runs share one feedback channel, so its lines mix, and only the Max log path is
            // checked among them.
            Load(feedback, minFolder, "/P:" + scanFolder, "/LV:Min").Run(new FileLog(), new TextOutputWriter());
            Load(feedback, maxFolder, "/P:" + scanFolder, "/LV:Max").Run(new FileLog(), new TextOutputWriter());

            string minLog = File.ReadAllText(Directory.GetFiles(minFolder, "TestDox.Log.*.txt").Single());
            string maxLog = Directory.GetFiles(maxFolder, "TestDox.Log.*.txt").Single();
            Assert.Single(Directory.GetFiles(maxFolder, "TestDox.Out.*.txt"));
            Assert.StartsWith("Error occurred accessing assembly " + Path.Combine(scanFolder, "Broken.dll"), minLog);
            // At Min the log keeps the load error but no Info lines.
            Assert.DoesNotContain("Found", minLog);
            // Lines containing "   at " come from a stack trace, which FileLog writes only at Max,
            // through Exception.ToString.
            Assert.DoesNotContain("   at ", minLog);
            Assert.Contains("    Found method TestAddsTwoNumbers", File.ReadAllText(maxLog));
            Assert.Contains("Found 2 test classes and 3 test methods", File.ReadAllText(maxLog));
            Assert.Contains("   at ", File.ReadAllText(maxLog));
            Assert.Contains("Log written to " + maxLog, feedback.Lines);
        }

        [Fact]
        public void Run_before_load_a_second_load_and_a_null_log_throw()
        {
            var session = new TestDoxSession(new RecordingFeedback());

            // Run before Load and a second Load are rejected with InvalidOperationException, and a
            // null log fails the null check with ArgumentNullException.
            Assert.Throws<InvalidOperationException>(() => session.Run(new NullLog(), new XmlOutputWriter()));
            Assert.True(session.Load(new[] { "/NC" }));
            Assert.Throws<InvalidOperationException>(() => session.Load());
            Assert.Throws<ArgumentNullException>(() => session.Run(null, new XmlOutputWriter()));
        }
    }
}
