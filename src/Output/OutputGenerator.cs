using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using TestDox.Core.Utility;

namespace TestDox.Core.Output
{
    /// <summary>
    /// Generates output data using the configuration and assemblies/classes/methods added
    /// </summary>
    internal class OutputGenerator
    {
        #region Declarations

        /// <summary>
        /// The configuration for this output generator
        /// </summary>
        private Configuration.Configuration configuration;

        /// <summary>
        /// The list of assemblies added
        /// </summary>
        private List<TestDoxAssembly> assemblies = new List<TestDoxAssembly>();

        /// <summary>
        /// The list of classes added
        /// </summary>
        private List<TestDoxClass> classes = new List<TestDoxClass>();

        /// <summary>
        /// The list of methods added
        /// </summary>
        private List<TestDoxMethod> methods = new List<TestDoxMethod>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the OutputGenerator class.
        /// </summary>
        /// <param name="configuration">The configuration to use</param>
        internal OutputGenerator(Configuration.Configuration configuration)
        {
            // The configuration supplies the trim words for name formatting and the settings
            // written into the report.
            this.configuration = configuration;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get the output data
        /// </summary>        
        internal OutputData Data
            {
            // Each get builds a new document from the current lists, so reading it mid-run gives
            // partial data. XAttribute throws on a null value, so every setting written here must
            // be non-null. DateTime values are written in XML round-trip format. ToBriefHtml.xslt
            // reads this document, so element and attribute names must stay in step with it.
            // Classes and methods are kept as flat lists and linked back through their assembly
            // and class attributes.
            get
            {
                // create XDocument using memory rather than hitting a file
                XDocument xmlDoc = new XDocument(
                                        new XDeclaration("1.0", Encoding.UTF8.HeaderName, string.Empty),
                                        new XComment("Created by product-site.example"),
                                        new XElement("output",
                                            new XAttribute("version", AssemblyProperties.AssemblyFileVersion),
                                            new XAttribute("start", this.StartTime),
                                            new XAttribute("end", this.EndTime),
                                            new XElement("settings",
                                                new XAttribute("title", configuration.Title),
                                                new XAttribute("assemblySearchPath", configuration.AssemblySearchPath),
                                                new XAttribute("assemblyNameFilter", configuration.AssemblyNameFilter),
                                                new XAttribute("testClassAttributes", configuration.TestClassAttributes),
                                                new XAttribute("testMethodAttributes", configuration.TestMethodAttributes),
                                                new XAttribute("logLocation", configuration.OutputLocation),
                                                new XAttribute("feedbackVerbosity", configuration.FeedbackVerbosity),
                                                new XAttribute("logVerbosity", configuration.LogVerbosity)
                                                ),
                                            new XElement("assemblies",
                                                    assemblies.Select(a => new XElement("assembly",
                                                                            new XAttribute("name", a.Name)))),
                                            new XElement("classes",
                                                    classes.Select(c => new XElement("class",
                                                                        new XAttribute("assembly", c.Assembly),
                                                                        new XAttribute("name", c.Name),
                                                                        new XAttribute("prettyName", c.PrettyName)))),
                                            new XElement("methods",
                                                    methods.Select(m => new XElement("method",
                                                                        new XAttribute("assembly", m.Assembly),
                                                                        new XAttribute("class", m.Class),
                                                                        new XAttribute("name", m.Name),
                                                                        new XAttribute("prettyName", m.PrettyName)))))
                                            );

                // return the output data
                return new OutputData(xmlDoc);
            }
        }

        /// <summary>
        /// The time the analysis started
        /// </summary>
        internal DateTime StartTime { get; set; }

        /// <summary>
        /// The time the analysis ended
        /// </summary>
        internal DateTime EndTime { get; set; }

        /// <summary>
        /// Number of assemblies added
        /// </summary>
        internal int AssemblyCount { get; private set; }

        /// <summary>
        /// Number of classes added
        /// </summary>
        internal int ClassCount { get; private set; }

        /// <summary>
        /// Number of methods added
        /// </summary>
        internal int MethodCount { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Add an assembly to the output
        /// </summary>
        /// <param name="assembly">The assembly name</param>
        internal void AddAssembly(string assembly)
        {
            // Duplicates are not merged; each count always equals the length of its matching list.
            this.assemblies.Add(new TestDoxAssembly { Name = assembly });
            this.AssemblyCount++;
        }

        /// <summary>
        /// Add a class to the output
        /// </summary>
        /// <param name="assembly">The assenbly name</param>
        /// <param name="class">The class full name</param>
        /// <returns>The "pretty" class name</returns>
        internal string AddClass(string assembly, string @class)
        {
            // The pretty name is both stored for the report and returned for the console echo, so
            // the two always agree.
            string friendlyClassName = this.FormatClassName(@class);

            this.classes.Add(new TestDoxClass { Assembly = assembly, Name = @class, PrettyName = friendlyClassName });
            this.ClassCount++;

            return friendlyClassName;
        }

        /// <summary>
        /// Add a method to the output
        /// </summary>
        /// <param name="assembly">The assembly name</param>
        /// <param name="class">The class full name</param>
        /// <param name="method">The method name</param>
        /// <returns>The "pretty" method name</returns>
        internal string AddMethod(string assembly, string @class, string method)
        {
            string friendlyMethodName = this.FormatMethodName(method);

            this.methods.Add(new TestDoxMethod { Assembly = assembly, Class = @class, Name = method, PrettyName = friendlyMethodName });
            this.MethodCount++;

            return friendlyMethodName;
        }

        /// <summary>
        /// Format a class name
        /// </summary>
        /// <param name="className">The class name</param>
        /// <returns>A friendly class name</returns>
        private string FormatClassName(string className)
        {
            // Class names arrive as full names including the namespace, so ExtractClassName runs
            // first. Trimming runs last, so the trim words are matched against the formatted
            // words, not the raw identifier.
            var outputName = className.ExtractClassName()
                                        .StripUnderscores()
                                        .SplitCamelCase()
                                        .RemoveDoubleSpaces()
                                        .TrimWords(configuration.TrimLeadingWords, configuration.TrimTrailingWords);

            return outputName;
        }

        /// <summary>
        /// Format a method name
        /// </summary>
        /// <param name="methodName">The method name</param>
        /// <returns>A friendly method name</returns>
        private string FormatMethodName(string methodName)
        {
            // Same chain as for classes, but without ExtractClassName, because method names have
            // no namespace.
            var outputName = methodName.StripUnderscores()
                                        .SplitCamelCase()
                                        .RemoveDoubleSpaces()
                                        .TrimWords(configuration.TrimLeadingWords, configuration.TrimTrailingWords);

            return outputName;
        }

        #endregion

        #region Inner Classes

        /// <summary>
        /// Internal class for storing assembly name
        /// </summary>
        private class TestDoxAssembly
        {
            /// <summary>
            /// Gets or sets the assembly name
            /// </summary>
            public string Name { get; set; }
        }

        /// <summary>
        /// Internal class for storing class details
        /// </summary>
        private class TestDoxClass
        {
            /// <summary>
            /// Gets or sets the assembly name
            /// </summary>
            public string Assembly { get; set; }

            /// <summary>
            /// Gets or sets the class name
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Gets or sets the friendly class name
            /// </summary>
            public string PrettyName { get; set; }
        }

        /// <summary>
        /// Internal class for storing method details
        /// </summary>
        private class TestDoxMethod
        {
            /// <summary>
            /// Gets or sets the assembly name
            /// </summary>
            public string Assembly { get; set; }

            /// <summary>
            /// Gets or sets the class name
            /// </summary>
            public string Class { get; set; }

            /// <summary>
            /// Gets or sets the method name
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Gets or sets the friendly method name
            /// </summary>
            public string PrettyName { get; set; }
        }

        #endregion
    }
}
