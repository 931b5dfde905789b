/*
 * Lists the full paths of files matching a mask in directories that fit a path, which may hold one
 * wildcard. Subfolders are searched only when recursion is requested.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic; 
using TestDox.Core.Utility;

namespace TestDox.Core.Finders
{
	public static class FileFinder
	{						
		public static IEnumerable<string> FindFiles(string path, string mask = "*.*", bool recursive = false)
		{
			IEnumerable<string> files = null;

			if (path.Contains("*"))
			{
				// A wildcard path such as "C:\Src\*\bin" is split into the root "C:\Src\", where
				// scanning starts, and the full path, which each directory must match through
				// DirectoryNameHelper.IsMatch.
				string rootDirectory = path.Substring(0, path.IndexOf("*"));

				files = FindFiles(rootDirectory, mask, path, recursive);
			}
			else
			{
				// Without a wildcard, "*" is passed as the pattern, which DirectoryNameHelper
				// matches for every directory.
				files = FindFiles(path, mask, "*", recursive);
			}
			
			return files;
		}
		
		private static IEnumerable<string> FindFiles(string path, string mask, string directoryPattern, bool recursiveSearch = false)
		{					
			List<string> assemblies = new List<string>();

			if (DirectoryNameHelper.IsMatch(path, directoryPattern))
			{
				string[] foundAssemblies = Directory.GetFiles(path, mask);				
                
				foreach (string foundAssembly in foundAssemblies)
				{					
					assemblies.Add(Path.GetFullPath(foundAssembly));					
				}
			}

			if (recursiveSearch)
			{
				// Recursion descends into every subfolder, matching or not, so a pattern can match
				// deeper folders even when their parents don't.
				string[] subDirectories = Directory.GetDirectories(path);
			
				foreach (string subDirectory in subDirectories)
				{
					assemblies.AddRange(FindFiles(subDirectory, mask, directoryPattern, recursiveSearch));
				}
			}

			return assemblies;
		}
	}
}
