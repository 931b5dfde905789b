/*
 * Reads an embedded resource of this assembly as text. An unknown name gives a null stream, so the
 * StreamReader constructor fails. That error, like any read error, is rethrown with the tried
 * resource name.
 */
using System;
using System.IO;
using System.Reflection;

namespace TestDox.Core.Utility
{
	internal static class ResourceUtilities
	{
		internal static string GetFromResources(string resourceName)
		{
			using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
			{
				try
				{
					using (StreamReader reader = new StreamReader(stream))
					{
						return reader.ReadToEnd();
					}
				}
				catch (Exception ex)
				{
					throw new Exception("Error retrieving from Resources. Tried '" + resourceName + "'" + "\r\n" + ex.ToString());
				}
			}
		}
	}
}
