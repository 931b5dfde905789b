/*
 * Applies an XSLT stylesheet taken from this assembly's embedded resources to an XDocument and
 * writes the result to a file. The output writers use it to produce their HTML and text files.
 */
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml;
using System.Xml.Xsl;

namespace TestDox.Core.Utility
{
	static class XDocumentExtensions
	{
		/// <summary>
		/// The stylesheet is read and compiled again on every call. An existing output file at the
		/// given path is overwritten.
		/// </summary>
		internal static void TransformTo(this XDocument doc, string transformResourceName, string outputFileName)
		{
			string transformXml = ResourceUtilities.GetFromResources(transformResourceName);

			XslCompiledTransform transform = new XslCompiledTransform();
			transform.Load(XmlReader.Create(new StringReader(transformXml)));

			// The writer takes the stylesheet's own output settings (method, indent, declaration)
			using (XmlWriter writer = XmlWriter.Create(outputFileName, transform.OutputSettings))
			{
				// Disposing the writer at the end of the using block flushes the output and closes
				// the file.
				transform.Transform(doc.CreateReader(), writer);
			}
		}
	}	
}
