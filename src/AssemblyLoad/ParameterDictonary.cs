/*
 * Holds the ParameterAttribute and PropertyInfo pairs found on an object. It answers two
 * questions: which property a name/value pair goes to, and whether a parameter dictionary covers
 * every required name. A pair matches only when both the name and the value's runtime type fit.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.Collections;

namespace torneTec.HostCoreServer.AssemblyLoad
{
    internal class ParameterDictonary
    {
        private List<KeyValuePair<ParameterAttribute, PropertyInfo>> list = new List<KeyValuePair<ParameterAttribute, PropertyInfo>>();

        internal PropertyInfo GetProperty(string name, object o)
        {
            // Returns the first pair whose name matches and whose property type accepts the value.
            // A null value never matches, because IsInstanceOfType(null) is false.
            foreach (KeyValuePair<ParameterAttribute, PropertyInfo> pair in list)
            {
                if (pair.Key.Name == name && pair.Value.PropertyType.IsInstanceOfType(o))
                {
                    return pair.Value;
                }
            }

            return null;
        }

        internal PropertyInfo GetProperty(KeyValuePair<string, object> parameter)
        {
            return GetProperty(parameter.Key, parameter.Value);
        }

        internal void Add(ParameterAttribute attribute, PropertyInfo property)
        {
            list.Add(new KeyValuePair<ParameterAttribute, PropertyInfo>(attribute, property));
        }

        internal bool IsEmpty
        {
            get { return list.Count == 0; }
        }

        internal bool AllRequiredParametersAvailable(IDictionary<string, object> parameters)
        {
            List<string> required = new List<string>();

            // Collects each distinct name once, so two properties that share a name give one
            // entry.
            foreach (KeyValuePair<ParameterAttribute, PropertyInfo> pair in list)
            {
                if (!required.Contains(pair.Key.Name))
                {
                    required.Add(pair.Key.Name);
                }
            }

            // A name is struck off when any of its properties is optional or accepts the supplied
            // non-null value. For example, name "Port" on an int property with the value "80"
            // stays required.
            foreach (KeyValuePair<ParameterAttribute, PropertyInfo> pair in list)
            {
                if (!pair.Key.Required || (parameters.ContainsKey(pair.Key.Name) && parameters[pair.Key.Name] != null && pair.Value.PropertyType.IsInstanceOfType(parameters[pair.Key.Name])))
                {
                    required.Remove(pair.Key.Name);
                }
            }

            WriteDebugParameters(required);

            return required.Count == 0;
        }

        [Conditional("DEBUG")]
        private void WriteDebugParameters(IList<string> required)
        {
            if(required.Count != 0)
            {
                foreach (string str in required)
                {
                    Trace.WriteLine(String.Format("Error missing or invalid constructor parameter: '{0}'", str));
                }
            }
        }
    }
}
