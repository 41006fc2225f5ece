// Stand-in for the electronic load (a device): answers SelneTra's newline-framed text protocol
// on TCP and serial. Used by the tests and for trying the program without hardware.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace LoadStandIn
{
    public class LoadServer
    {
        #region Constants and Tables
        private const double dSourceVolt = 100.0;   // voltage of the source that feeds the load
        private const int iPassDelay = 200;          // ms between RUN Fn and the unsolicited PASS
        private const int iMaxChannel = 4;
        private const string sErrSyntax = "20";

        // Per-channel values a query reads back, with their defaults
        private static readonly Dictionary<string, string> dictDefaults = new Dictionary<string, string>
        {
            { "MODE", "0" }, { "CURR:A", "0" }, { "CURR:B", "0" }, { "LIN:A", "0" }, { "LIN:B", "0" },
            { "RES:A", "0" }, { "RES:B", "0" }, { "VOLT:A", "0" }, { "VOLT:B", "0" },
            { "LEV", "0" }, { "LOAD", "0" }, { "SENS", "0" }, { "PRES", "0" }, { "SYNC", "0" }, { "NG", "0" },
            { "BANK", "0" }, { "WAVE", "0" }, { "FREQ", "60.0" },
            { "LIM:VOLT:HIGH", "60.0" }, { "LIM:VOLT:LOW", "0.0" }, { "LIM:CURR:HIGH", "4.0" }, { "LIM:CURR:LOW", "0.0" },
            { "LIM:POW:HIGH", "300.0" }, { "LIM:POW:LOW", "0.0" }, { "LIM:VA:HIGH", "300.0" }, { "LIM:VA:LOW", "0.0" },
        };

        // Query heads that read another key (A = LOW, B = HIGH)
        private static readonly Dictionary<string, string> dictAliases = new Dictionary<string, string>
        {
            { "CURR:LOW", "CURR:A" }, { "CURR:HIGH", "CURR:B" }, { "RES:LOW", "RES:A" }, { "RES:HIGH", "RES:B" },
            { "VOLT:LOW", "VOLT:A" }, { "VOLT:HIGH", "VOLT:B" },
        };

        // Keys whose setting is a switch: ON/HIGH → 1, OFF/LOW → 0
        private static readonly HashSet<string> hsSwitches = new HashSet<string> { "LEV", "LOAD", "SENS", "PRES", "SYNC", "NG" };

        // Commands that are only accepted
        private static readonly HashSet<string> hsAccepted = new HashSet<string>
        {
            "REMOTE", "LOCAL", "CLR", "*RST", "*SRE", "SAVE", "FILE", "TOTSTEP", "STEP", "SB", "T1", "T2",
            "REPEAT", "RECALL", "STORE", "RUN",
        };

        // Queries with a fixed answer
        private static readonly Dictionary<string, string> dictFixed = new Dictionary<string, string>
        {
            { "PROT", "0" }, { "*ESE", "0" }, { "*ESR", "0" }, { "*STB", "0" }, { "*SRE", "0" }, { "*OPC", "1" },
        };
        #endregion

        #region Fields
        private readonly object oLock = new object();
        private readonly string[] sModels;
        private readonly Dictionary<string, string>[] dictChannels;
        private int iChannel = 1;
        private string sError = "0";

        private readonly List<TcpClient> listClients = new List<TcpClient>();
        private TcpListener tcpListener;
        private SerialPort serialPort;
        private volatile bool bStopped;
        private int iPassSent;
        #endregion

        #region Class Constructors
        public LoadServer(string[] models)
        {
            sModels = models ?? new string[0];
            dictChannels = new Dictionary<string, string>[iMaxChannel];
            for (int iNum = 0; iNum < iMaxChannel; iNum++)
            {
                dictChannels[iNum] = new Dictionary<string, string>(dictDefaults);
            }
        }
        #endregion

        #region Protocol
        /// <summary>
        /// Processes one received line. Returns the reply without terminator, or null for no reply.
        /// </summary>
        public string Handle(string line)
        {
            string sText = (line ?? "").Trim();
            if (sText.Length == 0)
            {
                return null;
            }
            lock (oLock)
            {
                int iMark = sText.IndexOf('?');
                if (iMark > 0)
                {
                    string sHead = sText.Substring(0, iMark).Replace(" ", "").Replace("\t", "").ToUpperInvariant();
                    return Query(sHead);
                }
                SplitCommand(sText, out string sCmd, out string sArg);
                Command(sCmd, sArg);
                return null;
            }
        }

        private string Query(string sHead)
        {
            Dictionary<string, string> dictChan = dictChannels[iChannel - 1];
            switch (sHead)
            {
                case "*IDN":
                    int iCount = 0;
                    foreach (string sModel in sModels)
                    {
                        if (!string.Equals(sModel, "NONE", StringComparison.OrdinalIgnoreCase))
                        {
                            iCount++;
                        }
                    }
                    string sCode = iCount <= 1 ? "44M01" : (iCount == 2 ? "44M02" : "44M04");
                    return "LOAD STAND-IN," + sCode + ":1.00";
                case "NAME":
                    return iChannel <= sModels.Length ? sModels[iChannel - 1] : "NONE";
                case "CHAN":
                    return iChannel.ToString(CultureInfo.InvariantCulture);
                case "ERR":
                    string sCode2 = sError;
                    sError = "0";
                    return sCode2;
                case "MEAS:VOLT":
                    // Gives the fixed dSourceVolt, formatted as 100.000, whatever the channel
                    // settings are, where a real load reports the voltage it measures at its
                    // input.
                    return Format(dSourceVolt);
                case "MEAS:CURR":
                    return Format(MeasureCurrent(dictChan));
                case "MEAS:POW":
                    return Format(dSourceVolt * MeasureCurrent(dictChan));
            }
            // *ESR? and *STB? answer 0 even after a syntax error has set sError, where an IEEE
            // 488.2 instrument sets the command-error bit of its event status register.
            if (dictFixed.TryGetValue(sHead, out string sFixed))
            {
                return sFixed;
            }
            string sKey = dictAliases.TryGetValue(sHead, out string sAlias) ? sAlias : sHead;
            if (dictChan.TryGetValue(sKey, out string sValue))
            {
                return sValue;
            }
            sError = sErrSyntax;  // unknown query still answers so the client never waits
            return "0";
        }

        private void Command(string sCmd, string sArg)
        {
            Dictionary<string, string> dictChan = dictChannels[iChannel - 1];
            if (sCmd == "CHAN")
            {
                // 1..4, "1A"/"1B" keep the leading digit; empty or bad keeps the channel
                if (sArg.Length > 0 && sArg[0] >= '1' && sArg[0] <= '0' + iMaxChannel)
                {
                    iChannel = sArg[0] - '0';
                }
                return;
            }
            // An accepted command changes no stored value. So *RST here leaves every channel as it
            // was instead of restoring dictDefaults, unlike the reset of an IEEE 488.2 instrument.
            if (hsAccepted.Contains(sCmd))
            {
                return;
            }
            if (!dictChan.ContainsKey(sCmd) || sArg.Length == 0)
            {
                sError = sErrSyntax;
                return;
            }
            string sArgUp = sArg.ToUpperInvariant();
            string sValue = sArg;
            if (sCmd == "MODE")
            {
                sValue = sArgUp == "CC" ? "0" : sArgUp == "CR" ? "1" : sArgUp == "LIN" ? "2" : null;
            }
            else if (hsSwitches.Contains(sCmd))
            {
                sValue = (sArgUp == "ON" || sArgUp == "HIGH" || sArgUp == "1") ? "1"
                    : (sArgUp == "OFF" || sArgUp == "LOW" || sArgUp == "0") ? "0" : null;
            }
            else if (sCmd == "BANK" || sCmd == "WAVE")
            {
                int iMax = sCmd == "BANK" ? 10 : 4;
                bool bOk = int.TryParse(sArg, NumberStyles.Integer, CultureInfo.InvariantCulture, out int iValue);
                sValue = (bOk && iValue >= 0 && iValue <= iMax) ? iValue.ToString(CultureInfo.InvariantCulture) : null;
            }
            if (sValue == null)
            {
                sError = sErrSyntax;
                return;
            }
            dictChan[sCmd] = sValue;
        }

        // Current drawn by the selected channel: LEV high uses B, low uses A
        private static double MeasureCurrent(Dictionary<string, string> dictChan)
        {
            // The current is worked out from the stored settings, not measured. For example, LOAD
            // 1, LEV 1, MODE 1 and RES:B 50 give 100 / 50 = 2.000, where a real load reports the
            // current that actually flows.
            if (dictChan["LOAD"] != "1")
            {
                return 0.0;
            }
            string sSide = dictChan["LEV"] == "1" ? "B" : "A";
            switch (dictChan["MODE"])
            {
                case "1":
                    double dRes = ToDouble(dictChan["RES:" + sSide]);
                    return dRes > 0 ? dSourceVolt / dRes : 0.0;
                case "2":
                    return ToDouble(dictChan["LIN:" + sSide]);
                default:
                    return ToDouble(dictChan["CURR:" + sSide]);
            }
        }

        private static double ToDouble(string sText)
        {
            return double.TryParse(sText, NumberStyles.Float, CultureInfo.InvariantCulture, out double dValue) ? dValue : 0.0;
        }

        private static string Format(double dValue)
        {
            return dValue.ToString("0.000", CultureInfo.InvariantCulture);
        }

        // "SB 3, 2" → "SB" and "3, 2"
        private static void SplitCommand(string sText, out string sCmd, out string sArg)
        {
            int iSpace = sText.IndexOfAny(new[] { ' ', '\t' });
            sCmd = (iSpace < 0 ? sText : sText.Substring(0, iSpace)).ToUpperInvariant();
            sArg = iSpace < 0 ? "" : sText.Substring(iSpace + 1).Trim();
        }
        #endregion

        #region Transports
        /// <summary>
        /// How many unsolicited PASS lines have been written to a transport.
        /// </summary>
        public int PassSent
        {
            get { return Volatile.Read(ref iPassSent); }
        }

        public int StartTcp(int port)
        {
            tcpListener = new TcpListener(IPAddress.Loopback, port);
            tcpListener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "LoadStandIn accept" }.Start();
            return ((IPEndPoint)tcpListener.LocalEndpoint).Port;
        }

        public void StartSerial(string path)
        {
            serialPort = new SerialPort(path, 9600, Parity.None, 8, StopBits.One);
            serialPort.Handshake = Handshake.None;
            serialPort.NewLine = "\n";
            serialPort.Encoding = Encoding.ASCII;
            serialPort.ReadTimeout = 500;
            serialPort.WriteTimeout = 2000;
            serialPort.Open();
            new Thread(SerialLoop) { IsBackground = true, Name = "LoadStandIn serial" }.Start();
        }

        public void Stop()
        {
            bStopped = true;
            try { tcpListener?.Stop(); } catch (SocketException) { }
            lock (listClients)
            {
                foreach (TcpClient tcpClient in listClients)
                {
                    tcpClient.Close();
                }
                listClients.Clear();
            }
            try { serialPort?.Close(); } catch (IOException) { }
        }

        private void AcceptLoop()
        {
            while (!bStopped)
            {
                TcpClient tcpClient;
                try
                {
                    tcpClient = tcpListener.AcceptTcpClient();
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }
                lock (listClients)
                {
                    listClients.Add(tcpClient);
                }
                new Thread(() => ServeClient(tcpClient)) { IsBackground = true, Name = "LoadStandIn client" }.Start();
            }
        }

        private void ServeClient(TcpClient tcpClient)
        {
            object oWriteLock = new object();
            try
            {
                NetworkStream netStream = tcpClient.GetStream();
                Action<string> fnWrite = sReply =>
                {
                    byte[] abData = Encoding.ASCII.GetBytes(sReply + "\r\n");
                    lock (oWriteLock)
                    {
                        netStream.Write(abData, 0, abData.Length);
                    }
                };
                StreamReader reader = new StreamReader(netStream, Encoding.ASCII);
                string sLine;
                while ((sLine = reader.ReadLine()) != null)
                {
                    ServeLine(sLine, fnWrite);
                }
            }
            catch (Exception)
            {
                // client went away or Stop() closed it, possibly before its stream was read
            }
            finally
            {
                lock (listClients)
                {
                    listClients.Remove(tcpClient);
                }
                tcpClient.Close();
            }
        }

        private void SerialLoop()
        {
            object oWriteLock = new object();
            Action<string> fnWrite = sReply =>
            {
                lock (oWriteLock)
                {
                    serialPort.Write(sReply + "\r\n");
                }
            };
            while (!bStopped)
            {
                string sLine;
                try
                {
                    sLine = serialPort.ReadLine();
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception)
                {
                    return;  // port closed
                }
                try
                {
                    ServeLine(sLine, fnWrite);
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        // Replies to one line; after RUN Fn sends the one unsolicited PASS on the same transport
        private void ServeLine(string sLine, Action<string> fnWrite)
        {
            string sReply = Handle(sLine);
            if (sReply != null)
            {
                fnWrite(sReply);
            }
            string sText = sLine.Trim();
            if (sText.IndexOf('?') <= 0)
            {
                SplitCommand(sText, out string sCmd, out string _);
                if (sCmd == "RUN")
                {
                    Task.Delay(iPassDelay).ContinueWith(t =>
                    {
                        try
                        {
                            fnWrite("PASS");
                            Interlocked.Increment(ref iPassSent);
                        }
                        catch (Exception) { }
                    });
                }
            }
        }
        #endregion
    }
}
