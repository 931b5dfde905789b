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

			string startPart = aPatterns.First();
			string endPart = aPatterns.Last();
			
			if (string.IsNullOrEmpty(startPart))
			{
				throw new ArgumentException("Invalid pattern specified - cannot begin with a wildcard", "pattern");
			}

			// Does the pattern end with a trailing wildcard?
			// e.g. pattern = "E:\\Projects\\TestDox\\Tests\\Bin\\Release\\*"
			if (aDirectory.StartsWith(startPart, StringComparison.InvariantCultureIgnoreCase) && endPart == "\\")
			{
				// endPart is "\" when the wildcard came last, because the slash was appended. Any
				// directory starting with startPart then matches.
				return true;                
			}

			// Does the pattern exactly match both start and end of directory once wildcard has been replaced?
			// e.g. pattern = "E:\\Projects\\TestDox\\Tests\\*\\Release\\"
			// The start and the end may not overlap: "C:\\ab*b" does not match "C:\\ab".
			if (aDirectory.StartsWith(startPart, StringComparison.InvariantCultureIgnoreCase) && aDirectory.Length >= startPart.Length + endPart.Length && aDirectory.EndsWith(endPart, StringComparison.InvariantCultureIgnoreCase))
			{
				return true;
			}            

			// Does the pattern partially match the directory
			// e.g. pattern = "E:\\Projects\\TestDox\\*\\Release\\*" but directory = "E:\\Projects\\TestDox\\Tests\\Bin\\Release\\foo"
			if (aDirectory.StartsWith(startPart, StringComparison.InvariantCultureIgnoreCase) && aDirectory.IndexOf(endPart, startPart.Length, StringComparison.InvariantCultureIgnoreCase) >= 0 && !aDirectory.EndsWith(endPart, StringComparison.InvariantCultureIgnoreCase))
			{
				// Reached only when endPart occurs after startPart inside the directory but not at
				// its end, such as a subfolder below a matched one.
				int patternIndex = aDirectory.IndexOf(endPart, startPart.Length, StringComparison.InvariantCultureIgnoreCase);
				string remainingPath = aDirectory.Substring(patternIndex);

				return remainingPath.StartsWith(endPart, StringComparison.InvariantCultureIgnoreCase);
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
