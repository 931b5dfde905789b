/*
 * Implements ILog with methods that do nothing, so every log call is accepted and discarded.
 */
using System;
using TestDox.Core.Configuration;

namespace TestDox.Core.Output
{
	public class NullLog : ILog
	{
		public void Setup(VerbosityLevel level, string path)
		{           
		}

		public void Info(string message, params object[] values)
		{
		}
		
		public void Error(string message, Exception ex)
		{
		}

		public void SayGoodbye(IFeedback feedback)
		{
		}
	}
}
