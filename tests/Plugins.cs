/*
 * Defines the fixture types that the loader and singleton tests find by reflection, so each type's
 * attributes, constructors and base class decide the expected results. Alpha is the only
 * plugin-attributed type that can be built, since AbstractPlugin is abstract and Failing throws.
 * Twin shares its full name with TwinPlugin.dll's class. The singleton-attributed types cover two
 * versions of one name, a factory member, private constructors and unnamed versions of one
 * interface.
 */
using System;
using torneTec.HostCoreServer.AssemblyLoad;
using Xunit;

// The catalog and TORNETEC_ROOT are process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace torneTec.HostCoreServer.Tests
{
    public interface IPlugin
    {
        string Text { get; }
    }

    public interface ISingle
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PluginAttribute : Attribute
    {
    }

    [Plugin]
    public class Alpha : IPlugin
    {
        public Alpha()
            : this("alpha")
        {
        }

        public Alpha(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }

    [Plugin]
    public abstract class AbstractPlugin : IPlugin
    {
        public string Text
        {
            // Text is the runtime type's name, so a Twin reports "Twin".
            get { return GetType().Name; }
        }
    }

    public class Beta : AbstractPlugin
    {
    }

    [Plugin]
    public class Failing : AbstractPlugin
    {
        public Failing()
        {
            throw new InvalidOperationException("Failing cannot be created");
        }
    }

    [System.ComponentModel.Description("The class of this name in TwinPlugin.dll has no attribute.")]
    public class Twin : AbstractPlugin
    {
    }

    public class Generic<T> : IPlugin
    {
        public string Text
        {
            get { return typeof(T).Name; }
        }
    }

    [Singleton(Name = "Service")]
    public class Service : AbstractPlugin
    {
    }

    [Singleton(Name = "Counter", Version = "1.0")]
    public class OldCounter
    {
        private OldCounter()
        {
        }
    }

    /// <summary>
    /// Lookup by "Counter" returns this class, the 2.0 version, not OldCounter.
    /// </summary>
    [Singleton(Name = "Counter", Version = "2.0")]
    public class Counter
    {
        private Counter()
        {
        }
    }

    [Singleton(Name = "Made")]
    public class Made
    {
        private Made()
        {
        }

        /// <summary>
        /// The factory member supplies the instance because the constructor is private.
        /// </summary>
        [FactoryMethod]
        public static Made Instance
        {
            // A derived object, which is cached under Made all the same.
            get { return new Remade(); }
        }

        private class Remade : Made
        {
        }
    }

    [Singleton(Version = "1.0")]
    public class SingleV1 : ISingle
    {
    }

    /// <summary>
    /// Lookup by ISingle picks this 3.0 version over SingleV1.
    /// </summary>
    [Singleton(Version = "3.0")]
    public class SingleV3 : ISingle
    {
    }

    public class Task
    {
        [Parameter("name")]
        public string Name { get; set; }

        [Parameter("count", Required = false)]
        public int Count { get; set; }
    }
}
