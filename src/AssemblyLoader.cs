using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace torneTec.HostCoreServer
{
    using System.IO;
    using System.Security.Policy;
    using torneTec.Common.AssemblyLoader;
    using torneTec.HostCoreServer.AssemblyLoad.Debug;
    using Cmn = torneTec.Common.AssemblyLoader;

    /// <summary>
    /// Provides Methods to Load Assemblies 
    /// </summary>
    [SuppressMessage("Microsoft.Documentation", "SA1618:GenericTypeParametersMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Documentation", "SA1611:ElementParametersMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Documentation", "SA1629:DocumentationTextMustEndWithAPeriod", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Documentation", "SA1602:EnumerationItemsMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Documentation", "SA1601:PartialElementsMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Documentation", "SA1500:BracesForMultiLineStatementsMustNotShareLine", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Documentation", "SA1515:SingleLineCommentMustBePrecededByBlankLine", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Documentation", "SA1600:ElementsMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Documentation", "SA1200:UsingDirectivesMustBePlacedWithinNamespace", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Documentation", "SA1516:ElementsMustBeSeparatedByBlankLine", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Documentation", "SA1507:CodeMustNotContainMultipleBlankLinesInARow", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Documentation", "SA1505:OpeningBracesMustNotBeFollowedByBlankLine", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Documentation", "SA1614:ElementParameterDocumentationMustHaveText", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Documentation", "SA1403:FileMayOnlyContainASingleNamespace", Justification = "Reviewed. Suppression is OK here.")]
    public static class AssemblyLoader
    {
        #region Private Const

        // Name of the environment variable read by GetFiles. When it is set, the bin folder below
        // its value replaces the application base directory as the search root.
        private const string tornetecRoot = "TORNETEC_ROOT";
        private const string cfgDeskBin = "ConfigurationDesk\\Bin";
        private const string developmentEnv = "CfgDesk_Dev";
        // Resolved relative to the directory being searched, so from a bin folder it points at a
        // sibling Plugins folder. Path.GetFullPath folds the ".." away before File.Exists and
        // Directory.GetFiles see the path.
        private const string pluginDirectory = @"..\Plugins";

        #endregion
        #region Public Methods

        /// <summary>
        /// Loads Assemblies in PluginFolder in an new application Domain
        /// </summary>
        /// <param name="path">Path to the dll file.</param>
        /// <returns>true if loaded otherwise false</returns>
        public static bool LoadInAppDomain(string path)
        {
            // Returns the common loader's result unchanged. The COM wrapper drops this value.
            return Cmn.AssemblyLoad.LoadInAppDomain(path);
        }

        /// <summary>
        /// Gets the defaultFilter.
        /// </summary>
        /// <value>The defaultFilter.</value>
        public static string DefaultFilter
        {
            // Used by the ShowAllInstalledAttributes overloads that take no filter.
            get { return Cmn.AssemblyLoad.DefaultFilter; }
        }

        /// <summary>
        /// Gets the defaultPluginPath for the given filename. .
        /// </summary>
        /// <param name="filename">The filename to search.</param>
        /// <returns>The full path of the given filename or null if it couldn't be found.</returns>
        public static string GetFullPathForFilename(string filename)
        {
            // Probes relative to the application base directory only. The environment variable
            // that redirects GetFiles is not consulted here.
            return SearchPluginDirectory(filename, AppDomain.CurrentDomain.BaseDirectory);
        }

        // The Plugins folder wins over the directory itself. Example: directory C:\App\Bin\ and
        // filename A.dll probe C:\App\Plugins\A.dll first, then C:\App\Bin\A.dll. Returns null
        // when neither exists.
        private static string SearchPluginDirectory(string filename, string directory)
        {
            // An absolute filename makes Path.Combine drop the directory part, so both probes then
            // test that same file.
            string fullPath = Path.GetFullPath(Path.Combine(Path.Combine(directory, pluginDirectory), filename));
            if (File.Exists(fullPath))
            {
                return fullPath;
            }
            else
            {
                // This fallback path is not passed through GetFullPath, so it keeps whatever form
                // the directory string had.
                fullPath = Path.Combine(directory, filename);

                if (File.Exists(fullPath))
                {
                    return fullPath;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the paths of all dlls at the defaultLocation.
        /// </summary>
        /// <param name="searchPattern">The search pattern.</param>
        /// <returns>The paths of all dlls at the defaultLocation.</returns>
        public static string[] GetFiles(string searchPattern)
        {
            // Example: with the variable set to D:\Tool, the search covers the Plugins folder
            // beside the bin folder named by cfgDeskBin under D:\Tool, then that bin folder.
            // Without the variable, the application base directory is used the same way.
            string root = Environment.GetEnvironmentVariable(tornetecRoot);            
            if (root != null)
            {
               return SearchFiles(searchPattern, Path.Combine(root, cfgDeskBin)); 
            }
            else
            {
                return SearchFiles(searchPattern, AppDomain.CurrentDomain.BaseDirectory);
            }
        }

        // Returns the Plugins matches if there are any, otherwise the matches in directory itself.
        // An empty array means directory exists but nothing matched. Null means directory does not
        // exist, so callers must check for null.
        private static string[] SearchFiles(string searchPattern, string directory)
        {
            string[] files = null;
            string dir = Path.GetFullPath(Path.Combine(directory, pluginDirectory));
            
            if (Directory.Exists(dir))            
            {
                files = Directory.GetFiles(dir, searchPattern);
            }

            // An existing but empty Plugins folder is treated like a missing one and falls through
            // to the directory.
            if (files == null ||files.Length == 0) 
            {
                if (Directory.Exists(directory))
                {
                    return Directory.GetFiles(directory, searchPattern);
                }
                else
                { 
                    return null;
                }
            }

            return files;
        }

        /// <summary>
        /// Gets the search path.
        /// </summary>
        /// <value>The search path.</value>
        public static string SearchPath
        {
            // Always the application base directory, even when GetFiles is redirected by the
            // environment variable.
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// Creates one single Object out of multiple Assemblies Where Attribute T is set
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="attributeObject">attribute that searched on a class</param>
        /// <param name="constructorparams">param array with constructor arguments</param>
        /// <returns>An Object that is matching the parameters</returns>
        public static T CreateObjectHavingAttribute<T>(Attribute attributeObject, params Object[] constructorparams) where T : class
        {
            return Cmn.AssemblyLoad.CreateObjectHavingAttribute<T>(attributeObject, constructorparams);
        }


        /// <summary>
        /// Creates objects out of multiple Assemblies where the given attribute is set
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="attributeType">The type of the attribute to search</param>
        /// <param name="constructorparams">param array with constructor arguments</param>
        /// <returns>The objects that are matching the parameters</returns>
        [SuppressMessage("Microsoft.Design", "CA1043:UseIntegralOrStringArgumentForIndexers", Justification = "Reviewed. Suppression is OK here.")]
        public static IList<T> CreateObjectsHavingAttribute<T>(Type attributeType, params Object[] constructorparams) where T : class
        {
            return Cmn.AssemblyLoad.CreateObjectsHavingAttribute<T>(attributeType, constructorparams);
        }
        
        
        /// <summary>
        /// Creates objects out of multiple Assemblies where the given attribute is set
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="attributeType">The type of the attribute to search</param>
        /// <param name="constructorparams">param array with constructor arguments</param>
        /// <returns>The objects that are matching the parameters</returns>
        [SuppressMessage("Microsoft.Design", "CA1043:UseIntegralOrStringArgumentForIndexers", Justification = "Reviewed. Suppression is OK here.")]
        public static IList<T> CreateObjectsHavingAttribute<T>(string attributeType, params Object[] constructorparams) where T : class
        {
            return Cmn.AssemblyLoad.CreateObjectsHavingAttribute<T>(attributeType, constructorparams);
        }        

        /// <summary>
        /// Creates objects out of multiple Assemblies where the given attribute is set
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="attributeObject">The attribute to expose the type</param>
        /// <param name="constructorparams">param array with constructor arguments</param>
        /// <returns>The objects that are matching the parameters</returns>
        [SuppressMessage("Microsoft.Design", "CA1043:UseIntegralOrStringArgumentForIndexers", Justification = "Reviewed. Suppression is OK here.")]
        public static IList<T> CreateObjectsHavingAttribute<T>(Attribute attributeObject, params Object[] constructorparams) where T : class
        {
            return Cmn.AssemblyLoad.CreateObjectsHavingAttribute<T>(attributeObject, constructorparams);
        }

        /// <summary>
        /// Creates the object from assembly.
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="classNameToLoad">The class name to load.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>Created Instance of given Class and Assembly</returns>
        public static T CreateObjectFromAssembly<T>(string classNameToLoad, string assemblyName, params Object[] constructorParams)
        {
            return Cmn.AssemblyLoad.CreateObjectFromAssembly<T>(classNameToLoad, assemblyName, constructorParams);
        }

        /// <summary>
        /// Creates the object from assembly.
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="classNameToLoad">The class name to load.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>Created Instance of given Class and Assembly</returns>
        public static T CreateObjectFromAssemblyEx<T>(string classNameToLoad, string assemblyName, params Object[] constructorParams)
        {
            return Cmn.AssemblyLoad.CreateObjectFromAssemblyEx<T>(classNameToLoad, assemblyName, constructorParams);
        }

        /// <summary>
        /// Creates the object.
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="classNameToLoad">The class name to load.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>Created Instance of given Class and Assembly</returns>
        public static T CreateObject<T>(string classNameToLoad, params Object[] constructorParams)
        {
            return Cmn.AssemblyLoad.CreateObject<T>(classNameToLoad, constructorParams);
        }

        /// <summary>
        /// Creates the generic object with generic type argument. 
        /// </summary>
        /// <example>
        /// If a class is defined e.g. "MyGenericClass{T}" the method can be called like this:
        /// CreateGenericObject{MyClass}("MyPackage.MyGenericClass[T], MyAssembly.Core", new Type[]{typeof(string)}) 
        /// It will create an instance of "MyGenericClass[T]" passing "string" as type argument.
        /// </example>
        /// <typeparam name="T">Class type to cast the created object.</typeparam>
        /// <param name="classNameToLoad">The name of the generic class to load a generic definition.</param>
        /// <param name="typeArguments">Type argument(s) to pass to the generic class definition.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>Created Instance of given Class and Assembly</returns>    
        public static T CreateGenericObject<T>(string classNameToLoad, Type[] typeArguments, params Object[] constructorParams)
        {
            // The name must resolve to the open generic definition. If it does not resolve,
            // default(T) is returned without an exception.
            Type type = Cmn.AssemblyLoad.GetType(classNameToLoad, null);
            T result = default(T);
            if (type != null)
            {
                // MakeGenericType throws when the number of typeArguments or their constraints do
                // not fit the definition.
                Type typeToCreate = type.MakeGenericType(typeArguments);
                // A constructed type that is not assignable to T yields default(T) rather than an
                // exception.
                if (typeof(T).IsAssignableFrom(typeToCreate))
                {
                    // Activator picks the constructor that fits constructorParams. If none fits,
                    // it throws MissingMethodException.
                    result = (T)Activator.CreateInstance(typeToCreate, constructorParams);
                }
            }
            else
            {
                return default(T);
            }

            return result;            
        }

        /// <summary>
        /// Creates the object.
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="classNameToLoad">The class name to load.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>Created Instance of given Class and Assembly</returns>
        public static T CreateObjectEx<T>(string classNameToLoad, params Object[] constructorParams)
        {
            return Cmn.AssemblyLoad.CreateObjectEx<T>(classNameToLoad, constructorParams);
        }

        /// <summary>
        /// Creates the objects from assembly and returns created instance Dictonary
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="classNameToLoad">The class name to load.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="failedToLoad">The dictionary which contains the AssemblyName and List of ExceptionMessage</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>Dictionary of Created Instance of given Class and Assembly</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Reviewed. Suppression is OK here.")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Reviewed. Suppression is OK here.")]
        public static IList<T> CreateObjectsWithErrorMessage<T>(string classNameToLoad, string assemblyName, out IDictionary<string, Exception> failedToLoad, params Object[] constructorParams)
        {
            failedToLoad = new Dictionary<string, Exception>();
            return Cmn.AssemblyLoad.CreateObjectsWithErrorMessage<T>(classNameToLoad, assemblyName, out failedToLoad, constructorParams);
        }

        /// <summary>
        /// Creates the objects from assembly.
        /// </summary>
        /// <typeparam name="T">Needed output type</typeparam>
        /// <param name="classNameToLoad">The class name to load.</param>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="constructorParams">The constructor params.</param>
        /// <returns>List Created Instances of given Class and Assembly</returns>
        public static IList<T> CreateObjectsFromAssembly<T>(string classNameToLoad, string assemblyName, params Object[] constructorParams)
        {
            return Cmn.AssemblyLoad.CreateObjectsFromAssembly<T>(classNameToLoad, assemblyName, constructorParams);
        }

        /// <summary>
        /// Finds all creatable sub-types of the given type.
        /// </summary>
        /// <param name="t">The type.</param>
        /// <returns>An array of sub-types.</returns>
        public static IList<Type> GetCreateableSubTypes(Type t)
        {
            return Cmn.AssemblyLoad.GetCreateableSubTypes(t);
        }

        /// <summary>
        /// Shows all attributes found so far.
        /// </summary>
        /// <typeparam name="T">Instance of given Attribute class.</typeparam>
        /// <returns>List of Instances of given Attribute class</returns>
        public static ICollection<T> ShowAllInstalledAttributes<T>() where T : Attribute
        {
            return ShowAllInstalledAttributes<T>(DefaultFilter);
        }

        /// <summary>
        /// Shows all attributes found so far.
        /// </summary>
        /// <typeparam name="T">Instance of given Attribute class.</typeparam>
        /// <param name="filter">The filter in which to search based on search pattern</param>
        /// <returns>List of Instances of given Attribute class</returns>
        public static ICollection<T> ShowAllInstalledAttributes<T>(String filter) where T : Attribute
        {
            List<T> atts = new List<T>();
            // Only the types that the common loader reports for this attribute name are scanned. A
            // null result gives an empty collection.
            IList<Cmn.ITypeInfo> attributes = Cmn.AssemblyLoad.GetClassNamesForAttribute(typeof(T).FullName);

            if (attributes != null)
            {
                foreach (TypeInfo attr in TypeInfo.FromCommonTypeInfos(attributes))
                {
                    // inherit is false, so only attributes declared on the type itself are
                    // collected, one entry per attribute instance. Reflection creates new
                    // attribute objects on each call, so filling Version and Name here does not
                    // change attributes seen by other callers.
                    foreach (T attrs in attr.Type.GetCustomAttributes(typeof(T), false))
                    {
                        SetAttributeVersionAndName(attr.Type.Assembly, attrs);
                        atts.Add(attrs);
                    }
                }
            }

            return atts;
        }

        /// <summary>
        /// Gets the attribute with the highest version number that was defined for the type of the given instance
        /// </summary>
        /// <typeparam name="T">The attribute class.</typeparam>
        /// <param name="instance">The instance to get type information for.</param>
        /// <returns>The attribute or null if there was none defined for the type of the given instance.</returns>
        public static T GetAttributeForObject<T>(object instance) where T : Attribute
        {
            // instance must not be null. GetCustomAttribute includes inherited attributes and
            // throws AmbiguousMatchException when the type carries more than one T.
            Attribute att = Attribute.GetCustomAttribute(instance.GetType(), typeof(T));
            if (att != null)
            {
                // Version and Name come from the assembly of the runtime type, even when the
                // attribute was inherited from a base type declared in another assembly.
                SetAttributeVersionAndName(instance.GetType().Assembly, att);
                return att as T;
            }

            return default(T);
        }

        /// <summary>
        /// Shows all attributes found so far.
        /// </summary>
        /// <param name="attribute">The attribute class.</param>
        /// <returns>List of Instances of given Attribute class</returns>
        public static ICollection ShowAllInstalledAttributesNonGeneric(string attribute)
        {
            return ShowAllInstalledAttributesNonGeneric(attribute, AssemblyLoader.DefaultFilter);
        }

        /// <summary>
        /// Gets the names of the classes that are marked with the given attribute.
        /// </summary>
        /// <param name="attributeName">Name of the attribute Class.</param>
        /// <returns>List of Instances of given Attribute class.</returns>
        public static IList<ITypeInfo> GetClassNamesForAttribute(string attributeName)
        {
            // Never null: a null result from the common loader becomes an empty list.
            return TypeInfo.FromCommonTypeInfos(Cmn.AssemblyLoad.GetClassNamesForAttribute(attributeName));
        }

        /// <summary>
        /// Shows all attributes found so far.
        /// </summary>
        /// <param name="attribute">The attribute class.</param>
        /// <param name="filter">The filter in which to search based on search pattern.</param>
        /// <returns>List of Instances of given Attribute class.</returns>
        public static ICollection ShowAllInstalledAttributesNonGeneric(string attribute, string filter)
        {
            // The named attribute class takes the place of T. It is found among the attributes that
            // the catalog classes carry, so it may be defined outside the catalog's assemblies; a
            // name that no catalog class carries keeps Attribute. List<T> also implements the
            // non-generic ICollection.
            Type attributeType = typeof(Attribute);
            foreach (Attribute installed in Cmn.AttributeInfo.GetAttributes<Attribute>())
            {
                if (installed.GetType().FullName == attribute)
                {
                    attributeType = installed.GetType();
                }
            }

            return (ICollection)typeof(AssemblyLoader).GetMethod("ShowAllInstalledAttributes", new Type[] { typeof(string) }).MakeGenericMethod(attributeType).Invoke(null, new object[] { filter });
        }

        // Fills the attribute's writable string properties Version and Name from the assembly's
        // informational version and title. This happens only when they are null or empty, so
        // values given in the attribute declaration are kept.
        private static void SetAttributeVersionAndName(Assembly assembly, Attribute attribute)
        {
            PropertyInfo property = attribute.GetType().GetProperty("Version");
            if (property != null && property.CanWrite && property.PropertyType == typeof(string))
            {
                AssemblyInformationalVersionAttribute version = (AssemblyInformationalVersionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyInformationalVersionAttribute));
                // For SingletonAttribute this getter formats its Version object, and the setter
                // parses text back into one. An informational version that is not dotted numbers,
                // such as "1.2-beta", therefore throws FormatException there.
                if (String.IsNullOrEmpty((String)property.GetValue(attribute, null)))
                {
                    if (version == null)
                    {
                        // Without the assembly attribute the property is set to an empty string
                        // rather than left null. SingletonAttribute turns that empty string back
                        // into a null version.
                        property.SetValue(attribute, "", null);
                    }
                    else
                    {
                        property.SetValue(attribute, version.InformationalVersion, null);
                    }
                }
            }

            property = attribute.GetType().GetProperty("Name");
            if (property != null && property.CanWrite && property.PropertyType == typeof(string))
            {
                AssemblyTitleAttribute title = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));
                // Same rule as Version: a declared Name is kept, and a missing title gives an
                // empty string.
                if (String.IsNullOrEmpty((String)property.GetValue(attribute, null)))
                {
                    if (title == null)
                    {
                        property.SetValue(attribute, "", null);
                    }
                    else
                    {
                        property.SetValue(attribute, title.Title, null);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the type of the instance for the given class and assemblyname.
        /// </summary>
        /// <param name="className">The class to create an instance of.</param>
        /// <param name="assemblyName">The name of the assembly that contains the class. If no assemblyname is supplied all assemblies are checked.</param>
        /// <returns>The type of the given class if its found.</returns>
        public static Type GetType(string className, String assemblyName)
        {
            return Cmn.AssemblyLoad.GetType(className, assemblyName);
        }

        /// <summary>
        /// Creates non generic instance of given Class and assembly
        /// </summary>
        /// <param name="typeToLoad">class to load</param>
        /// <param name="assemblyName">the assemblyname</param>
        /// <param name="constructorParams">params for class creation</param>
        /// <returns>An instance of the specified type.</returns>
        public static object CreateObjectNonGeneric(string typeToLoad, string assemblyName, params Object[] constructorParams)
        {
            // Null and empty names are rejected here, before any assembly is searched.
            if (typeToLoad == null)
            {
                throw new ArgumentNullException("typeToLoad string was null");
            }

            if (typeToLoad.Length == 0)
            {
                throw new ArgumentException("String is empty");
            }

            // With T as Object the created instance comes back as is, with no narrowing to a
            // caller type.
            return CreateObjectFromAssembly<Object>(typeToLoad, assemblyName, constructorParams);
        }

        /// <summary>
        /// Creates non generic instance of given Class and assembly
        /// </summary>
        /// <param name="typeToLoad">class to load</param>
        /// <param name="assemblyName">the assemblyname</param>
        /// <param name="constructorParams">params for class creation</param>
        /// <returns>An instance of the specified type.</returns>
        public static object CreateObjectNonGenericEx(string typeToLoad, string assemblyName, params Object[] constructorParams)
        {
            if (typeToLoad == null)
            {
                throw new ArgumentNullException("typeToLoad string was null");
            }

            if (typeToLoad.Length == 0)
            {
                throw new ArgumentException("String is empty");
            }

            // Same checks as CreateObjectNonGeneric, but it goes through the Ex creation path.
            return CreateObjectFromAssemblyEx<Object>(typeToLoad, assemblyName, constructorParams);
        }

        /// <summary>
        /// Creates non generic instanzes of given Class or all classes found in given path.
        /// </summary>
        /// <param name="typeToLoad">Class to load</param>
        /// <param name="filter">Path to class</param>
        /// <param name="constructorParams">Parameters for class Creation</param>
        /// <returns>A list of objects of given type.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Reviewed. Suppression is OK here.")]
        public static ICollection CreateObjectsNonGeneric(string typeToLoad, string filter, params Object[] constructorParams)
        {
            if (typeToLoad == null)
            {
                throw new ArgumentNullException("typeToLoad string was null");
            }

            if (typeToLoad.Length == 0)
            {
                throw new ArgumentException("String is empty");
            }

            // filter is passed in the assemblyName position. The cast needs the returned list to
            // also implement the non-generic ICollection.
            return (ICollection)CreateObjectsFromAssembly<Object>(typeToLoad, filter, constructorParams);
        }

        #endregion
    }
}
