using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Windows;
using NationalInstruments.NI4882;
using SelneTra;

namespace CommClass
{
    /// <summary>
    /// The comm layer. Every caller builds a new procCommands, so the connections are static and
    /// kept by device index (1 is the load; 2 and 3 are the extra 3B GPIB units). Each call branches
    /// on globalVar.iInterfaceBus: 0 simulation, 1 RS232, 2 GPIB, 3 LAN. Nothing throws out to a
    /// caller: WriteData returns "00" on success or a numeric code, QueryData the trimmed reply or "".
    /// </summary>
    public class procCommands
    {
        #region Connections

        public static SerialPort[] serialPort = new SerialPort[5];
        public static Device[] device = new Device[5];
        private static TcpClient[] lanClient = new TcpClient[5];

        private const int IO_TIMEOUT = 2000;
        private const string IO_NOT_OPEN = "01";
        private const string IO_ERROR = "02";

        #endregion

        #region Open and close

        /// <summary>
        /// RS232: addr is the port name, p1 the baud rate. GPIB: addr is the board, p1 the primary
        /// and p2 the secondary address (0 = none). LAN: addr is the IP address, p1 the TCP port.
        /// Sets bPortOpen; a serial port that does not open is told to the user here.
        /// </summary>
        public void OpenConnection(int dev, string addr, int p1, int p2)
        {
            CloseConnection(dev);
            try
            {
                if (globalVar.iInterfaceBus == 1)
                {
                    serialPort[dev] = new SerialPort(addr, p1, Parity.None, 8, StopBits.One);
                    serialPort[dev].ReadTimeout = IO_TIMEOUT;
                    serialPort[dev].WriteTimeout = IO_TIMEOUT;
                    serialPort[dev].NewLine = "\n";
                    serialPort[dev].Open();
                }
                else if (globalVar.iInterfaceBus == 2)
                {
                    device[dev] = new Device(Int32.Parse(addr), (byte)p1, (byte)p2);
                }
                else if (globalVar.iInterfaceBus == 3)
                {
                    lanClient[dev] = new TcpClient();
                    if (!lanClient[dev].ConnectAsync(addr, p1).Wait(IO_TIMEOUT))
                        throw new IOException("No answer from " + addr + ":" + p1.ToString());
                    lanClient[dev].ReceiveTimeout = IO_TIMEOUT;
                    lanClient[dev].SendTimeout = IO_TIMEOUT;
                }
                if (globalVar.vhandle != null)
                    globalVar.vhandle[dev] = dev;
                globalVar.bPortOpen = true;
            }
            catch (Exception ex)
            {
                CloseConnection(dev);
                if (globalVar.iInterfaceBus == 1)
                    ShowOpenError(addr, ex.Message);
            }
        }

        /// <summary>
        /// Safe when nothing is open, and in simulation.
        /// </summary>
        public void CloseConnection(int dev)
        {
            try
            {
                if (serialPort[dev] != null) serialPort[dev].Close();
                if (device[dev] != null) device[dev].Dispose();
                if (lanClient[dev] != null) lanClient[dev].Close();
            }
            catch (Exception)
            {
            }
            serialPort[dev] = null;
            device[dev] = null;
            lanClient[dev] = null;
            globalVar.bPortOpen = false;
        }

        private static void ShowOpenError(string addr, string msg)
        {
            MessageBox.Show("Cannot open " + addr + ": " + msg, "Communication Error", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        #endregion

        #region Write and query

        /// <summary>
        /// Returns "00" when written, "01" when nothing is open on dev, "02" on an I/O error.
        /// Simulation writes nothing and returns "00".
        /// </summary>
        public string WriteData(int dev, string cmd)
        {
            if (globalVar.iInterfaceBus == 0)
                return "00";
            if (!IsOpen(dev))
                return IO_NOT_OPEN;
            try
            {
                Send(dev, cmd.EndsWith("\n") ? cmd : cmd + "\n");
                return "00";
            }
            catch (Exception)
            {
                return IO_ERROR;
            }
        }

        /// <summary>
        /// Sends the query and returns the reply line trimmed; "" in simulation and on failure.
        /// On RS232 and LAN input left from before the query is dropped first.
        /// </summary>
        public string QueryData(int dev, string cmd)
        {
            if (globalVar.iInterfaceBus == 0 || !IsOpen(dev))
                return "";
            try
            {
                if (globalVar.iInterfaceBus != 2)
                    ReadPending(dev);
                Send(dev, cmd.EndsWith("\n") ? cmd : cmd + "\n");
                return ReadLine(dev).Trim();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Returns what the instrument sent unasked (the auto-sequence result line), trimmed.
        /// </summary>
        public string ClearBuffer(int dev)
        {
            if (globalVar.iInterfaceBus == 0 || !IsOpen(dev))
                return "";
            try
            {
                // GPIB keeps the result in the device's output queue until it is read
                if (globalVar.iInterfaceBus == 2)
                    return device[dev].ReadString().Trim();
                return ReadPending(dev).Trim();
            }
            catch (Exception)
            {
                return "";
            }
        }

        private string ReadPending(int dev)
        {
            if (globalVar.iInterfaceBus == 1)
                return serialPort[dev].ReadExisting();
            string sPending = "";
            while (lanClient[dev].Available > 0)
                sPending += (char)lanClient[dev].GetStream().ReadByte();
            return sPending;
        }

        private bool IsOpen(int dev)
        {
            if (dev < 1 || dev >= serialPort.Length)
                return false;
            if (globalVar.iInterfaceBus == 1)
                return serialPort[dev] != null && serialPort[dev].IsOpen;
            if (globalVar.iInterfaceBus == 2)
                return device[dev] != null;
            return lanClient[dev] != null && lanClient[dev].Connected;
        }

        private void Send(int dev, string cmd)
        {
            if (globalVar.iInterfaceBus == 1)
            {
                serialPort[dev].Write(cmd);
            }
            else if (globalVar.iInterfaceBus == 2)
            {
                device[dev].Write(cmd);
            }
            else
            {
                byte[] data = System.Text.Encoding.ASCII.GetBytes(cmd);
                lanClient[dev].GetStream().Write(data, 0, data.Length);
            }
        }

        private string ReadLine(int dev)
        {
            if (globalVar.iInterfaceBus == 1)
                return serialPort[dev].ReadLine();
            if (globalVar.iInterfaceBus == 2)
                return device[dev].ReadString();
            // Byte by byte, so nothing after the line is held back from ClearBuffer
            string sLine = "";
            int iByte;
            while ((iByte = lanClient[dev].GetStream().ReadByte()) != '\n')
            {
                if (iByte < 0)
                    throw new IOException("Connection closed");
                sLine += (char)iByte;
            }
            return sLine;
        }

        #endregion
    }
}
