using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using CommClass;
using LoadStandIn;
using SelneTra;
using Xunit;

// globalVar and the connections in procCommands are static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelneTra.Tests
{
    /// <summary>
    /// The comm layer on each bus against the load stand-in, used as the connection window uses it.
    /// </summary>
    public class CommTests
    {
        #region Constants
        /// <summary>
        /// Device number passed to every open, write, query and close in these tests.
        /// </summary>
        private const int DEV = 1;
        /// <summary>
        /// AssertConnectSequence walks CHAN 1 to 4 and expects Name? to return these in order, so
        /// the array's length sets how many channels are checked.
        /// </summary>
        private static readonly string[] sModels = { "3A060-20", "3A150-08", "NONE", "NONE" };
        #endregion

        #region Jobs

        [Fact]
        public void SimulationDoesNoIo()
        {
            // With bus 0, WriteData reports "00" and QueryData returns "" even though no
            // connection was opened.
            globalVar.iInterfaceBus = 0;
            procCommands wrCommand = new procCommands();
            // Nothing is open, so any attempt at I/O would answer "01"
            Assert.Equal("00", wrCommand.WriteData(DEV, "REMOTE\n"));
            Assert.Equal("", wrCommand.QueryData(DEV, "*IDN?\n"));
            wrCommand.CloseConnection(DEV);
        }

        [Fact]
        public void LanConnectsAndTalks()
        {
            LoadServer loadServer = new LoadServer(sModels);
            // Port 0 lets the system pick a free port; StartTcp returns the one bound, which
            // OpenConnection then uses.
            int iPort = loadServer.StartTcp(0);
            procCommands wrCommand = new procCommands();
            globalVar.iInterfaceBus = 3;
            try
            {
                wrCommand.OpenConnection(DEV, "127.0.0.1", iPort, 0);
                AssertConnectSequence(wrCommand);

                // A set value reads back, also by a macro line, which has no line feed
                Assert.Equal("00", wrCommand.WriteData(DEV, "CURR:A 2.5\n"));
                // The expected reply has no line end, so the comm layer hands back the reply
                // without its terminator.
                Assert.Equal("2.5", wrCommand.QueryData(DEV, "CURR:LOW?"));
                AssertSequenceResult(wrCommand);

                // Once closed the device takes nothing
                wrCommand.CloseConnection(DEV);
                Assert.False(globalVar.bPortOpen);
                Assert.NotEqual("00", wrCommand.WriteData(DEV, "LOCAL\n"));
            }
            finally
            {
                // This second close runs after the one above; closing a device that is already
                // closed must not throw.
                wrCommand.CloseConnection(DEV);
                loadServer.Stop();
            }
        }

        [Fact]
        public void Rs232ConnectsAndTalks()
        {
            // A fresh temporary folder holds the two pty links and is deleted with its contents in
            // finally.
            string sDir = Directory.CreateTempSubdirectory("selnetra").FullName;
            string sProg = Path.Combine(sDir, "ttyProg");
            string sLoad = Path.Combine(sDir, "ttyLoad");
            Process socat = Process.Start(new ProcessStartInfo("socat",
                "-d -d pty,raw,echo=0,link=" + sProg + " pty,raw,echo=0,link=" + sLoad)
            {
                RedirectStandardError = true,
                UseShellExecute = false,
            });
            LoadServer loadServer = new LoadServer(sModels);
            procCommands wrCommand = new procCommands();
            globalVar.iInterfaceBus = 1;
            try
            {
                // socat makes the links once both ptys exist
                for (int iWait = 0; iWait < 50 && !(File.Exists(sProg) && File.Exists(sLoad)); iWait++)
                    Thread.Sleep(100);
                // The loop above gives up after 50 waits of 100 ms, about 5 s; if the links never
                // appeared, this or the open below fails.
                loadServer.StartSerial(sLoad);

                wrCommand.OpenConnection(DEV, sProg, 9600, 0);
                AssertConnectSequence(wrCommand);
                AssertSequenceResult(wrCommand);
            }
            finally
            {
                wrCommand.CloseConnection(DEV);
                loadServer.Stop();
                // Waiting for socat to exit before the folder that holds its links is deleted.
                socat.Kill();
                socat.WaitForExit();
                Directory.Delete(sDir, true);
            }
        }

        [Fact]
        public void GpibConnectsAndTalks()
        {
            LoadServer loadServer = new LoadServer(sModels);
            int iPort = loadServer.StartTcp(0);
            procCommands wrCommand = new procCommands();
            globalVar.iInterfaceBus = 2;
            try
            {
                // The NI4882 stand-in forwards the board to the load stand-in
                Environment.SetEnvironmentVariable("NI4882_STANDIN", "127.0.0.1:" + iPort);
                wrCommand.OpenConnection(DEV, "0", 5, 0);
                AssertConnectSequence(wrCommand);
                AssertSequenceResult(wrCommand);
            }
            finally
            {
                wrCommand.CloseConnection(DEV);
                loadServer.Stop();
                // Clearing it puts later Device connections back on the localhost:5025 default.
                Environment.SetEnvironmentVariable("NI4882_STANDIN", null);
            }
        }

        #endregion

        #region Rules and error paths

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void NothingOpenFailsQuietly(int iBus)
        {
            // Runs once each for RS232, GPIB and LAN: a close, write, query and buffer clear on a
            // device never opened must neither throw nor report success.
            globalVar.iInterfaceBus = iBus;
            procCommands wrCommand = new procCommands();
            // Device 3 is never opened here
            wrCommand.CloseConnection(3);
            Assert.NotEqual("00", wrCommand.WriteData(3, "REMOTE\n"));
            Assert.Equal("", wrCommand.QueryData(3, "*IDN?\n"));
            Assert.Equal("", wrCommand.ClearBuffer(3));
        }

        // GPIB and LAN connects never look at bPortOpen: a failed open must fail the REMOTE write
        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public void OpenWithNoListenerFails(int iBus)
        {
            // The port is bound and released at once, so nothing should be listening on it; both
            // the GPIB variable and the LAN address point there.
            int iPort = FreePort();
            Environment.SetEnvironmentVariable("NI4882_STANDIN", "127.0.0.1:" + iPort);
            globalVar.iInterfaceBus = iBus;
            // Set true first, so the assertion below shows that a failed open clears it.
            globalVar.bPortOpen = true;
            procCommands wrCommand = new procCommands();
            try
            {
                // GPIB passes board "0" and address 5 and reaches the port through the variable;
                // LAN passes host and port directly.
                wrCommand.OpenConnection(DEV, iBus == 2 ? "0" : "127.0.0.1", iBus == 2 ? 5 : iPort, 0);
                Assert.False(globalVar.bPortOpen);
                Assert.NotEqual("00", wrCommand.WriteData(DEV, "REMOTE\n"));
            }
            finally
            {
                wrCommand.CloseConnection(DEV);
                Environment.SetEnvironmentVariable("NI4882_STANDIN", null);
            }
        }

        [Fact]
        public void QueryDropsInputLeftFromBefore()
        {
            LoadServer loadServer = new LoadServer(sModels);
            int iPort = loadServer.StartTcp(0);
            procCommands wrCommand = new procCommands();
            globalVar.iInterfaceBus = 3;
            try
            {
                wrCommand.OpenConnection(DEV, "127.0.0.1", iPort, 0);
                // The PASS of the run is waiting unread when the query goes out
                wrCommand.WriteData(DEV, "RUN F1\n");
                // PassSent counts PASS replies sent; waiting up to 10 s guarantees the stale PASS
                // is already queued before the query is written.
                Assert.True(SpinWait.SpinUntil(() => loadServer.PassSent > 0, 10000));
                // The query must skip the queued PASS and return the *IDN? line.
                Assert.Equal("LOAD STAND-IN,44M02:1.00", wrCommand.QueryData(DEV, "*IDN?\n"));
            }
            finally
            {
                wrCommand.CloseConnection(DEV);
                loadServer.Stop();
            }
        }

        [Fact]
        public void LoadGoneFailsQuietly()
        {
            LoadServer loadServer = new LoadServer(sModels);
            int iPort = loadServer.StartTcp(0);
            procCommands wrCommand = new procCommands();
            globalVar.iInterfaceBus = 3;
            try
            {
                wrCommand.OpenConnection(DEV, "127.0.0.1", iPort, 0);
                // Talk first, so the stand-in is serving this client when it stops
                Assert.NotEqual("", wrCommand.QueryData(DEV, "*IDN?\n"));
                loadServer.Stop();
                Assert.Equal("", wrCommand.QueryData(DEV, "*IDN?\n"));
                // The peer's reset may take one more write to be seen
                string sStatus = wrCommand.WriteData(DEV, "REMOTE\n");
                if (sStatus == "00")
                {
                    // One retry after 100 ms gives the reset time to arrive; a second "00" then
                    // fails the test.
                    Thread.Sleep(100);
                    sStatus = wrCommand.WriteData(DEV, "REMOTE\n");
                }
                Assert.NotEqual("00", sStatus);
            }
            finally
            {
                wrCommand.CloseConnection(DEV);
                loadServer.Stop();
            }
        }

        // displayMethods.GPIBWrite holds one semaphore over every LAN and RS232 write: a write
        // that fails must free it for the next
        [Fact]
        public void FailedWriteFreesTheNext()
        {
            LoadServer loadServer = new LoadServer(sModels);
            int iPort = loadServer.StartTcp(0);
            procCommands wrCommand = new procCommands();
            globalVar.iInterfaceBus = 3;
            // Five handle slots cover indexes 0 to 4.
            globalVar.vhandle = new int[5];
            try
            {
                wrCommand.OpenConnection(DEV, "127.0.0.1", iPort, 0);
                DisplayClass.displayMethods dmCmd = new DisplayClass.displayMethods();
                // Modules end at 4, so 5 has no handle
                Assert.Throws<IndexOutOfRangeException>(() => dmCmd.GPIBWrite(5, "CURR:A 1\n"));
                // The second write runs on a pool thread with a 5 s limit: if the throwing write
                // had kept the semaphore, Wait returns false and the test fails instead of
                // hanging.
                Assert.True(Task.Run(() => dmCmd.GPIBWrite(DEV, "CURR:A 2.5\n")).Wait(5000));
                // The readback shows the freed write really reached the load.
                Assert.Equal("2.5", wrCommand.QueryData(DEV, "CURR:LOW?\n"));
            }
            finally
            {
                wrCommand.CloseConnection(DEV);
                loadServer.Stop();
            }
        }

        #endregion

        #region Steps shared by the buses

        // What ConnectInterface_Click does once the bus is open
        private static void AssertConnectSequence(procCommands wrCommand)
        {
            Assert.True(globalVar.bPortOpen);
            Assert.Equal("00", wrCommand.WriteData(DEV, "REMOTE\n"));
            string sReply = wrCommand.QueryData(DEV, "*IDN?\n");
            Assert.Equal("44M02", sReply.Split(',')[1].Split(':')[0]);
            for (int iCHN = 1; iCHN <= sModels.Length; iCHN++)
            {
                // Each channel is selected and then asked its name, compared with sModels at index
                // n minus 1.
                Assert.Equal("00", wrCommand.WriteData(DEV, "CHAN " + iCHN + "\n"));
                Assert.Equal(sModels[iCHN - 1], wrCommand.QueryData(DEV, "Name?\n"));
            }
        }

        // The auto-sequence result the progress window reads
        private static void AssertSequenceResult(procCommands wrCommand)
        {
            Assert.Equal("00", wrCommand.WriteData(DEV, "RUN F1\n"));
            // The result comes when the load has run, and may arrive in pieces
            string sResult = "";
            Stopwatch swWait = Stopwatch.StartNew();
            // ClearBuffer returns whatever has arrived, so pieces such as "PA" then "SS" are
            // joined every 20 ms until four characters are in or 10 s have passed.
            while (sResult.Length < 4 && swWait.ElapsedMilliseconds < 10000)
            {
                sResult += wrCommand.ClearBuffer(DEV);
                Thread.Sleep(20);
            }
            // Any extra text after PASS also fails this equality.
            Assert.Equal("PASS", sResult);
        }

        /// <summary>
        /// Gives a loopback port that was free a moment ago; once stopped, the listener leaves
        /// nothing bound there.
        /// </summary>
        private static int FreePort()
        {
            TcpListener tcpListener = new TcpListener(IPAddress.Loopback, 0);
            tcpListener.Start();
            int iPort = ((IPEndPoint)tcpListener.LocalEndpoint).Port;
            tcpListener.Stop();
            return iPort;
        }

        #endregion
    }
}
