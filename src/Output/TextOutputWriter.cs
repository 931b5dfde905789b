/*
 * Writes the data's XML as text through the embedded text stylesheet, to a .txt file.
 */
using TestDox.Core.Utility;

namespace TestDox.Core.Output
{
	public class TextOutputWriter : OutputWriter, IOutputWriter
	{
		public TextOutputWriter()
			: base("txt")
		{
		}

		public override void Write(OutputData data)
		{
			data.Xml.TransformTo("TestDox.Core.Resources.ToText.xslt", OutputFile);
		}
	}
}
