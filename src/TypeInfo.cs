using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace torneTec.HostCoreServer
{
    using torneTec.Common.AssemblyLoader;

    /// <summary>
    /// Contains information about types loaded from assemblies.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "Reviewed. Suppression is OK here.")]
    [DebuggerDisplay("{typeName}")]
    internal class TypeInfo : IComparable<TypeInfo>, ITypeInfo
    {
        private torneTec.Common.AssemblyLoader.ITypeInfo cmnTypeInfo;

        /// <summary>
        /// Instances come only from FromCommonTypeInfo and FromCommonTypeInfos; every property
        /// reads through to the wrapped info.
        /// </summary>
        private TypeInfo(torneTec.Common.AssemblyLoader.ITypeInfo cmnTypeInfo)
        {
            this.cmnTypeInfo = cmnTypeInfo;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is creatable.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is creatable; otherwise, <c>false</c>.
        /// </value>
        public bool IsCreatable
        {
            get
            {
                return cmnTypeInfo.IsCreatable;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this type is contained in multiple assemblies.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this type is contained in multiple assemblies; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly", Justification = "Reviewed. Suppression is OK here.")]
        public bool DefinedInMultipleAssemblies
        {
            get
            {
                return cmnTypeInfo.DefinedInMultipleAssemblies;
            }

            // Assignments are ignored, so the value always comes from the wrapped info.
            set
            {
            }
        }

        /// <summary>
        /// Gets the attributes of this type.
        /// </summary>
        /// <value>An array of attributes that this type uses.</value>
        public string[] Attributes
        {
            get
            {
                return cmnTypeInfo.Attributes;
            }
        }

        /// <summary>
        /// Gets the actual system type instance of this type info instance.
        /// </summary>
        /// <value>The system type instance.</value>
        public Type Type
        {
            get
            {
                return cmnTypeInfo.Type;
            }
        }

        /// <summary>
        /// Gets the type name.
        /// </summary>
        /// <returns>The name of the type.</returns>
        public string TypeName
        {
            get
            {
                return cmnTypeInfo.TypeName;
            }
        }

        /// <summary>
        /// Gets list of types the type must implement.
        /// </summary>
        /// <value>A list of type name indexes an derived types.</value>
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly", Justification = "Reviewed. Suppression is OK here.")]
        public IList<int> ChildTypes
        {
            get
            {
                return cmnTypeInfo.ChildTypes;
            }

            // Assignments are ignored, so the value always comes from the wrapped info.
            set
            {
            }
        }

        public string AssemblyName
        {
            get
            {
                return cmnTypeInfo.AssemblyName;
            }
        }

        /// <summary>
        /// Provides a comparison method.
        /// </summary>
        /// <param name="other">The other instance to compare.</param>
        /// <returns>An integer value indicating whether this instance is to appended or prepended.</returns>
        public int CompareTo(TypeInfo other)
        {
            // other must not be null. String.Compare here is culture-sensitive, not ordinal.
            return System.String.Compare(TypeName, other.TypeName);
        }

        internal static ITypeInfo FromCommonTypeInfo(torneTec.Common.AssemblyLoader.ITypeInfo cmnTypeInfo)
        {
            // Null in gives null out, so callers such as Singleton must check for null before use.
            if (cmnTypeInfo != null)
            {
                return new TypeInfo(cmnTypeInfo);
            }

            return null;
        }

        /// <summary>
        /// Never returns null; a null list gives an empty one. Null entries are not filtered,
        /// unlike FromCommonTypeInfo, and become wrappers whose properties throw.
        /// </summary>
        internal static IList<ITypeInfo> FromCommonTypeInfos(IList<torneTec.Common.AssemblyLoader.ITypeInfo> cmnTypeInfos)
        {
            List<ITypeInfo> typeInfos = new List<ITypeInfo>();
            if (cmnTypeInfos != null)
            {
                foreach (torneTec.Common.AssemblyLoader.ITypeInfo cmnTypeInfo in cmnTypeInfos)
                {
                    typeInfos.Add(new TypeInfo(cmnTypeInfo));
                }
            }

            return typeInfos;
        }
    }
}
