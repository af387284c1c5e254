using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace torneTec.HostCoreServer.AssemblyLoad
{
    /// <summary>
    /// Helper class that sets properties of an instance that are public or private with a ParameterAttribute.
    /// </summary>
    public static class PropertySetter
    {
        /// <summary>
        /// Searches all properties of the given instance for the attribute ParameterAttribute 
        /// and sets values of the parameters collection that are associated with the name in the ParameterAttribute.
        /// </summary>
        /// <param name="init">The object to initialize.</param>
        /// <param name="parameters">The paramter collection for the values to use.</param>
        /// <returns>Returns true, if all required parameters are available, false if not.</returns>
        public static bool Set(object init, IDictionary<string, object> parameters)
        {
            // With no parameters there is nothing to set, but required parameter properties are
            // still missing.
            if (parameters == null || parameters.Count == 0)
            {
                return GetSetters(init).AllRequiredParametersAvailable(new Dictionary<string, object>());
            }

            // init must not be null.
            ParameterDictonary setter = GetSetters(init);
            if (!setter.AllRequiredParametersAvailable(parameters))
            {
                return false;
            }

            if (!setter.IsEmpty)
            {
                SetProperties(init, parameters, setter);
            }

            return true;
        }

        private static void SetProperties(object task, IDictionary<string, object> parameters, ParameterDictonary properties)
        {
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                // The property must match by name and accept the value's runtime type. Null values
                // and values of the wrong type are skipped without error.
                PropertyInfo property = properties.GetProperty(parameter);

                if (property != null)
                {
                    property.SetValue(task, parameter.Value, null);
                }
            }
        }

        private static ParameterDictonary GetSetters(object task)
        {
            ParameterDictonary list = new ParameterDictonary();

            // Non-public properties are included, but private properties declared in base classes
            // are not returned by GetProperties.
            PropertyInfo[] infos = task.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (PropertyInfo info in infos)
            {
                if (info.IsDefined(typeof(ParameterAttribute), true))
                {
                    // Inherited attribute declarations count. Only the first ParameterAttribute
                    // found on a property is used.
                    ParameterAttribute att = (ParameterAttribute)info.GetCustomAttributes(typeof(ParameterAttribute), true)[0];
                    list.Add(att, info);
                }
            }

            return list;
        }
    }
}
