/*
 * Marks a property as a named parameter. The name is fixed at construction and Required defaults
 * to true, so a marked property counts as mandatory unless the attribute sets Required = false.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace torneTec.HostCoreServer.AssemblyLoad
{
    [AttributeUsage(AttributeTargets.Property)]
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Reviewed. Suppression is OK here.")]
    public class ParameterAttribute : Attribute
    {
        private readonly string name;
        private bool required = true;

        public ParameterAttribute(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public bool Required
        {
            get { return required; }
            set { required = value; }
        }
    }
}
