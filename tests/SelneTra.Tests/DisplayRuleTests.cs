using System.Globalization;
using DisplayClass;
using Xunit;

namespace SelneTra.Tests
{
    /// <summary>
    /// The display rules that run without WPF.
    /// </summary>
    public class DisplayRuleTests
    {
        [Theory]
        [InlineData("7", "0.000")]
        [InlineData("12.50", "0.00")]
        [InlineData("1000", "####")]
        [InlineData("1.2345", "")]
        public void FormatCopiesDecimalCount(string sValue, string sExpected)
        {
            // The program parses with the current culture; the load's replies use "."
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string sFormat;
            new displayMethods().QueryNumberFormat(sValue, out sFormat);
            Assert.Equal(sExpected, sFormat);
        }

        [Theory]
        [InlineData("CC", "A")]
        [InlineData("LIN", "A")]
        [InlineData("CR", "Ω")]
        [InlineData("XX", "")]
        public void ModeUnit(string sMode, string sUnit)
        {
            Assert.Equal(sUnit, new displayMethods().GetModeUnit(sMode));
        }
    }
}
