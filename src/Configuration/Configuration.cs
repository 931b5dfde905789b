namespace TestDox.Core.Configuration
{
    /// <summary>
    /// The configuration read from app config and command line args
    /// </summary>
    public sealed class Configuration
    {
        #region Declarations

        /// <summary>
        /// The title to use in the TDX output
        /// </summary>
        public string Title = "TestDox Analysis";

        /// <summary>
        /// Logging verbosity level for feedback window
        /// </summary>
        public VerbosityLevel FeedbackVerbosity = VerbosityLevel.Normal;

        /// <summary>
        /// Logging verbosity level for log files
        /// </summary>
        public VerbosityLevel LogVerbosity = VerbosityLevel.Normal;

        /// <summary>
        /// Determines whether or not the output should be immediately viewed
        /// </summary>
        public bool View = false;

        /// <summary>
        /// The location of output files (reports + logging)
        /// </summary>
        public string OutputLocation = ".";

        /// <summary>
        /// The path to search for assemblies in
        /// </summary>
        public string AssemblySearchPath = ".";

        /// <summary>
        /// Determines whether or not to search for assemblies recursively
        /// </summary>
        public bool Recursive = false;

        /// <summary>
        /// The wildcard filter to use for assemblies
        /// </summary>
        public string AssemblyNameFilter = "*.dll;*.exe";

        /// <summary>
        /// The semi-colon separated list of strings to search for in class attributes
        /// </summary>
        public string TestClassAttributes = "TestClass;TestFixture";

        /// <summary>
        /// The semi-colon separated list of strings to search for in method attributes
        /// </summary>
        public string TestMethodAttributes = "TestMethod;Test";

        /// <summary>
        /// The semi-colon separated list of strings to trim from the front of class/method names
        /// </summary>
        public string TrimLeadingWords = "Test";

        /// <summary>
        /// The semi-colon separated list of strings to trim from the back of class/method names
        /// </summary>
        public string TrimTrailingWords = "Test;Tests";

        /// <summary>
        /// Determines whether or not to display an updated version message
        /// </summary>
        public bool NoCheck = false;

        /// <summary>
        /// Whether or not to echo test classes and methods during scanning
        /// </summary>
        public bool NoEcho = false;

        /// <summary>
        /// Whether or not to write logs/outputs to disk
        /// </summary>
        public bool NoFiles = false;

        /// <summary>
        /// The output writer instance to use
        /// </summary>
        public string OutputWriterInstanceName = "briefhtml";

        /// <summary>
        /// The logger instance to use
        /// </summary>
        public string LoggerInstanceName = "null";

        #endregion Declarations
    }
}
