using CommClass;
using SelneTra;
using Xunit;

namespace SelneTra.Tests
{
    public class SimulationTests
    {
        [Fact]
        public void SimulationWriteAnswers00WithNoIo()
        {
            globalVar.iInterfaceBus = 0;
            var cmd = new procCommands();
            Assert.Equal("00", cmd.WriteData(1, "REMOTE\n"));
            Assert.Equal("", cmd.QueryData(1, "*IDN?\n"));
        }

        [Fact]
        public void DecimalRule()
        {
            string s;
            new DisplayClass.displayMethods().QueryNumberFormat("12.50", out s);
            Assert.Equal("0.00", s);
            new DisplayClass.displayMethods().QueryNumberWidthFormat("3.5", out s);
            Assert.Equal("0.000", s);
        }
    }
}
