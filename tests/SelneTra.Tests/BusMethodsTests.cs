using CommClass;
using LoadStandIn;
using SelneTra;
using Xunit;

namespace SelneTra.Tests
{
    /// <summary>
    /// busMethods.SetCurrentState, which the preset dialog and the + and - buttons set values
    /// through: the simulated set values it stores, and the commands that reach a load.
    /// </summary>
    public class BusMethodsTests
    {
        #region Setup

        // The arrays InitializeArrayVar would allocate; module 2 is a 20 A module
        private static BusClass.busMethods SimulatedModules()
        {
            globalVar.iInterfaceBus = 0;
            globalVar.iDeviceComm = 1;
            globalVar.sModelSeries = "3A";
            globalVar.iAseriesCoupledAll = 0;
            globalVar.dCurrMaxLimit = new double[] { 0, 20, 20, 20, 20 };
            globalVar.dCapCurrMaxLimit = 8;
            globalVar.sSimCCSetCurrLr = new string[] { null, "0", "0", "0", "0" };
            globalVar.sSimCCSetCurrHr = new string[] { null, "0", "0", "0", "0" };
            globalVar.sSimCRSetOhmsLr = new string[] { null, "60000", "60000", "60000", "60000" };
            globalVar.sSimCRSetOhmsHr = new string[] { null, "60000", "60000", "60000", "60000" };
            return new BusClass.busMethods();
        }

        #endregion

        #region Simulation

        [Fact]
        public void CurrentIsCappedAtTheModuleLimit()
        {
            BusClass.busMethods bmCmd = SimulatedModules();
            Assert.Equal(0, bmCmd.SetCurrentState("2", "CC", 0, 30f));
            Assert.Equal("20", globalVar.sSimCCSetCurrLr[2]);
            bmCmd.SetCurrentState("2", "LIN", 1, 30f);
            Assert.Equal("20", globalVar.sSimCCSetCurrHr[2]);
            // Each level and mode checks the new value, not the one stored before
            bmCmd.SetCurrentState("3", "CC", 1, 30f);
            bmCmd.SetCurrentState("3", "LIN", 0, 30f);
            Assert.Equal("20", globalVar.sSimCCSetCurrHr[3]);
            Assert.Equal("20", globalVar.sSimCCSetCurrLr[3]);
            // Below the limit the value is stored as given, at the level asked for
            bmCmd.SetCurrentState("2", "CC", 1, 5f);
            Assert.Equal("5", globalVar.sSimCCSetCurrHr[2]);
            Assert.Equal("20", globalVar.sSimCCSetCurrLr[2]);
        }

        [Fact]
        public void CoupledCurrentIsCappedAtTheSharedLimit()
        {
            BusClass.busMethods bmCmd = SimulatedModules();
            globalVar.iAseriesCoupledAll = 1;
            bmCmd.SetCurrentState("1", "CC", 0, 10f);
            bmCmd.SetCurrentState("1", "LIN", 1, 10f);
            Assert.Equal("8", globalVar.sSimCCSetCurrLr[1]);
            Assert.Equal("8", globalVar.sSimCCSetCurrHr[1]);
        }

        [Fact]
        public void ResistanceIsStoredAsGivenAndNegativesAsZero()
        {
            BusClass.busMethods bmCmd = SimulatedModules();
            bmCmd.SetCurrentState("3", "CR", 0, 120000f);
            bmCmd.SetCurrentState("3", "CR", 1, -5f);
            bmCmd.SetCurrentState("3", "CC", 0, -2f);
            Assert.Equal("120000", globalVar.sSimCRSetOhmsLr[3]);
            Assert.Equal("0", globalVar.sSimCRSetOhmsHr[3]);
            Assert.Equal("0", globalVar.sSimCCSetCurrLr[3]);
        }

        #endregion

        #region On a load

        [Fact]
        public void CommandsReachTheLoad()
        {
            BusClass.busMethods bmCmd = SimulatedModules();
            LoadServer loadServer = new LoadServer(new[] { "3A060-20", "3A150-08" });
            int iPort = loadServer.StartTcp(0);
            procCommands wrCommand = new procCommands();
            globalVar.iInterfaceBus = 3;
            try
            {
                wrCommand.OpenConnection(1, "127.0.0.1", iPort, 0);
                Assert.Equal(0, bmCmd.SetCurrentState("2", "CR", 1, 300f));
                Assert.Equal(0, bmCmd.SetCurrentState("2", "CC", 0, 3f));

                // The 3A series selected module 2, which now holds both values
                Assert.Equal("2", wrCommand.QueryData(1, "CHAN?\n"));
                Assert.Equal("0", wrCommand.QueryData(1, "MODE?\n"));
                Assert.Equal("300", wrCommand.QueryData(1, "RES:HIGH?\n"));
                Assert.Equal("3", wrCommand.QueryData(1, "CURR:LOW?\n"));
                // Nothing is stored for simulation on a bus
                Assert.Equal("60000", globalVar.sSimCRSetOhmsHr[2]);
            }
            finally
            {
                wrCommand.CloseConnection(1);
                loadServer.Stop();
            }
        }

        #endregion
    }
}
