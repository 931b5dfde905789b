/*
 * Drives a TestDox analysis from outside the core: the constructor prints the banner, Load turns
 * command-line arguments into a validated Configuration, and Run hands that Configuration to a
 * TestDoxRunner and passes its OutputData to an output writer. Load must succeed before Run, since
 * Run throws while Configuration is null, and Load throws once a Configuration is set, so a
 * session loads successfully at most once. Errors inside either method's try block are reported
 * through the shared feedback object and become a false result rather than being rethrown.
 * GetCommandLineHelp builds the text printed when a help switch is given.
 */
using System;
using CuttingEdge.Conditions;
using TestDox.Core.Configuration;
using TestDox.Core.Output;
using TestDox.Core.Utility;

namespace TestDox.Core
{
    /// <summary>
    /// Starting point for the core TestDox object model
    /// </summary>
    public class TestDoxSession
    {
        /// <summary>
        /// Class used for user feedback
        /// </summary>
        private IFeedback feedback;

        /// <summary>
        /// The configuration object parsed from the command line and the app config
        /// </summary>
        public Configuration.Configuration Configuration { get; private set; }

        /// <summary>
        /// Initializes a new instance of the TestDoxSession class
        /// </summary>
        /// <param name="feedback">Class used for user feedback</param>
        public TestDoxSession(IFeedback feedback)
        {
            this.feedback = feedback;

            // The banner is written before Load calls feedback.Setup, so it appears under whatever
            // verbosity the feedback object starts with, and it is printed even if configuration
            // later fails.
            ShowBanner();
        }

        /// <summary>
        /// Load TestDox configuration
        /// </summary>
        /// <returns>True if loaded successfully</returns>
        public bool Load()
        {
            // An empty array takes the same path as a command line with no switches, including the
            // update check unless the built configuration sets NoCheck.
            return Load(new string[] { });
        }

        /// <summary>
        /// Load TestDox configuration
        /// </summary>
        /// <param name="args">Command line arguments</param>
        /// <returns>True if loaded successfully</returns>
        /// <remarks>The settings are stored in the Configuration property</remarks>
        public bool Load(string[] args)
        {
            // Only a successful Load leaves Configuration set; the help path and the error path
            // both leave it null, so Load may be called again after either.
            if (Configuration != null)
            {
                throw new InvalidOperationException("Cannot load configuration if it has already been loaded");
            }

            // Argument parsing, building, validation, feedback setup and the update check all sit
            // inside this try, so an exception from any of them ends Load with false.
            try
            {
                Arguments arguments = Arguments.Parse(args);

                // Any of the four help keys prints help and stops without building a
                // configuration; QH alone selects the short form, so /? given together with /QH
                // still produces quick help.
                if (arguments.ContainsKey("?") || arguments.ContainsKey("H") || arguments.ContainsKey("QH") || arguments.ContainsKey("HELP"))
                {
                    feedback.Info(GetCommandLineHelp(arguments.ContainsKey("QH")));
                    return false;
                }
                else
                {
                    // The configuration is kept in a local and published to the property only
                    // after ConfigurationValidator.Validate returns, so a configuration that fails
                    // validation by throwing is never seen by Run.
                    var config = ConfigurationBuilder.BuildFromArgs(feedback, arguments);
                    
                    ConfigurationValidator.Validate(feedback, config);

                    Configuration = config;
                    // Feedback verbosity can only be applied once the configuration is known, so
                    // messages before this point, including the banner, are not filtered by the
                    // configured level.
                    feedback.Setup(Configuration.FeedbackVerbosity);

                    // The update check runs after Configuration is assigned but still inside the
                    // try; if it throws, the catch below clears Configuration again and Load
                    // returns false although the arguments were valid.
                    if (!Configuration.NoCheck)
                    {
                        DoUpdatedVersionCheck();
                    }

                    return true;
                }
            }
            catch (Exception e)
            {
                // Resetting to null undoes the assignment above when the failure came from Setup
                // or the update check, keeping the rule that Run only sees a fully loaded
                // configuration.
                Configuration = null;
                feedback.Error("\nError occurred during TestDox configuration", e);
                feedback.Info("Type TestDox.exe /? for command line help");
                return false;
            }
        }

        /// <summary>
        /// Run the TestDox analysis
        /// </summary>
        /// <param name="log">The log to write to</param>
        /// <param name="output">The output writer to use</param>
        /// <returns>True if the analysis completes successfully</returns>
        public bool Run(ILog log, IOutputWriter output)
        {
            // This guard and the Configuration check below run before the try, so their exceptions
            // reach the caller instead of being reported through feedback and turned into false.
            Condition.Requires(log).IsNotNull();

            if (Configuration == null)
            {
                throw new InvalidOperationException("Cannot run if configuration has not been loaded");
            }

            try
            {
                // Both the log and the output writer are given the output location before the
                // runner starts, because TestDoxRunner.Run writes to the log from its first steps
                // and the writers shown save to OutputFile.
                log.Setup(Configuration.LogVerbosity, Configuration.OutputLocation);                

                output.Setup(Configuration.OutputLocation);

                var runner = new TestDoxRunner(feedback, log, Configuration);
                // The runner logs and echoes progress itself and handles per-assembly load errors
                // internally, so reaching the next line does not mean every assembly was read.
                var outputData = runner.Run();

                // Write runs even when NoFiles is set; the file it produces is deleted further
                // down.
                output.Write(outputData);

                // The console only mentions the output file when it will be kept, but the log
                // records its path in every case.
                if (!Configuration.NoFiles)
                {
                    feedback.Info("\nOutput written to {0}", output.OutputFile);
                }

                log.Info("\nOutput written to {0}", output.OutputFile);

                log.SayGoodbye(feedback);

                // only view file if told to
                if (Configuration.View)
                {
                    feedback.Debug("\nOpening output...");
                    // Through the shell, the file is handed to the desktop's opener (xdg-open on
                    // Linux), which starts the application associated with its extension.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(output.OutputFile) { UseShellExecute = true });
                    // This pause sits between starting the viewer and the NoFiles deletion below,
                    // so with both View and NoFiles the opened application has two seconds before
                    // the file is removed.
                    System.Threading.Thread.Sleep(2000);
                }

                // Only the output writer's file is deleted here; nothing in this method removes
                // what the log may have written under the output location.
                if (Configuration.NoFiles)
                {
                    feedback.Debug("\nRemoving files...");
                    System.IO.File.Delete(output.OutputFile);
                }

                return true;
            }
            catch (Exception e)
            {
                // Any failure after the guards, whether in setup, the scan, Write, the viewer or
                // the delete, is reported to both feedback and the log and turns into false.
                feedback.Error("\nError occurred during TestDox analysis", e);
                log.Error("Error occurred during TestDox analysis", e);
                return false;
            }
        }

        /// <summary>
        /// Show banner text.
        /// </summary>
        private void ShowBanner()
        {
            feedback.Important(AssemblyProperties.BannerName);
            feedback.Important(AssemblyProperties.BannerText);
            feedback.Info("visit http://www.product-site.example for more info and updates");
        }

        /// <summary>
        /// Check for an updated version using the auto updater.
        /// </summary>
        private void DoUpdatedVersionCheck()
        {
            // A null result is taken to mean no update is available; when one is, the optional
            // Message follows the standard notice, both at Update level.
            var updateInfo = AutoUpdater.CheckForUpdate(@"http://www.product-site.example/update");
            if (updateInfo != null)
            {
                feedback.Update("An updated version is available - visit http://www.product-site.example");
                if (updateInfo.Message != null)
                {
                    feedback.Update(updateInfo.Message);
                }
            }
        }

        /// <summary>
        /// Get the command line help string.
        /// </summary>
        /// <param name="showJustQuickHelp">True to show quick help, false to show full help</param>
        /// <returns>The help string</returns>
        private string GetCommandLineHelp(bool showJustQuickHelp)
        {
            // The help is built in one pass: each switch gets its first line in both forms, while
            // continuation lines, blank separators and the examples block are added only for full
            // help.
            var help = new System.Text.StringBuilder();

            /////////////////////////////////////
            // heading

            if (!showJustQuickHelp)
            {
                // Exactly one of the two headings is written, and each points to the other form of
                // help.
                help.AppendLine(
                    "\nTestDox command line help (for quick help use /qh)"
                    );
            }

            if (showJustQuickHelp)
            {
                help.AppendLine(
                    "\nTestDox command line help (for full help use /?)"
                    );
            }

            help.AppendLine(
                "The following command line arguments are supported (all case insensitive, any order):\n"
                );

            /////////////////////////////////////
            // title

            help.AppendLine("  /Title:<value>              - <value> is the name of the report to produce");
            // Continuation lines are indented to sit under the description column of the switch's
            // first line.
            if (!showJustQuickHelp)
            { help.AppendLine("                                Use quotes if the title contains spaces"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Shorthand /T"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                e.g. /Title:\"My title\""); }

            if (!showJustQuickHelp)
            { help.AppendLine(); }

            /////////////////////////////////////
            // out

            help.AppendLine("  /Out:<value>                - <value> is the name of the folder to write the output to");
            if (!showJustQuickHelp)
            { help.AppendLine("                                Can be relative or absolute"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Use quotes if the path contains spaces"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                UNC is not supported"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Shorthand /O"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                e.g. /O:\"c:\\my logs\\\""); }

            if (!showJustQuickHelp)
            { help.AppendLine(); }

            /////////////////////////////////////
            // feedbackVerbosity

            help.AppendLine("  /FeedbackVerbosity:<value>  - <value> is the verbosity level for console feedback");
            if (!showJustQuickHelp)
            { help.AppendLine("                                Must be Min, Max or Normal"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Shorthand /FV"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                e.g. /FV:Min"); }

            if (!showJustQuickHelp)
            { help.AppendLine(); }

            /////////////////////////////////////
            // logVerbosity

            help.AppendLine("  /LogVerbosity:<value>       - <value> is the verbosity level for log file content");
            if (!showJustQuickHelp)
            { help.AppendLine("                                Must be Min, Max or Normal"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Shorthand /LV"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                e.g. /LV:Max"); }

            if (!showJustQuickHelp)
            { help.AppendLine(); }

            /////////////////////////////////////
            // path

            help.AppendLine("  /Path:<value>               - <value> is the path to search for assemblies in (recursively)");
            if (!showJustQuickHelp)
            { help.AppendLine("                                Can be relative or absolute"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Use quotes if the path contains spaces"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Shorthand /P"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                e.g. /P:\"c:\\temp\\my assemblies\\\""); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                e.g. /P:\"..\\..\\bin\\debug\\\""); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                e.g. /P:\".\\*\\bin\\debug\\\""); }

            if (!showJustQuickHelp)
            { help.AppendLine(); }

            /////////////////////////////////////
            // filter

            help.AppendLine("  /Filter:<value>             - <value> is the file mask used to filter assemblies");
            // The semicolon-separated form described here matches how TestDoxRunner splits
            // AssemblyNameFilter, dropping empty entries and repeats.
            if (!showJustQuickHelp)
            { help.AppendLine("                                Can specify multiple values separated by semi-colons"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Shorthand /F"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                e.g. /F:*.dll"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                e.g. /F:Test*.dll;*tests.exe"); }

            if (!showJustQuickHelp)
            { help.AppendLine(); }

            /////////////////////////////////////
            // classAttribute

            help.AppendLine("  /Class:<value>              - <value> is the name of the attribute class used to denote test classes");
            if (!showJustQuickHelp)
            { help.AppendLine("                                Can specify multiple values separated by semi-colons"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Do not have to include the word Attribute"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Shorthand /C"); }

            if (!showJustQuickHelp)
            { help.AppendLine(); }

            /////////////////////////////////////
            // methodAttribute

            help.AppendLine("  /Method:<value>             - <value> is the name of the attribute class used to denote test methods");
            if (!showJustQuickHelp)
            { help.AppendLine("                                Can specify multiple values separated by semi-colons"); }

            // This matches MethodFinder, which compares the last dotted part of each attribute's
            // type name against both the given word and the word plus Attribute, ignoring case.
            if (!showJustQuickHelp)
            { help.AppendLine("                                Do not have to include the word Attribute"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Shorthand /M"); }

            if (!showJustQuickHelp)
            { help.AppendLine(); }

            /////////////////////////////////////
            // trimLeading

            help.AppendLine("  /TrimLeading:<value>        - <value> is the word/words to be trimmed from the start of class and test names in all outputs");
            if (!showJustQuickHelp)
            { help.AppendLine("                                Can specify multiple values separated by semi-colons"); }

            // The defaults described in this entry and the TrimTrailing entry match the initial
            // values of TrimLeadingWords and TrimTrailingWords in Configuration.
            if (!showJustQuickHelp)
            { help.AppendLine("                                By default, the word Test will be trimmed"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Shorthand /TL"); }

            if (!showJustQuickHelp)
            { help.AppendLine(); }

            /////////////////////////////////////
            // trimTrailing

            help.AppendLine("  /TrimTrailing:<value>       - <value> is the word/words to be trimmed from the end of class and test names in all outputs");
            if (!showJustQuickHelp)
            { help.AppendLine("                                Can specify multiple values separated by semi-colons"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                By default, the words Test and Tests will be trimmed"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Shorthand /TT"); }

            if (!showJustQuickHelp)
            { help.AppendLine(); }

            /////////////////////////////////////
            // recursive

            help.AppendLine("  /Recursive                  - include this if you want to search for assemblies recursively");
            // This agrees with Recursive starting as false in Configuration.
            if (!showJustQuickHelp)
            { help.AppendLine("                                By default, only the /Path folder will be searched"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Shorthand /R"); }

            if (!showJustQuickHelp)
            { help.AppendLine(); }

            /////////////////////////////////////
            // view

            help.AppendLine("  /View                       - include this if you want to immediately view the output files");
            // View also starts as false in Configuration, so Run only opens the output when the
            // switch is given.
            if (!showJustQuickHelp)
            { help.AppendLine("                                By default, no output files will be displayed on completion"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Shorthand /V"); }

            if (!showJustQuickHelp)
            { help.AppendLine(); }

            /////////////////////////////////////
            // nocheck

            help.AppendLine("  /NoCheck                    - include this if you want to suppress TestDox update checks");
            // NoCheck starts false, so the check described here runs from Load unless the switch
            // is given.
            if (!showJustQuickHelp)
            { help.AppendLine("                                By default, TestDox will check for updated versions each time it runs"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Shorthand /NC"); }

            if (!showJustQuickHelp)
            { help.AppendLine(); }

            /////////////////////////////////////
            // noecho

            help.AppendLine("  /NoEcho                     - include this if you want to suppress TestDox echoing tests to the console");
            if (!showJustQuickHelp)
            { help.AppendLine("                                By default, TestDox will echo each test class and method found"); }

            if (!showJustQuickHelp)
            { help.AppendLine("                                Shorthand /NE"); }

            if (!showJustQuickHelp)
            { help.AppendLine(); }

            /////////////////////////////////////
            // nofiles

            help.AppendLine("  /NoFiles                    - include this if you want to prevent TestDox from writing any files to disk");
            // Under NoFiles, Run still writes the output file and removes it after any viewing, so
            // /View /NF as in the last example shows the output without keeping it.
            if (!showJustQuickHelp)
            { help.AppendLine("                                Shorthand /NF"); }

            if (!showJustQuickHelp)
            { help.AppendLine(); }

            /////////////////////////////////////
            // examples

            if (!showJustQuickHelp)
            {
                // Examples appear only in full help; quick help ends after the switch list.
                help.AppendLine("Examples:");
            }

            if (!showJustQuickHelp)
            {
                help.AppendLine();
            }

            if (!showJustQuickHelp)
            {
                help.AppendLine("  TestDox.exe");
            }

            if (!showJustQuickHelp)
            {
                help.AppendLine("  TestDox.exe /P:\"x:\\Build Output\" /F:*.Tests.dll /T:\"My TestDox Analysis\" /FV:Max");
            }

            if (!showJustQuickHelp)
            {
                help.AppendLine("  TestDox.exe /Out:\"x:\\Analysis Logs\" /r");
            }

            if (!showJustQuickHelp)
            {
                help.AppendLine("  TestDox.exe /view /nf");
            }

            // Load hands the whole result to feedback.Info as a single string.
            return help.ToString();
        }
    }
}
