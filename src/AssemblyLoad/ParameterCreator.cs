using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace torneTec.HostCoreServer.AssemblyLoad
{
    /// <summary>
    /// Implements a fluent API to create a parameter dictionary.
    /// </summary>
    public static class ParameterCreator
    {
        /// <summary>
        /// Gets a new instance of the fluent API type.
        /// </summary>
        public static Parameters Create
        {
            [DebuggerStepThrough]
            get
            {
                // Each read returns a new builder. Example: ParameterCreator.Create.Add("a",
                // 1).Add("b", "x").Finish gives a dictionary with two entries.
                return new Parameters();
            }
        }

        /// <summary>
        /// The type that implements the fluent API with a dictionary.
        /// </summary>
        public class Parameters
        {
            private Dictionary<string, object> parameters = new Dictionary<string, object>();

            /// <summary>
            /// Internal, so code outside this assembly can only start a builder through
            /// ParameterCreator.Create.
            /// </summary>
            [DebuggerStepThrough]
            internal Parameters()
            {
            }

            /// <summary>
            /// Adds the given value with a specified key to the dictionary.
            /// </summary>
            /// <param name="name">The key.</param>
            /// <param name="value">The value.</param>
            /// <returns>An instance of the same type with an extended dictionary.</returns>
            [SuppressMessage("Microsoft.Design", "CA1023:IndexerMethodsShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
            [DebuggerStepThrough]
            [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Microsoft.Usage/CA1806:DoNotIgnoreMethodResults", Justification = "Reviewed. Suppression is OK here.")]
            public Parameters Add(string name, object value)
            {
                // Dictionary.Add throws ArgumentException on a duplicate name and
                // ArgumentNullException on a null name.
                parameters.Add(name, value);
                return this;
            }

            /// <summary>
            /// The created instance of System.Collections.IDictionary
            /// </summary>
            public IDictionary<string, object> Finish
            {
                [DebuggerStepThrough]
                get
                {
                    // Returns the live dictionary, not a copy, so later Add calls on the same
                    // builder show up in it.
                    return parameters;
                }
            }
        }
    }
}
