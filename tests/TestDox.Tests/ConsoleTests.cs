/*
 * Runs the console program end to end as a separate process through TestDoxRun, then checks what
 * it printed and which files it left behind. Each run writes into fresh temporary folders, some
 * holding copies of the sample assemblies, so every report lands in a folder of its own. The
 * expected counts rest on the samples yielding two test classes and three test methods.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TestDox.Tests
{
    /// <summary>
    /// The console program, started as its users start it, on the sample NUnit and MSTest classes
    /// </summary>
    public class ConsoleTests
    {
        /// <summary>
        /// Single fails unless exactly one report matches, which is why each run needs an unused
        /// output folder.
        /// </summary>
        private static string Report(string folder)
        {
            return Directory.GetFiles(folder, "TestDox.Out.*.html").Single();
        }

        [Fact]
        public void Help_switches_print_the_full_or_the_quick_help_and_scan_nothing()
        {
            string full = TestDoxRun.Console(TestDoxRun.NewFolder(), "/?");
            string quick = TestDoxRun.Console(TestDoxRun.NewFolder(), "/QH");

            Assert.Contains("Shorthand /T", full);
            Assert.Contains("Examples:", full);
            Assert.Contains("/NoFiles", quick);
            Assert.DoesNotContain("Shorthand /T", quick);
            // Neither output contains "Found", which shows that both help switches stop the run
            // before any scan.
            Assert.DoesNotContain("Found", full + quick);
        }

        [Fact]
        public void Without_arguments_the_current_folder_is_scanned_echoed_and_reported_in_brief_html()
        {
            string folder = TestDoxRun.NewFolder(true);

            string output = TestDoxRun.Console(folder);

            Assert.StartsWith("TestDox 1.0.100", output);
            // Shows the default naming: "CalculatorTests" becomes "Calculator", "ParserTest"
            // becomes "Parser", "TestAddsTwoNumbers" loses its leading "Test", underscores turn
            // into spaces, and "ParseXMLFile" splits into "Parse XML File".
            Assert.Contains("\nCalculator\n - Adds Two Numbers\n - Divide by zero throws\n\nParser\n - Parse XML File\n", output);
            Assert.Contains("Found 2 test classes and 3 test methods", output);
            Assert.Contains("Output written to " + Report(folder), output);
            string report = File.ReadAllText(Report(folder));
            Assert.StartsWith("\uFEFF<html>", report);
            Assert.Contains("<h2>Calculator</h2>", report);
            Assert.Contains("<li>Parse XML File</li>", report);
        }

        [Fact]
        public void Path_pattern_filter_and_recursive_choose_the_assemblies()
        {
            string root = TestDoxRun.NewFolder();
            // Moves the samples one level below root, so only a recursive search starting at root
            // reaches them.
            Directory.Move(TestDoxRun.NewFolder(true), Path.Combine(root, "project"));
            string pattern = Path.Combine(root, "*");

            // /F takes ';'-separated file patterns, and this filter is expected to match exactly
            // one assembly.
            string recursive = TestDoxRun.Console(root, "/P:" + pattern, "/R", "/F:Sample*.dll;*.none", "/FV:Max", "/NC");
            string flat = TestDoxRun.Console(root, "/P:" + pattern, "/NC");
            // Adding /R is not enough here: with the path pattern "project*ject" the run is
            // expected to find no test classes.
            string overlapping = TestDoxRun.Console(root, "/P:" + Path.Combine(root, "project*ject"), "/R", "/NC");

            Assert.Contains("Found 1 assemblies", recursive);
            Assert.Contains("Found 2 test classes and 3 test methods", recursive);
            Assert.Contains("Found 0 test classes", flat);
            Assert.Contains("Found 0 test classes", overlapping);
        }

        [Fact]
        public void Class_and_method_attribute_names_choose_what_counts_as_a_test()
        {
            // /C keeps only classes marked TestFixtureAttribute, which drops ParserTest. /M:test,
            // written in lower case, still picks the two NUnit methods.
            string output = TestDoxRun.Console(TestDoxRun.SampleFolder, "/C:TestFixtureAttribute", "/M:test", "/O:" + TestDoxRun.NewFolder(), "/NC");

            Assert.Contains("Found 1 test classes and 2 test methods", output);
            Assert.DoesNotContain("Parser", output);
        }

        [Fact]
        public void Trim_words_replace_the_default_leading_and_trailing_words()
        {
            string output = TestDoxRun.Console(TestDoxRun.SampleFolder, "/TL:Parse", "/TT:File", "/O:" + TestDoxRun.NewFolder(), "/NC");

            // Replacing the trim words switches the defaults off. "Tests" and the leading "Test"
            // now stay, and the methods still come out in alphabetical order.
            Assert.Contains("\nCalculator Tests\n - Divide by zero throws\n - Test Adds Two Numbers\n", output);
            // "Parse XML File" loses "Parse" at the front and "File" at the end, leaving just
            // "XML".
            Assert.Contains(" - XML\n", output);
        }

        [Fact]
        public void Title_is_shown_in_the_report_written_to_the_out_folder()
        {
            string outFolder = TestDoxRun.NewFolder();

            TestDoxRun.Console(TestDoxRun.SampleFolder, "/T:Sprint Review", "/O:" + outFolder, "/NC");

            Assert.Contains("<h1>Sprint Review</h1>", File.ReadAllText(Report(outFolder)));
        }

        [Fact]
        public void Feedback_verbosity_and_no_echo_set_what_the_console_shows()
        {
            string folder = TestDoxRun.NewFolder(true);

            string max = TestDoxRun.Console(folder, "/FV:Max", "/NC");
            string min = TestDoxRun.Console(folder, "/FV:min", "/NC");
            string noEcho = TestDoxRun.Console(folder, "/NE", "/NC");

            Assert.Contains("  FV = Max", max);
            Assert.Contains("Examining " + Path.Combine(folder, "SampleTests.dll"), max);
            Assert.Contains("ms elapsed", max);
            // At Min even the summary line disappears, yet the banner still starts the output.
            Assert.DoesNotContain("Found", min);
            Assert.StartsWith("TestDox 1.0.100", min);
            // /NE hides the per-class echo but keeps the summary line.
            Assert.DoesNotContain("Calculator", noEcho);
            Assert.Contains("Found 2 test classes and 3 test methods", noEcho);
        }

        [Fact]
        public void No_files_removes_the_report_and_does_not_announce_it()
        {
            string folder = TestDoxRun.NewFolder(true);

            string output = TestDoxRun.Console(folder, "/NF", "/NC");

            Assert.Contains("Found 2 test classes", output);
            Assert.DoesNotContain("Output written", output);
            // No TestDox.Out.* file remains, and the run does not announce an output file.
            Assert.Empty(Directory.GetFiles(folder, "TestDox.Out.*"));
        }

        [Fact]
        public void View_hands_the_report_to_the_desktop_opener_before_no_files_removes_it()
        {
            string folder = TestDoxRun.NewFolder(true);

            string output = TestDoxRun.Console(folder, "/V", "/NF", "/FV:Max", "/NC");

            // The xdg-open found first on PATH, from the stubs folder, prints the matched line.
            // The following blank line and "Removing files" show that viewing happens before
            // removal.
            Assert.Matches("xdg-open: asked to open " + Regex.Escape(folder) + "/TestDox.Out.[0-9]+.html\n\nRemoving files", output);
            Assert.DoesNotContain("Error", output);
            Assert.Empty(Directory.GetFiles(folder, "TestDox.Out.*"));
        }

        [Theory]
        [InlineData("/Title", "Argument 'Title' must have a value")]
        [InlineData("/View:yes", "'yes' was not recognized as a valid Boolean")]
        [InlineData("/FV:Loud", "Argument 'FeedbackVerbosity' must be one of Min, Normal, Max, not 'Loud'")]
        [InlineData("/P:/no/such/folder", "Assembly search path '/no/such/folder' does not exist")]
        [InlineData("/O:/no/such/folder", "Output location '/no/such/folder' does not exist")]
        public void Configuration_mistakes_end_the_run_with_the_reason_and_the_help_hint(string argument, string reason)
        {
            // Each bad argument must end the run during configuration with its reason and the help
            // hint, before any scan begins.
            string folder = TestDoxRun.NewFolder(true);

            string output = TestDoxRun.Console(folder, argument, "/NC");

            Assert.Contains("Error occurred during TestDox configuration", output);
            Assert.Contains(reason, output);
            Assert.Contains("Type TestDox.exe /? for command line help", output);
            Assert.DoesNotContain("Found", output);
        }

        [Fact]
        public void Unknown_arguments_are_ignored_and_an_assembly_that_cannot_load_is_reported_while_the_scan_goes_on()
        {
            string folder = TestDoxRun.NewFolder(true);
            File.WriteAllText(Path.Combine(folder, "Broken.dll"), "not an assembly");

            string output = TestDoxRun.Console(folder, "/Colour:red", "/NC");

            // The warning shows the name upper-cased, because that is how Arguments.Parse stores
            // it.
            Assert.Contains("Ignoring unknown argument 'COLOUR'", output);
            // The unreadable file is reported, yet the real assemblies still give the full count.
            Assert.Contains("Error occurred accessing assembly " + Path.Combine(folder, "Broken.dll"), output);
            Assert.Contains("Found 2 test classes and 3 test methods", output);
        }
    }
}
