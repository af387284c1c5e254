using System;
using System.Diagnostics.CodeAnalysis;
using torneTec.Common.AssemblyLoader;

namespace torneTec.HostCoreServer
{
    /// <summary>
    /// A class attribute for singleton classes.
    /// Classes marked with this attribute are instantiated using the default constructor public/private/protected.
    /// Single objects are instantiated only once per process even when Singleton.GetObject is called multiple times (other instances can be created by using the new operator).
    /// Another mode of instantiation is to define a static public method or property with the attribute FactoryMethod.
    /// The utility class Singleton and helper class AttributeInfo can be used to query attribute informations.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", MessageId = "name", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface", Justification = "Reviewed. Suppression is OK here.")]
    public class SingletonAttribute : Attribute
    {
        private string name;
        /// <summary>
        /// One field backs both AttributeVersion and the string Version, so setting either changes
        /// the other.
        /// </summary>
        private Version version;
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the version of the attribute object.
        /// </summary>
        /// <value>The version of the attribute object.</value>
        public Version AttributeVersion
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        public string Version
        {
            get { return version == null ? null : version.ToString(); }
            // Null or empty clears the version. Any other text must parse as a Version, or this
            // throws. Example: "1.2" is stored as Version 1.2 and read back as "1.2".
            set { version = String.IsNullOrEmpty(value) ? null : new Version(value); }
        }

        /// <summary>
        /// Is equal the given object?
        /// </summary>
        /// <param name="obj">Given object</param>
        /// <returns>true,if it's equal</returns>
        public override bool Match(Object obj)
        {
            SingletonAttribute singletonAttribute = obj as SingletonAttribute;

            if (singletonAttribute == null)
            {
                return false;
            }
            else
            {
                // Only names are compared, so attributes that differ only in version match, and
                // two unnamed attributes match each other.
                return name == singletonAttribute.name;
            }
        }
    }
}
