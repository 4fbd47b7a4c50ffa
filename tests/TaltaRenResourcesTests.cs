/*
 * Checks that TaltaRenResources reads its strings from the embedded resource, using the invalid
 * enum value format string.
 */
using Xunit;

namespace TaltaRen.Tests
{
    public class TaltaRenResourcesTests
    {
        [Fact]
        public void TaltaRenResources_ReadsItsStringsFromTheEmbeddedResource()
        {
            Assert.Equal("Invalid Enum String Value: {0}", TaltaRenResources.INVALIDENUMVAL);
        }
    }
}
