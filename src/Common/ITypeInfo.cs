using System;
using System.Collections.Generic;

namespace torneTec.Common.AssemblyLoader
{
    /// <summary>
    /// Provides the catalog informations about a class or interface of a plug-in assembly.
    /// </summary>
    public interface ITypeInfo
    {
        /// <summary>
        /// Gets the full name of the type.
        /// </summary>
        /// <value>The full name of the type.</value>
        string TypeName { get; }

        /// <summary>
        /// Gets the file name of the assembly where the type is defined.
        /// </summary>
        /// <value>The file name of the assembly.</value>
        string AssemblyName { get; }

        /// <summary>
        /// Gets the system type instance of this type info instance.
        /// </summary>
        /// <value>The system type instance.</value>
        Type Type { get; }

        /// <summary>
        /// Gets a value indicating whether an instance of this type can be created.
        /// </summary>
        /// <value><c>true</c> if this type is creatable; otherwise, <c>false</c>.</value>
        bool IsCreatable { get; }

        /// <summary>
        /// Gets a value indicating whether another catalog assembly defines a type of the same name.
        /// </summary>
        /// <value><c>true</c> if this type is defined in multiple assemblies; otherwise, <c>false</c>.</value>
        bool DefinedInMultipleAssemblies { get; }

        /// <summary>
        /// Gets the full names of the attributes declared on this type.
        /// </summary>
        /// <value>The attribute names.</value>
        string[] Attributes { get; }

        /// <summary>
        /// Gets the catalog indexes of the classes that derive from or implement this type.
        /// </summary>
        /// <value>The catalog indexes of the derived types.</value>
        IList<int> ChildTypes { get; }
    }
}
