using System.Collections;
using torneTec.Common.AssemblyLoader;
using Cmn = torneTec.Common.AssemblyLoader;
using System.Reflection;
using System;
using System.Collections.Generic;
using Diag = System.Diagnostics;

namespace torneTec.HostCoreServer
{
    /// <summary>
    /// Collects all attribute and type infos from assemblies.
    /// </summary>
    public static class AttributeInfo
    {
        private const string AttributeVersion = "AttributeVersion";

        /// <summary>
        /// Gets a collection of all attributes of type T loaded in the program.
        /// </summary>
        /// <typeparam name="T">The type of attribute that is searched for.</typeparam>
        /// <returns>An enumarable collection of the attributes.</returns>
        public static IList<T> GetAttributes<T>()
            where T : Attribute
        {
            return Cmn.AttributeInfo.GetAttributes<T>();
        }

        /// <summary>
        /// Gets the names of the classes that are marked with the given attribute.
        /// </summary>
        /// <param name="attributeName">Name of the attribute Class.</param>
        /// <returns>An enumerable collection of the type information.</returns>
        public static IList<ITypeInfo> GetClassNamesForAttribute(string attributeName)
        {
            return TypeInfo.FromCommonTypeInfos(Cmn.AttributeInfo.GetClassNamesForAttribute(attributeName));
        }

        /// <summary>
        /// Gets the type info of the assembly where the given attribute was defined.
        /// </summary>
        /// <param name="attribute">The attribute to determine type information for.</param>
        /// <returns>The type where the given attribute is installed.</returns>
        public static ITypeInfo GetTypeForAttribute(Attribute attribute)
        {
            return TypeInfo.FromCommonTypeInfo(Cmn.AttributeInfo.GetTypeForAttribute(attribute));
        }

        private static Version GetVersion<T>(T attribute)
        {
            // T must have a readable property named AttributeVersion of type Version. Otherwise
            // this line throws a NullReferenceException or an InvalidCastException.
            Version version = (Version)attribute.GetType().GetProperty(AttributeVersion).GetValue(attribute, null);

            if (version == null)
            {
                // A missing version counts as 0.0, so any attribute with a version beats one
                // without.
                version = new Version();
            }

            return version;
        }

        /// <summary>
        /// Returns the one with the higher AttributeVersion. Example: 1.2 against 1.10 keeps 1.10,
        /// because the parts compare as numbers. Equal versions keep latestAttribute, so the first
        /// one seen wins ties. A null latestAttribute just takes attribute.
        /// </summary>
        internal static T GetLatestAttribute<T>(T latestAttribute, T attribute)
        {
            if (latestAttribute == null)
            {
                latestAttribute = attribute;
            }
            else
            {
                if (GetVersion<T>(latestAttribute) < GetVersion<T>(attribute))
                {
                    latestAttribute = attribute;
                }
            }

            return latestAttribute;
        }
    }
}
