using System;
using System.Collections.Generic;

namespace torneTec.Common.AssemblyLoader
{
    /// <summary>
    /// Queries the attribute objects that the catalog read from its classes.
    /// </summary>
    public static class AttributeInfo
    {
        /// <summary>
        /// Gets the kept attribute objects of type T.
        /// </summary>
        /// <typeparam name="T">The attribute type.</typeparam>
        /// <returns>The attribute objects.</returns>
        public static IList<T> GetAttributes<T>() where T : Attribute
        {
            return GetAttributesWithTypesAssignableFrom<T>(typeof(object));
        }

        /// <summary>
        /// Gets the kept attribute objects of type T of the catalog classes that are assignable to the given type.
        /// </summary>
        /// <typeparam name="T">The attribute type.</typeparam>
        /// <param name="type">The type that the classes must be assignable to.</param>
        /// <returns>The attribute objects.</returns>
        public static IList<T> GetAttributesWithTypesAssignableFrom<T>(Type type) where T : Attribute
        {
            List<T> attributes = new List<T>();
            foreach (TypeInfo info in Catalog.Types)
            {
                if (type.IsAssignableFrom(info.Type))
                {
                    foreach (Attribute attribute in info.AttributeObjects)
                    {
                        if (attribute is T)
                        {
                            attributes.Add((T)attribute);
                        }
                    }
                }
            }

            return attributes;
        }

        /// <summary>
        /// Gets the catalog types that carry an attribute of the given full name.
        /// </summary>
        /// <param name="attributeName">The full name of the attribute class.</param>
        /// <returns>The type infos.</returns>
        public static IList<ITypeInfo> GetClassNamesForAttribute(string attributeName)
        {
            return AssemblyLoad.GetClassNamesForAttribute(attributeName);
        }

        /// <summary>
        /// Gets the type info of the catalog class that the given attribute object was read from.
        /// </summary>
        /// <param name="attribute">A kept attribute object.</param>
        /// <returns>The type info, or null if there is none.</returns>
        public static ITypeInfo GetTypeForAttribute(Attribute attribute)
        {
            foreach (TypeInfo info in Catalog.Types)
            {
                foreach (Attribute kept in info.AttributeObjects)
                {
                    if (ReferenceEquals(kept, attribute))
                    {
                        return info;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the attribute with the highest AttributeVersion.
        /// </summary>
        /// <typeparam name="T">The attribute type, with an AttributeVersion property.</typeparam>
        /// <param name="attributes">The attributes to compare.</param>
        /// <returns>The latest attribute, or null for an empty list.</returns>
        public static T GetLatestAttribute<T>(IList<T> attributes) where T : Attribute
        {
            T latest = null;
            foreach (T attribute in attributes)
            {
                latest = torneTec.HostCoreServer.AttributeInfo.GetLatestAttribute<T>(latest, attribute);
            }

            return latest;
        }
    }
}
