using System;
using System.IO;
using torneTec.HostCoreServer;

namespace ExampleHost
{
    /// <summary>
    /// Finds and creates the classes of the example plug-in in the Plugins folder beside this program's folder.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Prints what the loader found and created.
        /// </summary>
        public static void Main()
        {
            Console.WriteLine("Plug-in files: {0}", String.Join(", ", Array.ConvertAll(AssemblyLoader.GetFiles(AssemblyLoader.DefaultFilter), Path.GetFileName)));
            Console.WriteLine(AssemblyLoader.CreateObjectNonGeneric("ExamplePlugin.Greeter", "ExamplePlugin.dll", "world"));
            foreach (object tool in AssemblyLoader.CreateObjectsHavingAttribute<object>("ExamplePlugin.ToolAttribute"))
            {
                Console.WriteLine("Tool: {0}", tool.GetType().Name);
            }

            foreach (SingletonAttribute singleton in AssemblyLoader.ShowAllInstalledAttributes<SingletonAttribute>())
            {
                Console.WriteLine("Singleton: {0}, version {1}", singleton.Name, singleton.Version);
            }

            object clock = Singleton.GetObject<object>("Clock");
            Console.WriteLine("Singleton.GetObject(\"Clock\") gives {0}, the same one twice: {1}", clock.GetType().Name, Object.ReferenceEquals(clock, Singleton.GetObject<object>("Clock")));
        }
    }
}
