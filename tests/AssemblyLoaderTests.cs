/*
 * Exercises the static loader facade and the attribute catalog against the types in Plugins.cs and
 * a second assembly, TwinPlugin.dll, whose class Twin has the same full name as the test
 * assembly's Twin but no AbstractPlugin base. The tests cover creating objects by class name, with
 * and without constructor arguments. They check that plain methods return null on failure while
 * the Ex variants throw, and cover one-object-per-assembly creation, attribute-driven creation and
 * catalog queries. They also cover file search under the base directory or an environment-set
 * root, and loading assemblies into new app domains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Xunit;
using Cmn = torneTec.Common.AssemblyLoader;

namespace torneTec.HostCoreServer.Tests
{
    public class AssemblyLoaderTests
    {
        private const string TestAssembly = "torneTec.HostCoreServer.Tests.dll";
        /// <summary>
        /// The trailing dot lets Namespace + "Alpha" form the full type name.
        /// </summary>
        private const string Namespace = "torneTec.HostCoreServer.Tests.";

        [Fact]
        public void CreatesObjectByClassName()
        {
            // A given argument selects the string constructor; with none, the parameterless
            // constructor chains to "alpha".
            Assert.Equal("x", AssemblyLoader.CreateObject<IPlugin>(Namespace + "Alpha", "x").Text);
            Assert.Equal("alpha", AssemblyLoader.CreateObjectEx<IPlugin>(Namespace + "Alpha").Text);
            Assert.Equal("y", AssemblyLoader.CreateObjectFromAssembly<Alpha>(Namespace + "Alpha", TestAssembly, "y").Text);
            Assert.IsType<Alpha>(AssemblyLoader.CreateObjectFromAssemblyEx<IPlugin>(Namespace + "Alpha", "*.Tests.dll"));
            // A null filter still finds Alpha, so null searches with the default filter.
            Assert.IsType<Alpha>(AssemblyLoader.CreateObjectNonGeneric(Namespace + "Alpha", null));
            Assert.IsType<Alpha>(AssemblyLoader.CreateObjectNonGenericEx(Namespace + "Alpha", TestAssembly));
            // Same asserts identity, so the test assembly's Type is reused rather than loaded
            // again.
            Assert.Same(typeof(Alpha), AssemblyLoader.GetType(Namespace + "Alpha", TestAssembly));
        }

        [Fact]
        public void FailedCreationGivesDefaultAndExThrows()
        {
            // Alpha exists only in the test assembly, so restricting the search to TwinPlugin.dll
            // finds nothing.
            Assert.Null(AssemblyLoader.GetType(Namespace + "Alpha", "TwinPlugin.dll"));
            Assert.Null(AssemblyLoader.CreateObject<IPlugin>(Namespace + "Missing"));
            Assert.Throws<TypeLoadException>(() => AssemblyLoader.CreateObjectEx<IPlugin>(Namespace + "Missing"));
            // Counter has only a private constructor and does not implement IPlugin, so the
            // lenient variant yields null.
            Assert.Null(AssemblyLoader.CreateObjectFromAssembly<IPlugin>(Namespace + "Counter", null));
            // The Twin in TwinPlugin.dll is created but is not an IPlugin, so the cast fails after
            // construction.
            Assert.Throws<InvalidCastException>(() => AssemblyLoader.CreateObjectFromAssemblyEx<IPlugin>(Namespace + "Twin", "TwinPlugin.dll"));
            Assert.Null(AssemblyLoader.CreateObjectNonGeneric(Namespace + "Failing", null));
            // Failing's constructor throws; ThrowsAny is used because the exception may arrive
            // wrapped.
            Assert.ThrowsAny<Exception>(() => AssemblyLoader.CreateObjectNonGenericEx(Namespace + "Failing", null));
            // Argument checks throw even on the lenient variants: null name gives
            // ArgumentNullException, empty gives ArgumentException.
            Assert.Throws<ArgumentNullException>(() => AssemblyLoader.CreateObjectNonGeneric(null, null));
            Assert.Throws<ArgumentException>(() => AssemblyLoader.CreateObjectsNonGeneric(String.Empty, null));
        }

        [Fact]
        public void CreatesOneObjectFromEachAssembly()
        {
            // Twin exists in both assemblies and object accepts both, giving 2.
            Assert.Equal(2, AssemblyLoader.CreateObjectsFromAssembly<object>(Namespace + "Twin", null).Count);
            ICollection twins = AssemblyLoader.CreateObjectsNonGeneric(Namespace + "Twin", AssemblyLoader.DefaultFilter);
            // Ordering by assembly name keeps the assertion independent of discovery order.
            Assert.Equal(new[] { "torneTec.HostCoreServer.Tests", "TwinPlugin" }, twins.Cast<object>().Select(twin => twin.GetType().Assembly.GetName().Name).OrderBy(name => name));

            IDictionary<string, Exception> failedToLoad;
            // With IPlugin only the test assembly's Twin casts; the other failure is collected by
            // file name instead of thrown.
            IList<IPlugin> plugins = AssemblyLoader.CreateObjectsWithErrorMessage<IPlugin>(Namespace + "Twin", null, out failedToLoad);
            Assert.Equal("Twin", Assert.Single(plugins).Text);
            Assert.IsType<InvalidCastException>(failedToLoad["TwinPlugin.dll"]);
            // Assemblies that simply lack Twin add no entry, so only TwinPlugin.dll appears.
            Assert.Single(failedToLoad);
        }

        [Fact]
        public void CreatesObjectsHavingAttribute()
        {
            // Of the plugin-attributed types, AbstractPlugin is abstract and Failing throws, so
            // only Alpha yields an object.
            Assert.Equal(new[] { "alpha" }, AssemblyLoader.CreateObjectsHavingAttribute<IPlugin>(typeof(PluginAttribute)).Select(plugin => plugin.Text));
            // The attribute is named by full name and "z" goes to Alpha's string constructor.
            Assert.Equal(new[] { "z" }, AssemblyLoader.CreateObjectsHavingAttribute<IPlugin>(Namespace + "PluginAttribute", "z").Select(plugin => plugin.Text));
            // OldCounter, Counter and Made also carry the singleton attribute; only the Name value
            // "Service" narrows it to one type.
            Assert.IsType<Service>(Assert.Single(AssemblyLoader.CreateObjectsHavingAttribute<IPlugin>(new SingletonAttribute { Name = "Service" })));
            Assert.IsType<Service>(AssemblyLoader.CreateObjectHavingAttribute<AbstractPlugin>(new SingletonAttribute { Name = "Service" }));
            // Counter matches by name but cannot be built or cast, so null.
            Assert.Null(AssemblyLoader.CreateObjectHavingAttribute<IPlugin>(new SingletonAttribute { Name = "Counter" }));
        }

        [Fact]
        public void CreatesGenericObject()
        {
            // The open generic is named with its arity suffix and closed over string, whose type
            // name becomes Text.
            Assert.Equal("String", AssemblyLoader.CreateGenericObject<IPlugin>(Namespace + "Generic`1", new[] { typeof(string) }).Text);
            Assert.Null(AssemblyLoader.CreateGenericObject<IPlugin>(Namespace + "Missing`1", new[] { typeof(string) }));
        }

        [Fact]
        public void ListsCreatableSubTypes()
        {
            IList<Type> subTypes = AssemblyLoader.GetCreateableSubTypes(typeof(AbstractPlugin));
            // Failing counts as creatable although its constructor throws; only TwinPlugin.dll's
            // Twin is absent, since it does not derive.
            Assert.Equal(new[] { "Beta", "Failing", "Service", "Twin" }, subTypes.Select(type => type.Name).OrderBy(name => name));
            // Open generic types are never listed as creatable.
            Assert.DoesNotContain(typeof(Generic<>), AssemblyLoader.GetCreateableSubTypes(typeof(IPlugin)));
        }

        [Fact]
        public void CatalogKnowsCreatableTypesTwinsAndChildTypes()
        {
            IList<Cmn.ITypeInfo> plugins = Cmn.AssemblyLoad.GetClassNamesForAttribute(typeof(PluginAttribute).FullName);
            Cmn.ITypeInfo abstractPlugin = plugins.Single(info => info.Type == typeof(AbstractPlugin));
            Assert.False(abstractPlugin.IsCreatable);
            Assert.False(abstractPlugin.DefinedInMultipleAssemblies);
            Assert.Equal(new[] { typeof(PluginAttribute).FullName }, abstractPlugin.Attributes);
            // The four children are Beta, Failing, Service and Twin.
            Assert.Equal(4, abstractPlugin.ChildTypes.Count);
            Assert.True(plugins.Single(info => info.Type == typeof(Failing)).IsCreatable);
            // A private constructor makes Counter not creatable.
            Assert.False(Cmn.AssemblyLoad.GetClassNamesForAttribute(typeof(SingletonAttribute).FullName).Single(info => info.Type == typeof(Counter)).IsCreatable);
            // Only the test assembly's Twin has the description, yet the entry is flagged because
            // TwinPlugin.dll has a class of the same full name.
            Assert.True(Cmn.AssemblyLoad.GetClassNamesForAttribute(typeof(DescriptionAttribute).FullName).Single().DefinedInMultipleAssemblies);
            // A fresh attribute instance is not one the catalog found, so no type is returned,
            // unlike an instance taken from GetAttributes.
            Assert.Null(Cmn.AttributeInfo.GetTypeForAttribute(new PluginAttribute()));
        }

        [Fact]
        public void QueriesInstalledAttributes()
        {
            ICollection<SingletonAttribute> singletons = AssemblyLoader.ShowAllInstalledAttributes<SingletonAttribute>();
            // Attributes with unset Name or Version come back filled in: Made reports 1.0.0, and
            // SingleV3 reports the test assembly's name.
            Assert.Contains(singletons, attribute => attribute.Name == "Made" && attribute.Version == "1.0.0");
            Assert.Contains(singletons, attribute => attribute.Name == "torneTec.HostCoreServer.Tests" && attribute.Version == "3.0");
            // Passing the default filter explicitly gives the same set as passing none.
            Assert.Equal(singletons.Count, AssemblyLoader.ShowAllInstalledAttributes<SingletonAttribute>(AssemblyLoader.DefaultFilter).Count);

            Assert.Equal("Service", AssemblyLoader.GetAttributeForObject<SingletonAttribute>(new Service()).Name);
            Assert.Null(AssemblyLoader.GetAttributeForObject<SingletonAttribute>(new Beta()));
            // Three types carry the plugin attribute: Alpha, AbstractPlugin and Failing.
            Assert.Equal(3, AssemblyLoader.GetClassNamesForAttribute(typeof(PluginAttribute).FullName).Count);

            Assert.Equal(singletons.Count, AttributeInfo.GetAttributes<SingletonAttribute>().Count);
            ITypeInfo info = Assert.Single(AttributeInfo.GetClassNamesForAttribute(typeof(PluginAttribute).FullName), type => type.TypeName == Namespace + "Alpha");
            // AssemblyName is the file name including its extension.
            Assert.Equal(TestAssembly, info.AssemblyName);
            SingletonAttribute made = AttributeInfo.GetAttributes<SingletonAttribute>().Single(attribute => attribute.Name == "Made");
            // The type is Made even though its factory member returns a derived Remade.
            Assert.Same(typeof(Made), AttributeInfo.GetTypeForAttribute(made).Type);
        }

        [Fact]
        public void NonGenericQueryShowsOnlyTheNamedAttributeClass()
        {
            ICollection plugins = AssemblyLoader.ShowAllInstalledAttributesNonGeneric(typeof(PluginAttribute).FullName);
            // One attribute instance per attributed class, with no other attribute classes mixed
            // in.
            Assert.Equal(3, plugins.Count);
            Assert.All(plugins.Cast<object>(), attribute => Assert.IsType<PluginAttribute>(attribute));

            ICollection singletons = AssemblyLoader.ShowAllInstalledAttributesNonGeneric(typeof(SingletonAttribute).FullName, AssemblyLoader.DefaultFilter);
            Assert.Equal(AttributeInfo.GetAttributes<SingletonAttribute>().Count, singletons.Count);
            Assert.All(singletons.Cast<object>(), attribute => Assert.IsType<SingletonAttribute>(attribute));

            // DescriptionAttribute is defined outside the catalog's assemblies.
            Assert.IsType<DescriptionAttribute>(Assert.Single(AssemblyLoader.ShowAllInstalledAttributesNonGeneric(typeof(DescriptionAttribute).FullName).Cast<object>()));
        }

        [Fact]
        public void FindsPluginFiles()
        {
            Assert.Equal("*.dll", AssemblyLoader.DefaultFilter);
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, AssemblyLoader.SearchPath);
            Assert.Contains(AssemblyLoader.GetFiles(AssemblyLoader.DefaultFilter), file => Path.GetFileName(file) == TestAssembly);
            Assert.Equal(Path.Combine(AssemblyLoader.SearchPath, TestAssembly), AssemblyLoader.GetFullPathForFilename(TestAssembly));
            Assert.Null(AssemblyLoader.GetFullPathForFilename("Missing.dll"));

            // A unique temporary root keeps runs from seeing each other's files.
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("TORNETEC_ROOT", root);
            try
            {
                // While the root has no folders, GetFiles returns null rather than an empty list.
                Assert.Null(AssemblyLoader.GetFiles("*.dll"));
                Directory.CreateDirectory(Path.Combine(root, "ConfigurationDesk", "Bin"));
                File.WriteAllText(Path.Combine(root, "ConfigurationDesk", "Bin", "Bin.dll"), String.Empty);
                Assert.Equal(new[] { "Bin.dll" }, AssemblyLoader.GetFiles("*.dll").Select(Path.GetFileName));
                Directory.CreateDirectory(Path.Combine(root, "ConfigurationDesk", "Plugins"));
                File.WriteAllText(Path.Combine(root, "ConfigurationDesk", "Plugins", "Plugin.dll"), String.Empty);
                // Once the Plugins folder exists it replaces Bin, so only Plugin.dll is listed.
                Assert.Equal(new[] { "Plugin.dll" }, AssemblyLoader.GetFiles("*.dll").Select(Path.GetFileName));
            }
            finally
            {
                // Cleared before deleting so later tests search the base directory again.
                Environment.SetEnvironmentVariable("TORNETEC_ROOT", null);
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void LoadsAssembliesInNewAppDomains()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            try
            {
                string twin = Path.Combine(AssemblyLoader.SearchPath, "TwinPlugin.dll");
                // A single file path is accepted.
                Assert.True(AssemblyLoader.LoadInAppDomain(twin));
                File.Copy(twin, Path.Combine(folder, "TwinPlugin.dll"));
                // A folder path loads each DLL inside it.
                Assert.True(AssemblyLoader.LoadInAppDomain(folder));
                // A missing file reports false instead of throwing.
                Assert.False(AssemblyLoader.LoadInAppDomain(Path.Combine(folder, "Missing.dll")));
                File.WriteAllText(Path.Combine(folder, "NoAssembly.dll"), "no assembly");
                // One DLL that is not an assembly makes the whole folder report false, although
                // TwinPlugin.dll there is valid.
                Assert.False(AssemblyLoader.LoadInAppDomain(folder));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
