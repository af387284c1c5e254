/*
 * Builds, on first use, one list of the classes and interfaces of the plug-in assemblies that
 * torneTec.HostCoreServer.AssemblyLoader.GetFiles names, and serves it to the loader's queries.
 * Load reads each file with Assembly.LoadFrom and AddTypes adds its types with their declared
 * attributes. A second pass marks names found in more than one assembly and links each class to
 * the catalog entries of its base classes and interfaces. Failed files and types are recorded with
 * DiagnosticInfo and skipped, so the list holds whatever did load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using torneTec.Common.AssemblyLoader.Diagnostic;

namespace torneTec.Common.AssemblyLoader
{
    /// <summary>
    /// The classes and interfaces of the assemblies that AssemblyLoader.GetFiles names with the default filter,
    /// loaded once when first needed.
    /// </summary>
    internal static class Catalog
    {
        /// <summary>
        /// The Lazy runs Load once, on the first read of Types, and every later caller gets that
        /// same list, so files that appear afterwards are not picked up.
        /// </summary>
        private static readonly Lazy<List<TypeInfo>> types = new Lazy<List<TypeInfo>>(Load);

        internal static IList<TypeInfo> Types
        {
            get { return types.Value; }
        }

        /// <summary>
        /// Gets the catalog types of the assemblies whose file name matches assemblyName, a file name or a
        /// search pattern such as *.dll. Null or empty selects every assembly.
        /// </summary>
        internal static IList<TypeInfo> Select(string assemblyName)
        {
            if (String.IsNullOrEmpty(assemblyName))
            {
                return Types;
            }

            // Turns a file pattern into a case-insensitive regex over the whole name: Example*.DLL
            // escapes to Example\*\.DLL and becomes ^Example.*\.DLL$, which matches
            // ExamplePlugin.dll, while ? stands for exactly one character.
            Regex pattern = new Regex(String.Format("^{0}$", Regex.Escape(assemblyName).Replace(@"\*", ".*").Replace(@"\?", ".")), RegexOptions.IgnoreCase);
            List<TypeInfo> selected = new List<TypeInfo>();
            foreach (TypeInfo info in Types)
            {
                if (pattern.IsMatch(info.AssemblyName))
                {
                    selected.Add(info);
                }
            }

            return selected;
        }

        private static List<TypeInfo> Load()
        {
            List<TypeInfo> list = new List<TypeInfo>();
            string[] files = torneTec.HostCoreServer.AssemblyLoader.GetFiles(AssemblyLoad.DefaultFilter);
            // A null file list counts as empty, and a file that fails to load is recorded and
            // skipped, so the other files still enter the catalog.
            foreach (string file in files ?? new string[0])
            {
                try
                {
                    AddTypes(list, Assembly.LoadFrom(file), Path.GetFileName(file));
                }
                catch (Exception e)
                {
                    DiagnosticInfo.OnAssemblyLoadExceptions(e);
                }
            }

            Dictionary<Type, int> indexes = new Dictionary<Type, int>();
            // Full names are unique within one assembly, so a name seen twice comes from two assemblies.
            HashSet<string> seen = new HashSet<string>();
            HashSet<string> multiple = new HashSet<string>();
            for (int i = 0; i < list.Count; i++)
            {
                indexes[list[i].Type] = i;
                if (!seen.Add(list[i].TypeName))
                {
                    multiple.Add(list[i].TypeName);
                }
            }

            // This runs after the first loop because a parent may sit later in the list than its
            // child, and its index must already be in the map.
            for (int i = 0; i < list.Count; i++)
            {
                list[i].DefinedInMultipleAssemblies = multiple.Contains(list[i].TypeName);
                if (list[i].Type.IsClass)
                {
                    // A constructed generic parent counts for its generic definition.
                    List<Type> parents = new List<Type>(list[i].Type.GetInterfaces());
                    for (Type parent = list[i].Type.BaseType; parent != null; parent = parent.BaseType)
                    {
                        parents.Add(parent);
                    }

                    foreach (Type parent in parents)
                    {
                        int index;
                        // Only catalog entries get child links. For a class deriving from
                        // Base<int>, the index of Base<> is looked up, and parents that are not in
                        // the catalog find no index and are skipped.
                        if (indexes.TryGetValue(parent.IsGenericType ? parent.GetGenericTypeDefinition() : parent, out index))
                        {
                            list[index].ChildTypes.Add(i);
                        }
                    }
                }
            }

            return list;
        }

        private static void AddTypes(List<TypeInfo> list, Assembly assembly, string assemblyName)
        {
            Type[] loaded;
            try
            {
                loaded = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                foreach (Exception loaderException in e.LoaderExceptions)
                {
                    DiagnosticInfo.OnTypeLoadException(loaderException);
                }

                // Types that failed to load come back as null in this array, and the null check
                // below drops them.
                loaded = e.Types;
            }

            foreach (Type type in loaded)
            {
                if (type != null && (type.IsClass || type.IsInterface))
                {
                    try
                    {
                        list.Add(new TypeInfo(type, assemblyName, Attribute.GetCustomAttributes(type, false)));
                    }
                    catch (Exception e)
                    {
                        DiagnosticInfo.OnTypeLoadException(e);
                    }
                }
            }
        }
    }
}
