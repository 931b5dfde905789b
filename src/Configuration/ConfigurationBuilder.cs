/*
 * Builds a Configuration by starting from its defaults and overlaying each value found in the
 * arguments under an option's long or short name. It then sets the feedback verbosity and logs
 * every argument key, warning about unknown ones. If any arguments were given, it validates them
 * with ArgumentsChecker and logs the resulting settings. Any exception raised along the way comes
 * out as a TestDoxException wrapping the cause.
 */
using System;
using System.Collections.Generic;
using TestDox.Core.Output;

namespace TestDox.Core.Configuration
{
	public static class ConfigurationBuilder
	{
		public static Configuration BuildFromArgs(IFeedback feedback, Arguments arguments)
		{   
			try
			{
				// Each property's current default is passed as the fallback, so an option that is
				// not given leaves the default in place.
				Configuration config = new Configuration();

				config.Title = arguments.GetValueOrDefault(config.Title, "Title", "T");
				config.OutputLocation = arguments.GetValueOrDefault(config.OutputLocation, "Out", "O");
				config.FeedbackVerbosity = arguments.GetEnumOrDefault<VerbosityLevel>(config.FeedbackVerbosity, "FeedbackVerbosity", "FV");
				config.LogVerbosity = arguments.GetEnumOrDefault<VerbosityLevel>(config.LogVerbosity, "LogVerbosity", "LV");

				config.AssemblySearchPath = arguments.GetValueOrDefault(config.AssemblySearchPath, "Path", "P");
				config.AssemblyNameFilter = arguments.GetValueOrDefault(config.AssemblyNameFilter, "Filter", "F");
				config.TestClassAttributes = arguments.GetValueOrDefault(config.TestClassAttributes, "Class", "C");
				config.TestMethodAttributes = arguments.GetValueOrDefault(config.TestMethodAttributes, "Method", "M");

				// Flags fall back to the text "false" before parsing. Any value other than true or
				// false, in any letter case, makes bool.Parse throw, which fails the whole build.
				config.View = bool.Parse(arguments.GetValueOrDefault("false", "View", "V"));
				config.Recursive = bool.Parse(arguments.GetValueOrDefault("false", "Recursive", "R"));                
				config.NoCheck = bool.Parse(arguments.GetValueOrDefault("false", "NoCheck", "NC"));
				config.NoEcho = bool.Parse(arguments.GetValueOrDefault("false", "NoEcho", "NE"));
				config.NoFiles = bool.Parse(arguments.GetValueOrDefault("false", "NoFiles", "NF"));

				config.TrimLeadingWords = arguments.GetValueOrDefault(config.TrimLeadingWords, "TrimLeading", "TL");
				config.TrimTrailingWords = arguments.GetValueOrDefault(config.TrimTrailingWords, "TrimTrailing", "TT");

				// Feedback is set up here, before any Debug or Warning call in this method, so
				// that the requested verbosity already filters them.
				feedback.Setup(config.FeedbackVerbosity);

				feedback.Debug("\nLoading configuration from arguments");
				feedback.Debug("  {0} argument(s) specified", arguments.Count);

				foreach (string key in arguments.Keys)
				{
					// Contains on this array compares exactly, so only the upper-case form of a
					// key counts as known. For example, "TITLE" or "T" is logged with its value,
					// while any other key only draws a warning and is otherwise ignored.
					if (!knownArgumentKeys.Contains(key))
					{
						feedback.Warning("  Ignoring unknown argument '{0}'", key);
					}
					else
					{
						feedback.Debug("  {0} = {1}", key, arguments[key]);
					}
				}

				// The checks run only when at least one argument exists. With none, the defaults
				// are used unchecked.
				if (arguments.Count > 0)
				{
					ArgumentsChecker.Check(feedback, arguments);
				}

				feedback.Debug("\nUsing configuration:");
				feedback.Debug("  {0} = {1}", "Title", config.Title);
				feedback.Debug("  {0} = {1}", "Output location", config.OutputLocation);
				feedback.Debug("  {0} = {1}", "Feedback level", config.FeedbackVerbosity);
				feedback.Debug("  {0} = {1}", "Log level", config.LogVerbosity);

				feedback.Debug("  {0} = {1}", "Assembly search path", config.AssemblySearchPath);
				feedback.Debug("  {0} = {1}", "Assembly search filter", config.AssemblyNameFilter);
				feedback.Debug("  {0} = {1}", "Test class attribute filter", config.TestClassAttributes);
				feedback.Debug("  {0} = {1}", "Test method attribute filter", config.TestMethodAttributes);

				feedback.Debug("  {0} = {1}", "Recursive scan", config.Recursive);
				feedback.Debug("  {0} = {1}", "Trim leading words", config.TrimLeadingWords);
				feedback.Debug("  {0} = {1}", "Trim trailing words", config.TrimTrailingWords);

				return config;
			}
			catch (Exception ex)
			{
				// The original exception, including any from ArgumentsChecker or bool.Parse, is
				// kept as the inner exception.
				throw new TestDoxException("Configuration failed", ex);
			}
		}

		/// <summary>
		/// Upper-case long names and short aliases of every option read above, used only to tell
		/// known keys from unknown ones.
		/// </summary>
		private static IList<string> knownArgumentKeys = new string[] 
		{ 
			"TITLE",
			"T",
			"OUT",
			"O",
			"FEEDBACKVERBOSITY",
			"FV",
			"LOGVERBOSITY",
			"LV",
			"PATH",
			"P",
			"FILTER",
			"F",
			"CLASS",
			"C",
			"METHOD",
			"M",
			"VIEW",
			"V",
			"RECURSIVE",
			"R",
			"NOCHECK",
			"NC",
			"NOECHO",
			"NE",
			"NOFILES",
			"NF",
			"TRIMLEADING",
			"TL",
			"TRIMTRAILING",
			"TT"
		};
	}
}
