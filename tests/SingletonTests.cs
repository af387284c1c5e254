/*
 * Checks that name lookup picks Counter's newer version and builds types with private constructors
 * or a factory member, that interface lookup picks SingleV3, and that repeated calls return one
 * cached object.
 */
using Xunit;

namespace torneTec.HostCoreServer.Tests
{
    public class SingletonTests
    {
        [Fact]
        public void GetsOneInstanceByNameAndByType()
        {
            object counter = Singleton.GetObject<object>("Counter");
            Assert.IsType<Counter>(counter);
            Assert.Same(counter, Singleton.GetObject<object>("Counter"));

            Made made = Singleton.GetObject<Made>("Made");
            Assert.NotNull(made);
            Assert.Same(made, Singleton.GetObject<Made>("Made"));

            Assert.IsType<SingleV3>(Singleton.GetObject<ISingle>());
            Assert.Same(Singleton.GetObject<ISingle>(), Singleton.GetObject<ISingle>());
        }

        [Fact]
        public void UnknownOrEmptyNameGivesNull()
        {
            Assert.Null(Singleton.GetObject<object>("Unknown"));
            Assert.Null(Singleton.GetObject<object>(null));
            // Alpha carries no singleton attribute, so null.
            Assert.Null(Singleton.GetObject<Alpha>());
        }
    }
}
