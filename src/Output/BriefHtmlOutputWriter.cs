using TestDox.Core.Utility;

namespace TestDox.Core.Output
{
    /// <summary>
    /// A brief HTML output writer - create a HTML file containing just the contents
    /// </summary>
    public class BriefHtmlOutputWriter : OutputWriter, IOutputWriter
    {
        /// <summary>
        /// Initializes a new instance of the BriefHtmlOutputWriter class.
        /// </summary>
        public BriefHtmlOutputWriter()
            : base("html")
        {
        }

        /// <summary>
        /// Write the specified data
        /// </summary>
        /// <param name="data">The output data</param>
        public override void Write(OutputData data)
        {
            // The XSLT is looked up by its embedded resource name, so renaming or moving the .xslt
            // file needs this string changed too.
            data.Xml.TransformTo("TestDox.Core.Resources.ToBriefHtml.xslt", OutputFile);
        }
    }
}
