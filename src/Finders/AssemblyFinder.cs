/*
 * Gathers the files matching each mask under a path through FileFinder, then removes duplicates so
 * that a file matched by two masks is returned once.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace TestDox.Core.Finders
{
	static class AssemblyFinder
	{
		internal static IEnumerable<string> FindAssemblies(string path, bool recursiveSearch, params string[] masks) 
		{
			List<string> assemblies = new List<string>();
			
			foreach (string mask in masks)
			{				
				assemblies.AddRange(FileFinder.FindFiles(path, mask, recursiveSearch));
			}

			return assemblies.Distinct();
		}
	}
}
