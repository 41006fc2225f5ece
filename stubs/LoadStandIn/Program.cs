// Stand-in for the electronic load (a device): a console program that serves the load's text
// protocol on TCP and optionally serial. Used by the tests and for trying the program without hardware.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace LoadStandIn
{
    public static class Program
    {
        #region Main
        // LoadStandIn [--port N] [--serial PATH] MODEL1 [MODEL2 ...]
        public static int Main(string[] args)
        {
            int iPort = 5025;
            string sSerial = null;
            List<string> listModels = new List<string>();
            for (int iNum = 0; iNum < args.Length; iNum++)
            {
                if (args[iNum] == "--port" && iNum + 1 < args.Length
                    && int.TryParse(args[iNum + 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out iPort))
                {
                    iNum++;
                }
                else if (args[iNum] == "--serial" && iNum + 1 < args.Length)
                {
                    sSerial = args[++iNum];
                }
                else if (args[iNum].StartsWith("--", StringComparison.Ordinal))
                {
                    Console.Error.WriteLine("usage: LoadStandIn [--port N] [--serial PATH] MODEL1 [MODEL2 ...]");
                    return 2;
                }
                else
                {
                    listModels.Add(args[iNum]);
                }
            }
            if (listModels.Count == 0)
            {
                listModels.Add("3A060-20");
            }

            LoadServer loadServer = new LoadServer(listModels.ToArray());
            int iUsed = loadServer.StartTcp(iPort);
            Console.WriteLine("LoadStandIn: models " + string.Join(" ", listModels));
            Console.WriteLine("LoadStandIn: listening on TCP 127.0.0.1:" + iUsed.ToString(CultureInfo.InvariantCulture));
            if (sSerial != null)
            {
                loadServer.StartSerial(sSerial);
                Console.WriteLine("LoadStandIn: listening on serial " + sSerial + " 9600 8-N-1");
            }

            // Run until Ctrl+C, or until an interactive stdin closes; never read a redirected stdin
            ManualResetEvent mreQuit = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                mreQuit.Set();
            };
            if (!Console.IsInputRedirected)
            {
                new Thread(() =>
                {
                    while (Console.ReadLine() != null)
                    {
                    }
                    mreQuit.Set();
                }) { IsBackground = true }.Start();
            }
            mreQuit.WaitOne();
            loadServer.Stop();
            Console.WriteLine("LoadStandIn: stopped");
            return 0;
        }
        #endregion
    }
}
