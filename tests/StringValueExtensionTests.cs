/*
 * Checks how enum members map to text and back through ToStringValue and ToEnum, using a private
 * enum with and without StringValue attributes.
 */
using System;
using Xunit;

namespace TaltaRen.Tests
{
    public class StringValueExtensionTests
    {
        /// <summary>
        /// First has attribute text, Plain has none, and Sixteen's value 16 is what "0x10" reads
        /// as.
        /// </summary>
        private enum Sample
        {
            [StringValue("first one")]
            First = 1,
            Plain = 2,
            Sixteen = 16
        }

        [Fact]
        public void ToStringValue_GivesTheAttributeTextElseTheName()
        {
            Assert.Equal("first one", Sample.First.ToStringValue());
            Assert.Equal("Plain", Sample.Plain.ToStringValue());
        }

        [Fact]
        public void ToEnum_ReadsTwoHexDigitsThenTheAttributeTextThenTheNameIgnoringCase()
        {
            Assert.Equal(Sample.Sixteen, "0x10".ToEnum<Sample>());
            Assert.Equal(Sample.First, "first one".ToEnum<Sample>());
            Assert.Equal(Sample.Plain, "pLAIN".ToEnum<Sample>());
        }

        [Fact]
        public void ToEnum_ThrowsForAnUnknownString()
        {
            // The example program catches this same ArgumentException and prints its message.
            Assert.Throws<ArgumentException>(() => "nothing".ToEnum<Sample>());
        }
    }
}
