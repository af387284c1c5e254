using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using torneTec.Common.AssemblyLoader.Diagnostic;

namespace torneTec.Common.AssemblyLoader
{
    /// <summary>
    /// Finds classes of the catalog assemblies by name, attribute or base type and creates them.
    /// </summary>
    public static class AssemblyLoad
    {
        /// <summary>
        /// Gets the search pattern of the assemblies that the catalog takes.
        /// </summary>
        /// <value>The default filter.</value>
        public static string DefaultFilter
        {
            get { return "*.dll"; }
        }

        /// <summary>
        /// Loads the given assembly, or every assembly of the given folder, in a new application domain each.
        /// </summary>
        /// <param name="path">Path to an assembly file or to a folder of assemblies.</param>
        /// <returns>true if all were loaded; otherwise false, with each failure recorded.</returns>
        public static bool LoadInAppDomain(string path)
        {
            string[] files = Directory.Exists(path) ? Directory.GetFiles(path, DefaultFilter) : new string[] { path };
            bool loaded = true;
            foreach (string file in files)
            {
                try
                {
                    AppDomain domain = AppDomain.CreateDomain(Path.GetFileNameWithoutExtension(file));
                    DomainLoader loader = (DomainLoader)domain.CreateInstanceFromAndUnwrap(typeof(DomainLoader).Assembly.Location, typeof(DomainLoader).FullName);
                    loader.Load(Path.GetFullPath(file));
                }
                catch (Exception e)
                {
                    DiagnosticInfo.OnAssemblyLoadExceptions(e);
                    loaded = false;
                }
            }

            return loaded;
        }

        /// <summary>
        /// Gets the catalog class of the given full name.
        /// </summary>
        /// <param name="className">The full name of the class.</param>
        /// <param name="assemblyName">The assembly file name or search pattern; null or empty for all assemblies.</param>
        /// <returns>The type, or null if there is none.</returns>
        public static Type GetType(string className, string assemblyName)
        {
            foreach (TypeInfo info in Catalog.Select(assemblyName))
            {
                if (info.TypeName == className)
                {
                    return info.Type;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates an object of the given class, or gives default(T) and records why.
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="classNameToLoad">The class name to load.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>The created object or default(T).</returns>
        public static T CreateObject<T>(string classNameToLoad, params object[] constructorParams)
        {
            return CreateObjectFromAssembly<T>(classNameToLoad, null, constructorParams);
        }

        /// <summary>
        /// Creates an object of the given class, or throws.
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="classNameToLoad">The class name to load.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>The created object.</returns>
        public static T CreateObjectEx<T>(string classNameToLoad, params object[] constructorParams)
        {
            return CreateObjectFromAssemblyEx<T>(classNameToLoad, null, constructorParams);
        }

        /// <summary>
        /// Creates an object of the given class of the given assemblies, or gives default(T) and records why.
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="classNameToLoad">The class name to load.</param>
        /// <param name="assemblyName">The assembly file name or search pattern; null or empty for all assemblies.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>The created object or default(T).</returns>
        public static T CreateObjectFromAssembly<T>(string classNameToLoad, string assemblyName, params object[] constructorParams)
        {
            try
            {
                return CreateObjectFromAssemblyEx<T>(classNameToLoad, assemblyName, constructorParams);
            }
            catch (Exception e)
            {
                DiagnosticInfo.OnTypeLoadException(e);
                return default(T);
            }
        }

        /// <summary>
        /// Creates an object of the given class of the given assemblies, or throws.
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="classNameToLoad">The class name to load.</param>
        /// <param name="assemblyName">The assembly file name or search pattern; null or empty for all assemblies.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>The created object.</returns>
        public static T CreateObjectFromAssemblyEx<T>(string classNameToLoad, string assemblyName, params object[] constructorParams)
        {
            Type type = GetType(classNameToLoad, assemblyName);
            if (type == null)
            {
                throw new TypeLoadException(String.Format("The class '{0}' was not found in '{1}'", classNameToLoad, assemblyName));
            }

            return Create<T>(type, constructorParams);
        }

        /// <summary>
        /// Creates one object of the given class from each selected assembly that holds it; failures are skipped and recorded.
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="classNameToLoad">The class name to load.</param>
        /// <param name="assemblyName">The assembly file name or search pattern; null or empty for all assemblies.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>The created objects.</returns>
        public static IList<T> CreateObjectsFromAssembly<T>(string classNameToLoad, string assemblyName, params object[] constructorParams)
        {
            IDictionary<string, Exception> failedToLoad;
            return CreateObjectsWithErrorMessage<T>(classNameToLoad, assemblyName, out failedToLoad, constructorParams);
        }

        /// <summary>
        /// Creates one object of the given class from each selected assembly that holds it; failures are recorded
        /// and returned by assembly name.
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="classNameToLoad">The class name to load.</param>
        /// <param name="assemblyName">The assembly file name or search pattern; null or empty for all assemblies.</param>
        /// <param name="failedToLoad">The exceptions of the failed creations by assembly name.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>The created objects.</returns>
        public static IList<T> CreateObjectsWithErrorMessage<T>(string classNameToLoad, string assemblyName, out IDictionary<string, Exception> failedToLoad, params object[] constructorParams)
        {
            failedToLoad = new Dictionary<string, Exception>();
            List<T> objects = new List<T>();
            foreach (TypeInfo info in Catalog.Select(assemblyName))
            {
                if (info.TypeName == classNameToLoad)
                {
                    try
                    {
                        objects.Add(Create<T>(info.Type, constructorParams));
                    }
                    catch (Exception e)
                    {
                        DiagnosticInfo.OnTypeLoadException(e);
                        failedToLoad[info.AssemblyName] = e;
                    }
                }
            }

            return objects;
        }

        /// <summary>
        /// Creates the first object of the creatable classes that are a T and carry an attribute that the given one matches.
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="attributeObject">The attribute to match.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>The created object, or null if there is none.</returns>
        public static T CreateObjectHavingAttribute<T>(Attribute attributeObject, params object[] constructorParams) where T : class
        {
            foreach (T created in CreateHavingAttribute<T>(attribute => attributeObject.Match(attribute), constructorParams))
            {
                return created;
            }

            return null;
        }

        /// <summary>
        /// Creates one object of each creatable class that is a T and carries an attribute of the given type.
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="attributeType">The attribute type.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>The created objects.</returns>
        public static IList<T> CreateObjectsHavingAttribute<T>(Type attributeType, params object[] constructorParams) where T : class
        {
            return new List<T>(CreateHavingAttribute<T>(attribute => attributeType.IsInstanceOfType(attribute), constructorParams));
        }

        /// <summary>
        /// Creates one object of each creatable class that is a T and carries an attribute of the given full name.
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="attributeType">The full name of the attribute type.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>The created objects.</returns>
        public static IList<T> CreateObjectsHavingAttribute<T>(string attributeType, params object[] constructorParams) where T : class
        {
            return new List<T>(CreateHavingAttribute<T>(attribute => attribute.GetType().FullName == attributeType, constructorParams));
        }

        /// <summary>
        /// Creates one object of each creatable class that is a T and carries an attribute that the given one matches.
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="attributeObject">The attribute to match.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>The created objects.</returns>
        public static IList<T> CreateObjectsHavingAttribute<T>(Attribute attributeObject, params object[] constructorParams) where T : class
        {
            return new List<T>(CreateHavingAttribute<T>(attribute => attributeObject.Match(attribute), constructorParams));
        }

        /// <summary>
        /// Gets the creatable catalog classes, other than t, that derive from or implement t.
        /// </summary>
        /// <param name="t">The base type.</param>
        /// <returns>The sub-types.</returns>
        public static IList<Type> GetCreateableSubTypes(Type t)
        {
            List<Type> subTypes = new List<Type>();
            foreach (TypeInfo info in Catalog.Types)
            {
                if (info.IsCreatable && info.Type != t && t.IsAssignableFrom(info.Type))
                {
                    subTypes.Add(info.Type);
                }
            }

            return subTypes;
        }

        /// <summary>
        /// Gets the catalog types that carry an attribute of the given full name.
        /// </summary>
        /// <param name="attributeName">The full name of the attribute class.</param>
        /// <returns>The type infos.</returns>
        public static IList<ITypeInfo> GetClassNamesForAttribute(string attributeName)
        {
            List<ITypeInfo> types = new List<ITypeInfo>();
            foreach (TypeInfo info in Catalog.Types)
            {
                if (Array.IndexOf(info.Attributes, attributeName) >= 0)
                {
                    types.Add(info);
                }
            }

            return types;
        }

        private static T Create<T>(Type type, object[] constructorParams)
        {
            if (!typeof(T).IsAssignableFrom(type))
            {
                throw new InvalidCastException(String.Format("The class '{0}' is not a '{1}'", type, typeof(T)));
            }

            return (T)Activator.CreateInstance(type, constructorParams);
        }

        // Creates the objects one by one, so that a caller that needs the first one creates no more.
        private static IEnumerable<T> CreateHavingAttribute<T>(Predicate<Attribute> match, object[] constructorParams)
        {
            foreach (TypeInfo info in Catalog.Types)
            {
                if (info.IsCreatable && typeof(T).IsAssignableFrom(info.Type) && Array.Exists(info.AttributeObjects, match))
                {
                    T created = default(T);
                    try
                    {
                        created = Create<T>(info.Type, constructorParams);
                    }
                    catch (Exception e)
                    {
                        DiagnosticInfo.OnTypeLoadException(e);
                    }

                    if (created != null)
                    {
                        yield return created;
                    }
                }
            }
        }

        /// <summary>
        /// Loads an assembly inside the application domain that it was created in.
        /// </summary>
        private sealed class DomainLoader : MarshalByRefObject
        {
            public void Load(string file)
            {
                Assembly.LoadFrom(file);
            }
        }
    }
}
