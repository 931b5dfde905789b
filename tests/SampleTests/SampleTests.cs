/*
 * Provides sample classes for the scans. CalculatorTests uses NUnit attributes and ParserTest uses
 * MSTest ones, while NotATest has no attribute, which leaves two test classes with three test
 * methods.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using NUnit.Framework;

namespace Sample
{
    [TestFixture]
    public class CalculatorTests
    {
        [Test]
        public void TestAddsTwoNumbers()
        {
        }

        [Test]
        public void Divide_by_zero_throws()
        {
        }

        public void NotATest()
        {
        }
    }

    [TestClass]
    public class ParserTest
    {
        [TestMethod]
        public void ParseXMLFile()
        {
        }
    }
}
