/*
 * Scans assemblies for test classes and test methods and gathers what it finds into OutputData.
 * Run makes a fresh OutputGenerator, gets file names from AssemblyFinder, then for each file asks
 * ClassFinder for its classes and MethodFinder for each class's methods, recording every item
 * through AddAssembly, AddClass and AddMethod. The friendly names those calls return are what gets
 * echoed to feedback. A failure inside one assembly is caught and logged, and the scan moves on to
 * the next file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TestDox.Core.Configuration;
using TestDox.Core.Finders;
using TestDox.Core.Output;
using TestDox.Core.Utility;

namespace TestDox.Core
{
    /// <summary>
    /// Perform TestDox analysis and return the output data
    /// </summary>
    internal class TestDoxRunner
    {
        /// <summary>
        /// Class used for user feedback
        /// </summary>
        private IFeedback feedback;

        /// <summary>
        /// The log to write to
        /// </summary>
        private ILog log;

        /// <summary>
        /// The configuration for this runner
        /// </summary>
        private Configuration.Configuration configuration;

        /// <summary>
        /// Initializes a new instance of the TestDoxRunner class.
        /// </summary>
        /// <param name="feedback">Class used for user feedback</param>
        /// <param name="log">The log to write to</param>
        /// <param name="configuration">The configuration to use</param>
        internal TestDoxRunner(IFeedback feedback, ILog log, Configuration.Configuration configuration)
        {
            this.feedback = feedback;
            this.log = log;
            this.configuration = configuration;
        }

        /// <summary>
        /// Run a TestDox analysis
        /// </summary>
        /// <returns>The results of the analysis</returns>
        internal OutputData Run()
        {
            // A new generator per call means the counts and lists start empty each time Run is
            // used.
            var outputGenerator = new OutputGenerator(configuration);

            // StartTime must be set before any timing or Data read, since both the elapsed figure
            // and the XML start attribute come from it.
            outputGenerator.StartTime = DateTime.Now;

            log.Info(AssemblyProperties.AssemblyProduct);
            log.Info(AssemblyProperties.AssemblyFileVersion);
            log.Info(AssemblyProperties.AssemblyDescription);
            log.Info(AssemblyProperties.AssemblyCopyright);
            log.Info("Start: {0:F}\n", outputGenerator.StartTime.ToLongTimeString());

            feedback.Debug("\nLooking for assemblies...");

            // Splitting drops empty entries and Distinct removes repeats, so "*.dll;;*.exe;*.dll"
            // becomes the two patterns *.dll and *.exe.
            var searchPattern = configuration.AssemblyNameFilter.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Distinct().ToArray();
            var assemblyFileNames = AssemblyFinder.FindAssemblies(configuration.AssemblySearchPath, configuration.Recursive, searchPattern);
            feedback.Debug("\nFound {0} assemblies", assemblyFileNames.Count());

            foreach (var assemblyFileName in assemblyFileNames)
            {
                // The assembly is recorded before the try, so one that fails to load still counts
                // toward AssemblyCount and appears in the output.
                outputGenerator.AddAssembly(assemblyFileName);

                feedback.Debug("\nExamining {0}", assemblyFileName);
                log.Info("Examining {0}", assemblyFileName);

                // strip out duplicates
                var testClassFilter = configuration.TestClassAttributes.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Distinct().ToArray();
                
                // An exception here abandons only the rest of this assembly; classes and methods
                // already added for it stay in the generator.
                try // in case any assemblies blow up on load
                {
                    var classNames = ClassFinder.FindClasses(assemblyFileName, testClassFilter);
                    foreach (var className in classNames)
                    {
                        string friendlyClassName = outputGenerator.AddClass(assemblyFileName, className);

                        log.Info("\nExamining class {0}", className);
                        // With echo on, the friendly class name goes out at Info level; with
                        // NoEcho only the raw name appears, at Debug level.
                        if (!configuration.NoEcho)
                        {
                            feedback.Info("\n{0}", friendlyClassName);
                        }
                        else
                        {
                            feedback.Debug("  {0}", className);
                        }

                        // strip out duplicates
                        var testMethodFilter = configuration.TestMethodAttributes.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Distinct().ToArray();
                        // MethodFinder returns the names of public, non-abstract, non-virtual
                        // methods whose attribute matches, in the order reflection lists them.
                        var methods = MethodFinder.FindMethods(assemblyFileName, className, testMethodFilter);

                        var friendlyMethods = new List<string>();
                        foreach (var method in methods)
                        {
                            var friendlyMethodName = outputGenerator.AddMethod(assemblyFileName, className, method);
                            friendlyMethods.Add(friendlyMethodName);

                            log.Info("    Found method {0}", method);
                            if (configuration.NoEcho)
                            {
                                feedback.Debug("    {0}", method);
                            }
                        }

                        if (!configuration.NoEcho)
                        {
                            // Only the echoed list is sorted; the generator keeps methods in
                            // discovery order for the XML.
                            friendlyMethods.Sort();
                            foreach (var friendlyMethod in friendlyMethods)
                            {
                                feedback.Info(" - {0}", friendlyMethod);
                            }
                        }

                        feedback.Debug("    ...found {0} test methods", methods.Count());
                    }

                    feedback.Debug("  ...found {0} test classes", classNames.Count());
                }
                catch (Exception e) // in case the assembly can't be loaded for some reason
                {
                    feedback.Error("\nError occurred accessing assembly " + assemblyFileName, e);
                    log.Error("Error occurred accessing assembly " + assemblyFileName, e);
                }
            }

            // EndTime is set before Data is read, so both times reach the XML and the elapsed time
            // covers every assembly.
            outputGenerator.EndTime = DateTime.Now;

            feedback.Debug("\nSearched {0} assemblies", outputGenerator.AssemblyCount);
            // The #,0 format rounds to whole milliseconds with group separators, so 12345.6 is
            // shown as 12,346 under a culture that groups with commas.
            feedback.Debug("{0:#,0} ms elapsed", outputGenerator.EndTime.Subtract(outputGenerator.StartTime).TotalMilliseconds);
            feedback.Info("\nFound {0} test classes and {1} test methods", outputGenerator.ClassCount, outputGenerator.MethodCount);

            log.Info("\nSearched {0} assemblies", outputGenerator.AssemblyCount);
            log.Info("{0:#,0} ms elapsed", outputGenerator.EndTime.Subtract(outputGenerator.StartTime).TotalMilliseconds);
            log.Info("Found {0} test classes and {1} test methods", outputGenerator.ClassCount, outputGenerator.MethodCount);
            log.Info("Finish: {0:F}", outputGenerator.EndTime.ToLongTimeString());

            // Data builds a new XDocument from the generator's lists on each read, so this single
            // read captures the finished scan.
            return outputGenerator.Data;
        }
    }
}
