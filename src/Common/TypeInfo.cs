using System;
using System.Collections.Generic;

namespace torneTec.Common.AssemblyLoader
{
    /// <summary>
    /// A class or interface of the catalog, with the attribute objects read once from it.
    /// </summary>
    internal class TypeInfo : ITypeInfo
    {
        private readonly Type type;
        private readonly string assemblyName;
        private readonly Attribute[] attributeObjects;
        private readonly List<int> childTypes = new List<int>();

        internal TypeInfo(Type type, string assemblyName, Attribute[] attributeObjects)
        {
            this.type = type;
            this.assemblyName = assemblyName;
            this.attributeObjects = attributeObjects;
        }

        public string TypeName
        {
            get { return type.FullName; }
        }

        public string AssemblyName
        {
            get { return assemblyName; }
        }

        public Type Type
        {
            get { return type; }
        }

        public bool IsCreatable
        {
            get { return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type.GetConstructors().Length != 0; }
        }

        public bool DefinedInMultipleAssemblies { get; internal set; }

        public string[] Attributes
        {
            get { return Array.ConvertAll(attributeObjects, attribute => attribute.GetType().FullName); }
        }

        public IList<int> ChildTypes
        {
            get { return childTypes; }
        }

        /// <summary>
        /// The attribute objects declared on the type, kept so that they can be traced back to it.
        /// </summary>
        internal Attribute[] AttributeObjects
        {
            get { return attributeObjects; }
        }
    }
}
