namespace torneTec.HostCoreServer.Tests
{
    /// <summary>
    /// A second plug-in assembly with a class of the same full name as one of the test assembly.
    /// </summary>
    public class Twin
    {
    }
}
