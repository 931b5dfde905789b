/*
 * Validates the parsed command-line arguments by option kind, under both the long and the short
 * name of each option. Options that carry a value must not appear as bare switches, and flag
 * options must appear as switches.
 */
using TestDox.Core.Output;

namespace TestDox.Core.Configuration
{
	public static class ArgumentsChecker
	{
		internal static void Check(IFeedback feedback, Arguments arguments)
		{
			feedback.Debug("\nChecking arguments");

			// Each pair is the long name and short alias of one option, the same pairs that
			// ConfigurationBuilder reads values from.
			arguments.EnsureArgumentIsNotASwitch("Title", "T");
			arguments.EnsureArgumentIsNotASwitch("Out", "O");
			arguments.EnsureArgumentIsNotASwitch("FeedbackVerbosity", "FV");
			arguments.EnsureArgumentIsNotASwitch("LogVerbosity", "LV");
			arguments.EnsureArgumentIsNotASwitch("Path", "P");
			arguments.EnsureArgumentIsNotASwitch("Filter", "F");
			arguments.EnsureArgumentIsNotASwitch("Class", "C");
			arguments.EnsureArgumentIsNotASwitch("Method", "M");
			
			// These five are the flags that ConfigurationBuilder reads through bool.Parse.
			arguments.EnsureArgumentIsASwitch("View", "V");
			arguments.EnsureArgumentIsASwitch("Recursive", "R");
			arguments.EnsureArgumentIsASwitch("NoCheck", "NC");
			arguments.EnsureArgumentIsASwitch("NoEcho", "NE");
			arguments.EnsureArgumentIsASwitch("NoFiles", "NF");
			
			feedback.Debug("  OK");
		}
	}
}
