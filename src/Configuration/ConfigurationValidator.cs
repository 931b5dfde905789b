using System.IO;
using TestDox.Core.Output;

namespace TestDox.Core.Configuration
{
    public static class ConfigurationValidator
    {
        /// <summary>
        /// The search folder is the search path up to its wildcard, if it has one.
        /// </summary>
        public static void Validate(IFeedback feedback, Configuration config)
        {
            feedback.Debug("\nValidating configuration");

            string searchFolder = config.AssemblySearchPath.Split('*')[0];
            if (!Directory.Exists(searchFolder))
            {
                throw new TestDoxException("Assembly search path '" + config.AssemblySearchPath + "' does not exist");
            }

            if (!Directory.Exists(config.OutputLocation))
            {
                throw new TestDoxException("Output location '" + config.OutputLocation + "' does not exist");
            }

            feedback.Debug("  OK");
        }
    }
}
