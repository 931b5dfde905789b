/*
 * Turns command line words into a map from upper-cased names to values, keeping the case of the
 * values. Callers then read an entry by its long or short name, convert it to an enum, or require
 * that it was given either as a bare switch or with a value. When a name is repeated, the last
 * occurrence wins because each entry overwrites the previous one.
 */
using System;
using System.Collections.Generic;

namespace TestDox.Core.Configuration
{
    /// <summary>
    /// Command line arguments by upper-case name: "/Name:value" gives value, a bare "/Name" gives "true"
    /// </summary>
    public class Arguments : Dictionary<string, string>
    {
        private const string SwitchValue = "true";

        public static Arguments Parse(string[] args)
        {
            var arguments = new Arguments();

            foreach (string arg in args)
            {
                // The slash is optional, so "T:x" and "/T:x" both store T = "x".
                string nameAndValue = arg.StartsWith("/") ? arg.Substring(1) : arg;
                int colon = nameAndValue.IndexOf(':');

                if (colon < 0)
                {
                    arguments[nameAndValue.ToUpperInvariant()] = SwitchValue;
                }
                else
                {
                    // Only the first colon splits, so "/P:C:\dir" gives P = "C:\dir", and "/T:"
                    // gives T = "".
                    arguments[nameAndValue.Substring(0, colon).ToUpperInvariant()] = nameAndValue.Substring(colon + 1);
                }
            }

            return arguments;
        }

        public string GetValueOrDefault(string defaultValue, string longName, string shortName)
        {
            string value;
            // The long name is checked first, so it wins when both forms are present. Both names
            // are upper-cased to match the keys that Parse stored.
            if (TryGetValue(longName.ToUpperInvariant(), out value) || TryGetValue(shortName.ToUpperInvariant(), out value))
            {
                return value;
            }

            return defaultValue;
        }

        public T GetEnumOrDefault<T>(T defaultValue, string longName, string shortName) where T : struct
        {
            string value = GetValueOrDefault(null, longName, shortName);
            if (value == null)
            {
                return defaultValue;
            }

            T result;
            // Parsing ignores case, so "/FV:min" gives Min. On failure the message lists every
            // enum name, e.g. "Min, Normal, Max".
            if (!Enum.TryParse(value, true, out result))
            {
                throw new ArgumentException(string.Format("Argument '{0}' must be one of {1}, not '{2}'", longName, string.Join(", ", Enum.GetNames(typeof(T))), value));
            }

            return result;
        }

        public void EnsureArgumentIsNotASwitch(string longName, string shortName)
        {
            // An explicit "/T:true" equals the switch value and is rejected just like a bare "/T".
            if (GetValueOrDefault(null, longName, shortName) == SwitchValue)
            {
                throw new ArgumentException(string.Format("Argument '{0}' must have a value, e.g. /{0}:<value>", longName));
            }
        }

        public void EnsureArgumentIsASwitch(string longName, string shortName)
        {
            // An absent name defaults to the switch value and passes, so only a name given with a
            // value other than "true" fails.
            string value = GetValueOrDefault(SwitchValue, longName, shortName);
            if (value != SwitchValue)
            {
                throw new ArgumentException(string.Format("Argument '{0}' is a switch and takes no value, not '{1}'", longName, value));
            }
        }
    }
}
