namespace TestDox.Core.Configuration
{
    /// <summary>
    /// How much is written to the console or the log; each level shows all that the lower ones do
    /// </summary>
    public enum VerbosityLevel
    {
        Min,
        Normal,
        Max
    }
}
