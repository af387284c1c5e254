/*
 * Checks that the COM-facing loader mirrors the static facade's filter and search path, and
 * creates untyped objects from a type name, an assembly filter and an optional constructor
 * argument.
 */
using System.IO;
using Xunit;

namespace torneTec.HostCoreServer.Tests
{
    public class ComAssemblyLoaderTests
    {
        [Fact]
        public void ServesComClientsAsDotNetObject()
        {
            IComAssemblyLoader loader = new ComAssemblyLoader();
            Assert.Equal("*.dll", loader.DefaultFilter);
            Assert.Equal(AssemblyLoader.SearchPath, loader.SearchPath);
            Assert.Equal("com", ((IPlugin)loader.CreateObjectFromAssembly("torneTec.HostCoreServer.Tests.Alpha", null, "com")).Text);
            Assert.IsType<Alpha>(loader.CreateObjectFromAssemblyEx("torneTec.HostCoreServer.Tests.Alpha", "torneTec.HostCoreServer.Tests.dll", null));
            Assert.Equal(2, loader.CreateObjectsFromAssembly("torneTec.HostCoreServer.Tests.Twin", loader.DefaultFilter, null).Count);
            // Passes as long as loading completes without throwing.
            loader.LoadInAppDomain(Path.Combine(loader.SearchPath, "TwinPlugin.dll"));
        }
    }
}
