/*
 * Loads an assembly from a file and returns the full names of its public, concrete, non-value
 * types that carry any of the given attributes. Before loading, it hooks assembly resolution so
 * that dependencies sitting beside the requesting assembly can be found. Attributes match by short
 * name only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace TestDox.Core.Finders
{	
	class ClassFinder
	{
		internal static IEnumerable<String> FindClasses(string assemblyFileName, params string[] classAttributes)
		{			
			List<string> testFixtures = new List<string>();
			
			// Add handler in case any dynamically-loaded assemblies reference external (non-GAC) assemblies which are unavailable:
			// it loads them from the folder of the assembly that asks for them, and leaves any other to the next look-up
			AppDomain.CurrentDomain.AssemblyResolve += (o, e) => LoadBeside(e.RequestingAssembly, new AssemblyName(e.Name).Name + ".dll");

			// Loading triggers the resolve handler for dependencies. GetTypes below can still
			// throw if a referenced type cannot be loaded.
			Assembly assembly = Assembly.LoadFrom(assemblyFileName);         
						
			foreach (Type type in assembly.GetTypes())
			{				
				bool isTestFixture = false;

				if ((!type.IsInterface) && (!type.IsAbstract) && (!type.IsValueType))
				{
					if ((type.IsVisible) && (type.BaseType != null))
					{
						foreach (object attribute in type.GetCustomAttributes(false))
						{
							if (!isTestFixture)
							{
								// GetExtension takes the text from the last dot of the attribute's
								// ToString(). For example, "NUnit.Framework.TestFixtureAttribute"
								// gives ".TestFixtureAttribute", which matches a class attribute
								// given as "TestFixture" or "TestFixtureAttribute" in any case.
								string name = Path.GetExtension(attribute.ToString());

								foreach (string classAttribute in classAttributes)
								{				
									if (!isTestFixture)
									{
										string aRawAttribute = "." + classAttribute;
										string aAttribute = aRawAttribute + "Attribute";

										if (name.Equals(aRawAttribute, StringComparison.InvariantCultureIgnoreCase) ||
											name.Equals(aAttribute, StringComparison.InvariantCultureIgnoreCase))	
										{
											isTestFixture = true;
											// Once one name matches, the outer loops skip the
											// remaining attributes, so a type is added at most
											// once.
											break;
										}										
									}
								}							
							}							
						}
					}					
				}

				if (isTestFixture)
				{
					testFixtures.Add(type.FullName);
				}
			}						
			
			return testFixtures;
		}

		private static Assembly LoadBeside(Assembly requestingAssembly, string fileName)
		{
			// With no requesting assembly the path stays null. File.Exists then returns false, so
			// null is returned and resolution falls through.
			string path = requestingAssembly == null ? null : Path.Combine(Path.GetDirectoryName(requestingAssembly.Location), fileName);
			return File.Exists(path) ? Assembly.LoadFrom(path) : null;
		}
	}
}
