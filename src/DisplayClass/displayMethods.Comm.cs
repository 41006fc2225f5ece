/*
 * Sends command strings to the load modules over the bus chosen by globalVar.iInterfaceBus, and
 * derives number formats for the display. GPIBWrite picks the path: bus 2 writes through the
 * NI-488.2 Device array taken from procCommands, and bus 0 goes to the simulated QueryCommand. Any
 * other bus goes through nVISA under a static one-slot semaphore shared by every instance.
 * GPIBWriteMemo makes the same choice but runs the real writes on the main window's dispatcher
 * through WriteGPIBSync. The two QueryNumberFormat overloads turn a range maximum, or a value
 * string, into .NET custom numeric format strings.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using DisplayClass;
using System.Timers;
using NationalInstruments.NI4882;
using SelneTra;

namespace DisplayClass
{
    public partial class displayMethods
    {
        #region Methods: GPIB
        #region Dispatcher and GPIB Memo command delegates

        public delegate void dVoidIntDelegate(int i);
        public delegate void dEmptyDelegate();
        /// <summary>
        /// Matches WriteGPIBSync's (index, command) signature so GPIBWriteMemo can hand it to
        /// Dispatcher.Invoke together with its two arguments.
        /// </summary>
        public delegate void dGPIBWriteDelegate(int i, string s);
        #endregion

        #region Sessions opened by procCommands

        /// <summary>
        /// Set by the field initializer when the object is built, so it holds whatever array
        /// procCommands.device referred to at that moment; it is indexed by the module index given
        /// to GPIBWrite.
        /// </summary>
        private Device[] device = CommClass.procCommands.device;
        /// <summary>
        /// Static with one slot, so at most one VISA write runs at a time across all displayMethods
        /// instances.
        /// </summary>
        private static Semaphore moduleRWSemaphore = new Semaphore(1, 1);

        private SerialPort serialPort
        {
            // Looked up on every access, so it follows the current value of globalVar.iDeviceComm
            // rather than the value at construction.
            get { return CommClass.procCommands.serialPort[globalVar.iDeviceComm]; }
        }

        // Simulated modules are known by their number
        private const int Module1 = 1, Module2 = 2, Module3 = 3, Module4 = 4;

        /// <summary>
        /// Simulation has no instrument: the module's write goes to the simulated bus, which does
        /// no I/O.
        /// </summary>
        private void QueryCommand(int iModule, int indx)
        {
            globalVar.sIoStatus = new CommClass.procCommands().WriteData(iModule, "");
        }

        private void WriteGPIBSync(int indx, string cmdStr)
        {
            // Thin wrapper with the dGPIBWriteDelegate shape, used as the dispatcher target in
            // GPIBWriteMemo.
            GPIBWrite(indx, cmdStr);
        }
        #endregion

		/*-----------------------------------------------------------
		 * Subroutine : GPIBWrite                                   
		 * Description: Send IEEE-488 command or query string to the 
		 *              specifying module by IEEE-488 address.      
		 * arg[0] = Default Global adress                           
		 * arg[1] = String for command string or query string       
		 -------------------------------------------------------------*/
        public void GPIBWrite(int indx, string cmdStr)
        {
            //--- No cmd or query string
            if (cmdStr == null)
            {
                // A null string is dropped without any message; an empty string still goes on to
                // the chosen path.
                return;
            }

            // Bus codes as MainTab labels them: 0 simulation, 1 USB, 2 GPIB, 3 LAN. Bus 2 writes
            // straight to the NI-488.2 device at this index.
            if (globalVar.iInterfaceBus == 2)
            { 
                device[indx].Write(cmdStr);
            }
            else
            {
                if (globalVar.iInterfaceBus == 0)
                {
                    // Indexes 1 to 3 select their own module; every other index, including 0 or
                    // anything above 4, falls through to Module4.
                    if (indx == 1) QueryCommand(Module1, indx);
                    else if (indx == 2) QueryCommand(Module2, indx);
                    else if (indx == 3) QueryCommand(Module3, indx);
                    else QueryCommand(Module4, indx);
                }
                else
                {
                    // RS232 and LAN go through VISA; the shared semaphore is held for the whole
                    // write so it cannot overlap another holder's access, and released when the
                    // write fails too.
                    moduleRWSemaphore.WaitOne();
                    try
                    {
                        // indx selects the session number from globalVar.vhandle, and nVISA passes
                        // that number on to procCommands.WriteData.
                        nVISA visa = new nVISA(globalVar.vhandle[indx]);
                        visa.Write(cmdStr);
                    }
                    finally
                    {
                        moduleRWSemaphore.Release();
                    }
                }
            }
        }

		/*------------------------------------------------------------------
		 * Subroutine : GPIBWriteMemo                                     
		 * Description: Invoke GPIBWrite procedure to remote module for the 
		 *              QueryCommand and AsynQueryCommand control.      
		 *   arg[0] = Default Global adress                           
		 *   arg[1] = String for command string or query string       
		 -------------------------------------------------------------------*/
        public void GPIBWriteMemo(int indx, string cmdStr)
        {
            //--- No cmd or query string
            if (cmdStr == null)
            {
                return;
            }

            // Invoke is synchronous, so the caller blocks until WriteGPIBSync has run on the main
            // window's dispatcher thread.
            Dispatcher disp = Application.Current.MainWindow.Dispatcher;

            // Bus 2 and the VISA buses take the same dispatcher path; only simulation bypasses it.
            if (globalVar.iInterfaceBus == 2)
            {
                disp.Invoke(new dGPIBWriteDelegate(WriteGPIBSync), indx, cmdStr);
            }
            else
            {
                if (globalVar.iInterfaceBus == 0)
                {
                    // Simulation calls QueryCommand directly on the calling thread, without the
                    // dispatcher.
                    if (indx == 1) QueryCommand(Module1, indx);
                    else if (indx == 2) QueryCommand(Module2, indx);
                    else if (indx == 3) QueryCommand(Module3, indx);
                    else QueryCommand(Module4, indx);
                }
                else
                {
                    disp.Invoke(new dGPIBWriteDelegate(WriteGPIBSync), indx, cmdStr);
                }
            }
        }
        #endregion

        #region Methods: Communication

        public void WaitForVISATask()
        {
            // Blocks the calling thread for a fixed 100 ms; if the caller is the UI thread, the
            // window does not respond during that time.
            Thread.Sleep(100);
        }

        public string CreateErrorString(string strCmd, string msg, int indx)
        {
            string fullCmd;

            fullCmd = strCmd + " [CHAN" + (indx).ToString() + "]";
            // Example: strCmd "VOLT 5", msg "Timeout" and indx 2 give "POSSIBLE ERROR - [VOLT 5
            // [CHAN2]]", then a carriage return, then "Timeout".
            return "POSSIBLE ERROR - [" + fullCmd + "]" + "\r" + msg;
        }

        //------------------------------------------------------------------------------
        public void MySerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            serialPort.DataReceived -= MySerialPort_DataReceived;
            serialPort.DataReceived -= MySerialPort_DataReceived;
        }

        #endregion

        #region Methods: Display Operations

        #region ***** Get Number format *****
        /// <summary>
        /// Returns a pair of format strings chosen by max alone, banded from the smallest up. Max
        /// 0.05 gives "0.000" and ".000". Max 5 gives "0.0  " and ".0  ". Max 999 still falls in
        /// the "###  " band. Max 1500 gives "####  " and ".    ".
        /// </summary>
        public void QueryNumberFormat(double max, double min, out string[] arrStr)
        {
            arrStr = new string[2];
            arrStr[0] = "";
            arrStr[1] = ".000";
            if (max <= 999)
            {
                if (max < 0.1)
                {
                    arrStr[0] = "0.000";
                }
                else if (max < 1)
                {
                    arrStr[0] = "0.00 ";
                }
                else if (max < 10)
                {
                    arrStr[0] = "0.0  ";
                    arrStr[1] = ".0  ";
                }
                else if (max < 100)
                {
                    arrStr[0] = "##.0 ";
                    arrStr[1] = ".0  ";
                }
                else
                {
                    arrStr[0] = "###  ";
                    arrStr[1] = ".   ";
                }
            }
            else
            {
                arrStr[0] = "####  ";
                arrStr[1] = ".    ";
            }
        }

        /// <summary>
        /// Derives the format from the decimal places written in strValue. A null input leaves
        /// numStr empty. An unparsable string leaves vValue at 0 and takes the 999-or-less branch.
        /// Examples: "12.5" has one decimal and gives "0.0"; "7" has no point and gives "0.000";
        /// "1200" gives "####"; four or more decimals match no case and leave numStr empty.
        /// </summary>
        public void QueryNumberFormat(string strValue, out string numStr)
        {
            numStr = "";
            if (strValue != null)
            {
                double vValue;
                double.TryParse(strValue, out vValue);
                if (vValue <= 999)
                {
                    if (strValue.IndexOf(".") < 0)
                    {
                        numStr = "0.000";
                    }
                    else
                    {
                        // Only the part after the first point is counted, so "1.2.3" counts "2"
                        // and has one decimal.
                        string[] strings = strValue.Split('.');
                        switch (strings[1].Length)
                        {
                            case 1:
                                numStr = "0.0";
                                break;
                            case 2:
                                numStr = "0.00";
                                break;
                            case 3:
                                numStr = "0.000";
                                break;
                        }
                    }
                }
                else
                {
                    numStr = "####";
                }
            }
        }
        #endregion
        #endregion
    }
    /// <summary>
    /// Wraps the session numbered by a globalVar.vhandle entry (the device index procCommands
    /// opened) and writes through that open connection.
    /// </summary>
    public class nVISA
    {
        private int viSession;

        public nVISA(int session)
        {
            viSession = session;
        }

        public void Write(string cmdStr)
        {
            // A new procCommands is created on each call, and viSession is passed to it as the
            // module number.
            new CommClass.procCommands().WriteData(viSession, cmdStr);
        }
    }

    #region ***** Exception Class *****
    /// <summary>
    /// Carries a message and, optionally, the exception that caused it; it adds no behaviour of its
    /// own.
    /// </summary>
    public class SetCommandException : System.Exception
    {
        public SetCommandException(string str, Exception exp): base(str, exp)
        {
        }

        public SetCommandException(string str): base(str)
        {
        }

    }

    public class QueryCommandException : System.Exception
    {
        public QueryCommandException(string str, Exception exp) : base(str, exp)
        {
        }

        public QueryCommandException(string str) : base(str)
        {
        }

    }
    #endregion
}
