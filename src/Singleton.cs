using System;
using System.Collections.Generic;
using Cmn = torneTec.Common.AssemblyLoader;
using torneTec.HostCoreServer.AssemblyLoad;

namespace torneTec.HostCoreServer
{
    /// <summary>
    /// Utility class for accessing singleton objects. To create singleton classes use the SingletonAttribute.
    /// </summary>
    public static class Singleton
    {
        /// <summary>
        /// Gets the object which was marked with the attribute SingletonAttribute containing the given name.
        /// </summary>
        /// <typeparam name="T">The base class or interface to filter for.</typeparam>
        /// <param name="name">The object name.</param>
        /// <returns>The result object instance or null if there is no object with a matching name.</returns>
        public static T GetObject<T>(string name)
            where T : class
        {
            SingletonAttribute singletonAttribute = null;
            
            // A null or empty name never matches, because unnamed attributes are excluded. Among
            // equal names, the highest AttributeVersion wins.
            foreach (SingletonAttribute attribute in AttributeInfo.GetAttributes<SingletonAttribute>())
            {
                if (attribute.Name == name && !String.IsNullOrEmpty(attribute.Name))
                {
                    singletonAttribute = AttributeInfo.GetLatestAttribute<SingletonAttribute>(singletonAttribute, attribute);
                }
            }

            T returnValue = null;

            if (singletonAttribute != null)
            {
                returnValue = CreateSingleton<T>((TypeInfo)AttributeInfo.GetTypeForAttribute(singletonAttribute));
            }

            return returnValue;
        }

        private static T CreateSingleton<T>(TypeInfo type) where T : class
        {
            // The cache is checked first, under a lock, so the factory member or constructor runs
            // at most once per cached type in the process, even when threads ask at the same time.
            lock (loadedSingletons)
            {
                T result = GetCachedSingleton<T>(type.Type);
                if (result != null)
                { 
                    return result; 
                }

                // A public static member marked FactoryMethod takes precedence over the parameterless
                // constructor.
                if (HasFactoryMethod(type.Type))
                {
                    result = (T)Util.GetResultFromMember(type.Type, typeof(FactoryMethodAttribute));
                }
                else if (Util.HasDefaultConstructor(type.Type))
                {
                    // When there is neither a factory nor a parameterless constructor, result stays
                    // null and nothing is cached. The casts above throw InvalidCastException if the
                    // object is not a T.
                    result = (T)Util.GetSingletonWithConstructor(type.Type);
                }

                CacheSingleton(type.Type, result);

                return result;
            }
        }

        private static T GetCachedSingleton<T>(Type type) where T : class
        {
            if (loadedSingletons.ContainsKey(type))
            {
                return loadedSingletons[type] as T;
            }

            return null;
        }

        private static void CacheSingleton(Type type, object result)
        {
            // Keyed by the attributed type that GetCachedSingleton looks up, even when a factory
            // member returns a derived object. Null results are skipped and an existing entry is
            // never replaced.
            if (result != null && !loadedSingletons.ContainsKey(type))
            {
                loadedSingletons.Add(type, result);
            }
        }

        /// <summary>
        /// Gets an object which requested object type.
        /// </summary>
        /// <typeparam name="T">The base class or interface to filter for.</typeparam>
        /// <returns>The result object instance or null if there is no object with a matching name.</returns>
        public static T GetObject<T>()
            where T : class
        {
            // Considers every singleton type assignable to T and takes the attribute with the
            // highest version.
            var atts = Cmn.AttributeInfo.GetAttributesWithTypesAssignableFrom<SingletonAttribute>(typeof(T));
            SingletonAttribute singletonAttribute = Cmn.AttributeInfo.GetLatestAttribute<SingletonAttribute>(atts);
            TypeInfo type = null;

            if (singletonAttribute != null)
            {
                type = (TypeInfo)AttributeInfo.GetTypeForAttribute(singletonAttribute);
            }

            if (type != null)
            {
                return CreateSingleton<T>(type);
            }

            return null;
        }

        private static bool HasFactoryMethod(Type type)
        {
            return Util.HasMember(type, typeof(FactoryMethodAttribute));
        }

        /// <summary>
        /// Process-wide cache that holds every singleton for the rest of the process. No method
        /// here removes entries.
        /// </summary>
        private static Dictionary<Type, object> loadedSingletons = new Dictionary<Type, object>();
    }
}
