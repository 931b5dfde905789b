/*
 * Base for writers that save output data under a per-run file name. The name has the form
 * TestDox.Out.yyyyMMddHHmmss.extension, fixed at construction. Setup must supply the folder before
 * OutputFile is read, since combining with a null path throws. The HTML writer renders the data's
 * XML through an embedded stylesheet.
 */
using System;
using System.IO;
using TestDox.Core.Utility;

namespace TestDox.Core.Output
{
	public abstract class OutputWriter
	{
		private string file;
		private string path;

		public OutputWriter(string fileExtension)
		{
			// File to write to
			file = String.Format("TestDox.Out.{0:yyyyMMddHHmmss}.{1}", DateTime.Now, fileExtension);
		}

		public string OutputFile
		{
			get
			{
				// Resolves against the current directory when the path set in Setup is relative.
				return Path.GetFullPath(Path.Combine(path, file));
			}
		}

		public void Setup(string path)
		{
			this.path = path;
		}

		public abstract void Write(OutputData data);
	}

	public class HtmlOutputWriter : OutputWriter, IOutputWriter
	{
		public HtmlOutputWriter() 
			: base("html")
		{
		}

		public override void Write(OutputData data)
		{			
			data.Xml.TransformTo("TestDox.Core.Resources.ToHtml.xslt", OutputFile);
		}
	}
}
