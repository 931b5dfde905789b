namespace TestDox.Core.Output
{
    /// <summary>
    /// Writes the output data of a TestDox run to a file
    /// </summary>
    public interface IOutputWriter
    {
        string OutputFile { get; }

        void Setup(string path);

        void Write(OutputData data);
    }
}
