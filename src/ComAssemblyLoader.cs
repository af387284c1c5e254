using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace torneTec.HostCoreServer
{
    /// <summary>
    /// AssemblyLoader comobject interface for test environment.
    /// </summary>
    [ComVisible(true)]
    [Guid("42F56854-74CB-48a2-8D3C-911010452783")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IComAssemblyLoader
    {
        /// <summary>
        /// Gets the defaultFilter.
        /// </summary>
        /// <value>The defaultFilter.</value>
        [DispId(1)]        
        string DefaultFilter { get; }

        /// <summary>
        /// Gets the search path.
        /// </summary>
        /// <value>The search path.</value>
        [DispId(2)]
        string SearchPath { get; }

        /// <summary>
        /// Creates the object from assembly.
        /// </summary>
        /// <param name="typeToLoad">The type to load.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="constructorParams">The constructor params.</param>
        [DispId(3)]
        Object CreateObjectFromAssembly([In]String typeToLoad, [In]String assemblyName, [In][Optional]params Object[] constructorParams);

        /// <summary>
        /// Creates the object from assembly.
        /// </summary>
        /// <param name="typeToLoad">The type to load.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="constructorParams">The constructor params.</param>
        [DispId(4)]
        Object CreateObjectFromAssemblyEx([In]String typeToLoad,[In]String assemblyName, [In][Optional]Object[] constructorParams);

        /// <summary>
        /// Creates the objects from assembly.
        /// </summary>
        /// <param name="typeToLoad">The type to load.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="constructorParams">The constructor params.</param>
        [DispId(5)]
        System.Collections.ICollection CreateObjectsFromAssembly([In]String typeToLoad, [In]String filter, [In][Optional]Object[] constructorParams);

        /// <summary>
        /// Loads the in app domain.
        /// </summary>
        /// <param name="directory">The directory.</param>
        [DispId(6)]
        void LoadInAppDomain([In]String directory);
    }
    
    /// <summary>
    /// ComAssemblyLoader implements the dynamic assembly loader for COM.
    /// </summary>
    [Guid("616A75C6-6173-4a87-948B-EF1EE007B3C0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IComAssemblyLoader))]
    [ComVisible(true)]
    public class ComAssemblyLoader : IComAssemblyLoader
    {
        /// <summary>
        /// Gets the defaultFilter.
        /// </summary>
        /// <value>The defaultFilter.</value>
        public string DefaultFilter
        {
            // The class exposes only IComAssemblyLoader (ClassInterfaceType.None). COM clients
            // bind to the GUIDs and DispIds, so these must stay fixed across builds.
            get { return AssemblyLoader.DefaultFilter; }
        }

        /// <summary>
        /// Gets the search path.
        /// </summary>
        /// <value>The search path.</value>
        public string SearchPath
        {
            // Reports the application base directory even when GetFiles is redirected by the
            // environment variable.
            get { return AssemblyLoader.SearchPath; }
        }

        /// <summary>
        /// Creates the object from assembly.
        /// </summary>
        /// <param name="typeToLoad">The class name to load.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>The created object.</returns>
        public object CreateObjectFromAssembly(String typeToLoad, string assemblyName, Object[] constructorParams)
        {
            // A null or empty typeToLoad throws in CreateObjectNonGeneric. COM interop hands that
            // exception to the client as a failing HRESULT.
            return AssemblyLoader.CreateObjectNonGeneric(typeToLoad, assemblyName, constructorParams);
        }

        /// <summary>
        /// Creates the object from assembly.
        /// </summary>
        /// <param name="typeToLoad">The class name to load.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>The created object.</returns>
        public object CreateObjectFromAssemblyEx(String typeToLoad, string assemblyName, Object[] constructorParams)
        {
            // Same argument checks as CreateObjectFromAssembly, on the Ex creation path.
            return AssemblyLoader.CreateObjectNonGenericEx(typeToLoad, assemblyName, constructorParams);
        }

        /// <summary>
        /// Creates the objects from assembly.
        /// </summary>
        /// <param name="typeToLoad">The class name to load.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>The created objects.</returns>
        public ICollection CreateObjectsFromAssembly(String typeToLoad, string filter, Object[] constructorParams)
        {
            // filter ends up in the assemblyName position of the managed
            // CreateObjectsFromAssembly.
            return AssemblyLoader.CreateObjectsNonGeneric(typeToLoad, filter, constructorParams);
        }

        /// <summary>
        /// Loads the in app domain.
        /// </summary>
        /// <param name="directory">The directory.</param>
        public void LoadInAppDomain(string directory)
        {
            // The bool result is dropped because the COM method is void, so a COM client cannot
            // tell whether loading succeeded.
            AssemblyLoader.LoadInAppDomain(directory);
        }        
    }
}
