using System;
using System.IO;
using System.Linq;

namespace TestDox.Core.Utility
{
	/// <summary>
	/// Matches a directory against a pattern with at most one "*" wildcard. Comparisons ignore
	/// case, and a trailing backslash is added to both sides first, so "C:\a" and "C:\a\" are
	/// equal.
	/// </summary>
	public static class DirectoryNameHelper
	{
		public static bool IsMatch(string directory, string pattern)
		{
			if (string.IsNullOrEmpty(directory))
			{
				throw new ArgumentException("Null or empty directory specified", "directory");
			}

			if (string.IsNullOrEmpty(pattern))
			{
				throw new ArgumentException("Null or empty pattern specified", "pattern");
			}

			if (!Directory.Exists(directory))
			{
				throw new DirectoryNotFoundException("Directory '" + directory + "' not found");
			}

			// OPTIMIZATION #1
			if (pattern == "*")
			{
				// All directories will match wild card
				return true;
			}

			// Add trailing slash to make parsing simpler
			string aDirectory = AddDirectoryTrailingSlashIfMissing(directory);

			// OPTIMIZATION #2
			if (!pattern.Contains("*"))
			{
				string aPattern = AddDirectoryTrailingSlashIfMissing(pattern);
				// Without a wildcard the directory must equal the pattern exactly.
				return aDirectory.Equals(aPattern, StringComparison.InvariantCultureIgnoreCase);
			}

			// Add trailing slash to make parsing simpler
			string[] aPatterns = AddDirectoryTrailingSlashIfMissing(pattern).Split('*');

			// Splitting on "*" gives two parts only when there is one wildcard. "a*b*c" gives
			// three parts and is rejected.
			if (aPatterns.Length != 2)
			{
				throw new ArgumentException("Invalid pattern specified - only one wilcard is allowed", "pattern");
			}

			string part0 = aPatterns.First();
			string part1 = aPatterns.Last();
			
			if (string.IsNullOrEmpty(part0))
			{
				throw new ArgumentException("Invalid pattern specified - cannot begin with a wildcard", "pattern");
			}

			// Does the pattern end with a trailing wildcard?
			// e.g. pattern = "E:\\Projects\\TestDox\\Tests\\Bin\\Release\\*"
			if (aDirectory.StartsWith(part0, StringComparison.InvariantCultureIgnoreCase) && part1 == "\\")
			{
				// part1 is "\" when the wildcard came last, because the slash was appended. Any
				// directory starting with part0 then matches.
				return true;                
			}

			// Does the pattern exactly match both start and end of directory once wildcard has been replaced?
			// e.g. pattern = "E:\\Projects\\TestDox\\Tests\\*\\Release\\"
			// The start and the end may not overlap: "C:\\ab*b" does not match "C:\\ab".
			if (aDirectory.StartsWith(part0, StringComparison.InvariantCultureIgnoreCase) && aDirectory.Length >= part0.Length + part1.Length && aDirectory.EndsWith(part1, StringComparison.InvariantCultureIgnoreCase))
			{
				return true;
			}            

			// Does the pattern partially match the directory
			// e.g. pattern = "E:\\Projects\\TestDox\\*\\Release\\*" but directory = "E:\\Projects\\TestDox\\Tests\\Bin\\Release\\foo"
			if (aDirectory.StartsWith(part0, StringComparison.InvariantCultureIgnoreCase) && aDirectory.IndexOf(part1, part0.Length, StringComparison.InvariantCultureIgnoreCase) >= 0 && !aDirectory.EndsWith(part1, StringComparison.InvariantCultureIgnoreCase))
			{
				// Reached only when part1 occurs after part0 inside the directory but not at its end,
				// such as a subfolder below a matched one.
				int patternIndex = aDirectory.IndexOf(part1, part0.Length, StringComparison.InvariantCultureIgnoreCase);
				string remainingPath = aDirectory.Substring(patternIndex);

				return remainingPath.StartsWith(part1, StringComparison.InvariantCultureIgnoreCase);
			}
						
			return false;
		}
        
		private static string AddDirectoryTrailingSlashIfMissing(string directory)
		{
			if (!directory.EndsWith(@"\"))
			{
				directory += @"\";
			}

			return directory;
		}
	}    
}
