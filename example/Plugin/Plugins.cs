using System;
using torneTec.HostCoreServer;

namespace ExamplePlugin
{
    /// <summary>
    /// Marks the tools that the host creates.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ToolAttribute : Attribute
    {
    }

    /// <summary>
    /// A class that the host creates by name.
    /// </summary>
    public class Greeter
    {
        private readonly string name;

        /// <summary>
        /// Initializes a new instance of the Greeter class.
        /// </summary>
        /// <param name="name">The name to greet.</param>
        public Greeter(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Gets the greeting.
        /// </summary>
        /// <returns>The greeting.</returns>
        public override string ToString()
        {
            return String.Format("Hello, {0}!", name);
        }
    }

    /// <summary>
    /// A tool.
    /// </summary>
    [Tool]
    public class Hammer
    {
    }

    /// <summary>
    /// Another tool.
    /// </summary>
    [Tool]
    public class Saw
    {
    }

    /// <summary>
    /// A singleton that only Singleton.GetObject creates.
    /// </summary>
    [Singleton(Name = "Clock")]
    public class Clock
    {
        private Clock()
        {
        }
    }
}
