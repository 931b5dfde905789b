// Stand-in for the CuttingEdge.Conditions library, which no package registry here serves: only
// the Condition.Requires(value).IsNotNull() check that TestDoxSession calls.
using System;

namespace CuttingEdge.Conditions
{
    internal static class Condition
    {
        internal static Validator<T> Requires<T>(T value)
        {
            return new Validator<T>(value);
        }
    }

    internal class Validator<T>
    {
        private readonly T value;

        internal Validator(T value)
        {
            this.value = value;
        }

        /// <summary>
        /// Throws ArgumentNullException when the value is null
        /// </summary>
        internal Validator<T> IsNotNull()
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return this;
        }
    }
}
