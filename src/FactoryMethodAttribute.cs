namespace torneTec.HostCoreServer
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Class to mark static factory mathod or static property
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", MessageId = "name", Justification = "Reviewed. Suppression is OK here.")]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class FactoryMethodAttribute : Attribute
    {
        /// <summary>
        /// Constructor for FactoryMethodAttribute. 
        /// </summary>
        public FactoryMethodAttribute()
            : base()
        {
        }
    }
}
