namespace TestDox.Core.Output
{
    /// <summary>
    /// An Xml output writer
    /// </summary>
    public class XmlOutputWriter : OutputWriter, IOutputWriter
    {
        /// <summary>
        /// Initializes a new instance of the XmlOutputWriter class.
        /// </summary>
        public XmlOutputWriter() : base("xml")
        {
        }

        /// <summary>
        /// Write the specified analysis
        /// </summary>
        /// <param name="data">The output data</param>
        public override void Write(OutputData data)
        {
            // Saves the document exactly as OutputGenerator.Data built it, including the XML
            // declaration and comment, overwriting any existing file.
            data.Xml.Save(this.OutputFile);
        }
    }
}
