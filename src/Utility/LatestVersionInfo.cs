/*
 * Holds the fields that AutoUpdater reads from the remote version file's single product row.
 */
namespace TestDox.Core.Utility
{
    internal class LatestVersionInfo
    {
        internal string CheckProductName;
        internal int CheckMajor;
        internal int CurrentBuild;
        internal string Message;
    }
}
