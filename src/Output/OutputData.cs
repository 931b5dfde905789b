using System.Xml.Linq;

namespace TestDox.Core.Output
{
    /// <summary>
    /// Holds output data from TestDox using memory (no intermediate files)
    /// </summary>
    public class OutputData
    {
        /// <summary>
        /// Gets the output data as an XML document
        /// </summary>
        internal XDocument Xml { get; private set; }

        /// <summary>
        /// Initializes a new instance of the OutputData class.
        /// </summary>
        /// <param name="xml">The XML data to use</param>
        internal OutputData(XDocument xml)
        {
            // The writers read this document; a new one is built each time OutputGenerator.Data is
            // read.
            Xml = xml;
        }
    }
}
