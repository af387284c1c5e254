using System;

namespace torneTec.HostCoreServer
{
    /// <summary>
    /// Provides general informations about classes or interfaces.
    /// </summary>
    public interface ITypeInfo
    {
        /// <summary>
        /// Gets the name of the type.
        /// </summary>
        /// <value>The name of the type.</value>
        string TypeName { get; }

        /// <summary>
        /// Gets the name of the assembly where the type with the given index is defined and to be loaded.
        /// </summary>
        /// <value>The name of the assembly where the type with the given index is defined and to be loaded.</value>
        string AssemblyName { get; }

        /// <summary>
        /// Gets the actual system type instance of this type info instance.
        /// </summary>
        /// <value>The system type instance.</value>
        Type Type { get; }
    }
}
