using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TestDox.Core.Utility
{
    /// <summary>
    /// The steps that turn a class or method name into readable words
    /// </summary>
    internal static class StringExtensions
    {
        /// <summary>
        /// "Sample.CalculatorTests" gives "CalculatorTests"
        /// </summary>
        internal static string ExtractClassName(this string fullName)
        {
            return fullName.Substring(fullName.LastIndexOf('.') + 1);
        }

        internal static string StripUnderscores(this string name)
        {
            return name.Replace('_', ' ');
        }

        /// <summary>
        /// "ParseXMLFile" gives "Parse XML File": a word starts at a capital after a small letter,
        /// and at the last capital of a run that a small letter follows
        /// </summary>
        internal static string SplitCamelCase(this string name)
        {
            return Regex.Replace(name, "(?<=[a-z])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
        }

        internal static string RemoveDoubleSpaces(this string name)
        {
            return Regex.Replace(name, " {2,}", " ").Trim();
        }

        /// <summary>
        /// Drops the first word once if it is one of the ';'-separated leading words, and the last
        /// word once if it is one of the trailing words, ignoring case
        /// </summary>
        internal static string TrimWords(this string name, string leadingWords, string trailingWords)
        {
            List<string> words = name.Split(' ').ToList();

            if (IsOneOf(words.First(), leadingWords))
            {
                words.RemoveAt(0);
            }

            if (words.Count > 0 && IsOneOf(words.Last(), trailingWords))
            {
                words.RemoveAt(words.Count - 1);
            }

            return string.Join(" ", words);
        }

        private static bool IsOneOf(string word, string words)
        {
            return words.Split(';').Contains(word, StringComparer.InvariantCultureIgnoreCase);
        }
    }
}
