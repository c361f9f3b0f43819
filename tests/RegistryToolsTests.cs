/*
 * Writes a value, reads it back under a name in different letter case, and expects null for a name
 * that was never written.
 */
using Xunit;

namespace ConverterProject.Tests
{
    public class RegistryToolsTests
    {
        [Fact]
        public void ValueNameIgnoresCaseAndAbsentValueIsNull()
        {
            RegistryTools reg = new RegistryTools();
            Assert.True(reg.Write("TestValue", "written"));
            Assert.Equal("written", reg.Read("testVALUE"));
            Assert.Null(reg.Read("NoSuchValue"));
        }
    }
}
