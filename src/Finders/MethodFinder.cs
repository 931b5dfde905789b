using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace TestDox.Core.Finders
{
    /// <summary>
    /// Find all TestMethod methods in the given assembly and class
    /// </summary>
    internal class MethodFinder
    {
        /// <summary>
        /// Find all TestMethod methods in the given assembly and class
        /// </summary>
        /// <param name="assemblyFileName">Full path to the assembly to load</param>
        /// <param name="className">The full name of the class (including namespace)</param>
        /// <param name="methodAttributes">The methodAttribute classes to search for</param>
        /// <returns>The matching methods</returns>
        internal static IEnumerable<string> FindMethods(string assemblyFileName, string className, params string[] methodAttributes)
        {
            // Methods are added in the order GetMethods returns them; they are not sorted here.
            var testMethods = new List<string>();

            // load assembly
            var assembly = Assembly.LoadFile(assemblyFileName);

            // find the class type
            var type = assembly.GetType(className);

            // find all methods on the type
            foreach (var method in type.GetMethods())
            {
                // Virtual methods are excluded, which also drops inherited object members such as
                // ToString and Equals, as well as overrides.
                bool isMatch = false;

                // must be normal non-abstract method, public & non virtual
                if (!method.IsAbstract && !method.IsConstructor && method.IsPublic && !method.IsVirtual)
                {
                    // check for MethodAttributes
                    foreach (var attribute in method.GetCustomAttributes(false))
                    {
                        if (!isMatch)
                        {
                            // The default ToString of an attribute is its type's full name, so
                            // this keeps the last dotted part, e.g.
                            // "NUnit.Framework.TestAttribute" gives ".TestAttribute"; a type with
                            // no namespace gives an empty string and never matches.
                            string attrib = Path.GetExtension(attribute.ToString());
                            foreach (string testMethodAttrib in methodAttributes)
                            {
                                if (!isMatch)
                                {
                                    // Both "Test" and "TestAttribute" forms match,
                                    // case-insensitively, but only as the whole last part: "Test"
                                    // does not match ".TestMethodAttribute".
                                    string rawAttribute = "." + testMethodAttrib;
                                    string fullAttribute = rawAttribute + "Attribute";

                                    if (attrib.Equals(rawAttribute, StringComparison.InvariantCultureIgnoreCase) || attrib.Equals(fullAttribute, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        isMatch = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // a match was found
                    if (isMatch)
                    {
                        // Only the name is kept, so overloads of a test method appear more than
                        // once.
                        testMethods.Add(method.Name);
                    }
                }
            }

            // return matches
            return testMethods;
        }
    }
}
