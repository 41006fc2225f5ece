// Stand-in for the NI-488.2 GPIB driver library (NationalInstruments.NI4882), which no package
// registry serves. Only the members the program calls. There is no GPIB board here: each Device
// forwards its writes and reads over TCP to the load stand-in (stubs/LoadStandIn) at the address
// in the environment variable NI4882_STANDIN ("host:port", default "localhost:5025").
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace NationalInstruments.NI4882
{
    public class Device : IDisposable
    {
        #region Fields

        private readonly TcpClient tcpClient;
        private readonly NetworkStream netStream;

        #endregion

        #region Constructor

        /// <summary>
        /// Opens the device at the primary and secondary address on the board. The stand-in
        /// connects to the load stand-in; an unreachable one throws, as a missing board does.
        /// </summary>
        public Device(int boardNumber, byte primaryAddress, byte secondaryAddress)
        {
            string sTarget = Environment.GetEnvironmentVariable("NI4882_STANDIN");
            if (string.IsNullOrEmpty(sTarget))
                sTarget = "localhost:5025";
            string[] sParts = sTarget.Split(':');

            tcpClient = new TcpClient();
            if (!tcpClient.ConnectAsync(sParts[0], int.Parse(sParts[1])).Wait(2000))
                throw new IOException("No GPIB listener at board " + boardNumber + ", address " + primaryAddress);
            tcpClient.ReceiveTimeout = 2000;
            tcpClient.SendTimeout = 2000;
            netStream = tcpClient.GetStream();
        }

        #endregion

        #region Methods

        public void Write(string data)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(data);
            netStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Reads one message up to its line feed, which is kept; throws on timeout.
        /// </summary>
        public string ReadString()
        {
            StringBuilder sbLine = new StringBuilder();
            int iByte;
            do
            {
                iByte = netStream.ReadByte();
                if (iByte < 0)
                    throw new IOException("GPIB device closed");
                sbLine.Append((char)iByte);
            }
            while (iByte != '\n');
            return sbLine.ToString();
        }

        public void Dispose()
        {
            tcpClient.Close();
        }

        #endregion
    }
}
