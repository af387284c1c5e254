using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace torneTec.HostCoreServer.AssemblyLoad.Debug
{
    /// <summary>
    /// Defines which object may be wrapped by the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class WrapperAttribute : Attribute
    {
        private readonly Type wrappedType;

        /// <summary>
        /// Gets the type of the class that the marked type can be used to wrap.
        /// </summary>
        /// <value>The type of the class that the marked type can be used to wrap.</value>
        public Type WrappedType
        {
            get { return wrappedType; }
        }

        /// <summary>
        /// Initializes a new instance of the WrapperAttribute class.
        /// </summary>
        /// <param name="wrappedType">The type of the class that the marked type can be used to wrap.</param>
        public WrapperAttribute(Type wrappedType)
        {
            this.wrappedType = wrappedType;
        }
    }

    /// <summary>
    /// Implements a registration service that associates a type with special wrapper definition.
    /// </summary>
    public static class WrapperRegistry
    {
        /// <summary>
        /// Process-wide registry; entries stay until UnRegister is called.
        /// </summary>
        private static Dictionary<Type, Type> wrappers = new Dictionary<Type, Type>();

        /// <summary>
        /// Registers the given wrapper type for the type to wrap.
        /// </summary>
        /// <param name="objectToWrap">The type of the object to wrap.</param>
        /// <param name="wrapper">The wrapper type to register.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Reviewed. Suppression is OK here, because the key is checked in WrapperRegisteredFor.")]
        public static void Register(Type objectToWrap, Type wrapper)
        {
            // One wrapper per type: registering the same type twice throws. A null objectToWrap
            // makes the dictionary throw ArgumentNullException.
            if (wrappers.ContainsKey(objectToWrap))
            {
                throw new InvalidOperationException(String.Format("The type {0} is already registered for wrapping", objectToWrap));
            }
            else
            {
                wrappers.Add(objectToWrap, wrapper);
            }
        }

        /// <summary>
        /// Tests if a wrapper type is registered for the specified type to wrap.
        /// </summary>
        /// <param name="objectToWrap">The type of the object to wrap.</param>
        /// <returns>True if a wrapper is already registered.</returns>
        public static bool WrapperRegisteredFor(Type objectToWrap)
        {
            // Null objectToWrap throws ArgumentNullException from the dictionary.
            return wrappers.ContainsKey(objectToWrap);
        }

        /// <summary>
        /// Removes the registration for the given type.
        /// </summary>
        /// <param name="objectToWrap">The type of the object to wrap.</param>
        public static void UnRegister(Type objectToWrap)
        {
            // Removing a type that is not registered does nothing. Null throws
            // ArgumentNullException.
            wrappers.Remove(objectToWrap);
        }

        private static bool CheckIfConstructorIsCorrect(Type wrapper, Type objectToWrap)         
        {
            return true;
        }
    }
}
