/*
 * Sends instrument commands over the communication layer and keeps the shared SelneTra.globalVar
 * state in step with them. SelneTra.globalVar.iInterfaceBus selects the path: when it is above
 * zero, readings and levels come back from the device; when it is 0, the level settings are stored
 * in and read from the sSim arrays. When sModelSeries is "3A", each per-module call first writes
 * "CHAN <module>" so the following commands act on that module. SetCurrentState and
 * GetCurrentState form a pair: the first writes a level and records it, the second reads it back
 * and formats it with displayMethods.QueryNumberWidthFormat.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace BusClass
{
    public class busMethods
    {
        /// <summary>
        /// Every method assigns fresh instances to these properties before use, so they carry
        /// nothing from one call to the next.
        /// </summary>
        private CommClass.procCommands ioCmd { get; set; }
        private SelneTra.MainTab mtWin { get; set; }
        private DisplayClass.displayMethods dmCmd { get; set; }


        /// <summary>
        /// Only has an effect when iInterfaceBus is exactly 1. It sends "REMOTE", sets bRemoteState
        /// and then updates the remote display.
        /// </summary>
        public void SetRemote()
        {
            ioCmd = new CommClass.procCommands();
            if (SelneTra.globalVar.iInterfaceBus == 1)
            {
                ioCmd.WriteData(SelneTra.globalVar.iDeviceComm, "REMOTE\n");
                SelneTra.globalVar.bRemoteState = true;
                // Creates a new SelneTra.MainTab instance and calls SetRemoteDisplay on that
                // instance.
                mtWin = new SelneTra.MainTab();
                mtWin.SetRemoteDisplay();
            }

        }

        /// <summary>
        /// Also requires iInterfaceBus == 1. It sends "LOCAL" and clears bRemoteState, but unlike
        /// SetRemote it makes no display call.
        /// </summary>
        public void SetLocal()
        {
            ioCmd = new CommClass.procCommands();
            if (SelneTra.globalVar.iInterfaceBus == 1)
            {
                ioCmd.WriteData(SelneTra.globalVar.iDeviceComm, "LOCAL\n");
                SelneTra.globalVar.bRemoteState = false;
            }
        }

        public void ClearError()
        {
        }

        /// <summary>
        /// Sends "ERR?" and returns the raw reply. It does not check iInterfaceBus first.
        /// </summary>
        public string ErrorQuery()
        {
            ioCmd = new CommClass.procCommands();
            return ioCmd.QueryData(SelneTra.globalVar.iDeviceComm, "ERR?\n");

        }

        /// <summary>
        /// Only the exact string "20" maps to "Syntax Error". Any other input, including null or an
        /// empty string, yields "No Error".
        /// </summary>
        public string ReportError(string err)
        {
            string strErrRep = "No Error";
            if (err == "20")
            {
                strErrRep = "Syntax Error";
            }
            return strErrRep;
        }



        /// <summary>
        /// Nothing happens unless iInterfaceBus is above zero. The module must be plain digits such
        /// as "2", because it is passed to int.Parse and used as the index into the sMeas arrays.
        /// </summary>
        public void MeasureData(string module)
        {
            ioCmd = new CommClass.procCommands();
            dmCmd = new DisplayClass.displayMethods();

            if (SelneTra.globalVar.iInterfaceBus > 0)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // On the "3A" series, the channel is selected before any measurement query so that
                // the replies belong to this module.
                if (SelneTra.globalVar.sModelSeries == "3A")
                {
                    SelneTra.globalVar.sIoStatus = ioCmd.WriteData(SelneTra.globalVar.iDeviceComm, "CHAN " + module + "\n");
                }
                // The voltage, current and power replies are stored as raw strings, exactly as the
                // device returns them.
                SelneTra.globalVar.sMeasVolt[int.Parse(module)] = ioCmd.QueryData(SelneTra.globalVar.iDeviceComm, "MEAS:VOLT?\n");
                SelneTra.globalVar.sMeasCurr[int.Parse(module)] = ioCmd.QueryData(SelneTra.globalVar.iDeviceComm, "MEAS:CURR?\n");
                SelneTra.globalVar.sMeasPower[int.Parse(module)] = ioCmd.QueryData(SelneTra.globalVar.iDeviceComm, "MEAS:POW?\n");

                string strNumberFormat;
                // The apparent power is calculated locally from the two stored replies rather than
                // queried. For example, "12.5" × "2" gives 25. The format chosen for "25" is
                // "00.00", so sMeasVA holds "25.00". A reply that does not parse as a number makes
                // double.Parse throw.
                double dVoltAmps = double.Parse(SelneTra.globalVar.sMeasVolt[int.Parse(module)]) * double.Parse(SelneTra.globalVar.sMeasCurr[int.Parse(module)]);
                dmCmd.QueryNumberWidthFormat(dVoltAmps.ToString(), out strNumberFormat);
                SelneTra.globalVar.sMeasVA[int.Parse(module)] = dVoltAmps.ToString(strNumberFormat);

                Mouse.OverrideCursor = Cursors.Arrow;


            }
        }

        /// <summary>
        /// Writes the mode and then one level value. The level is A when level is 0 and B for any
        /// other value. The return value is the int.Parse of the status from the last write made.
        /// </summary>
        public int SetCurrentState(string module, string currMode, int level, float value)
        {
           
            ioCmd = new CommClass.procCommands();

            // Unlike MeasureData, this channel selection and the writes that follow are sent
            // whatever the value of iInterfaceBus.
            if (SelneTra.globalVar.sModelSeries == "3A")
            {
                SelneTra.globalVar.sIoStatus = ioCmd.WriteData(SelneTra.globalVar.iDeviceComm, "CHAN " + module + "\n");
            }
            string strIoStatus;

            int index = int.Parse(module);
            // Negative values are raised to 0 before they are sent or stored.
            if (value < 0)
            {
                value = 0f;
            }
            
            // If currMode is not "CC", "LIN" or "CR", only this MODE write is made, and its status
            // becomes the return value.
            strIoStatus = ioCmd.WriteData(SelneTra.globalVar.iDeviceComm, "MODE " + currMode + "\n");
            if (currMode == "CC")
            {
                if (level == 0)
                {
                    strIoStatus = ioCmd.WriteData(SelneTra.globalVar.iDeviceComm, "CURR:A " + value + "\n");

                    // When iInterfaceBus is 0, the value is recorded for GetCurrentState to read
                    // back. The device has already been sent the unclamped value.
                    if (SelneTra.globalVar.iInterfaceBus == 0)
                    {
                        // When iAseriesCoupledAll is 1, the single dCapCurrMaxLimit applies.
                        // Otherwise the per-module dCurrMaxLimit[index] applies. For example, a
                        // value of 12 against a limit of 10 stores "10".
                        if (SelneTra.globalVar.iAseriesCoupledAll == 1)
                        {
                            if (value > SelneTra.globalVar.dCapCurrMaxLimit)
                            {
                                SelneTra.globalVar.sSimCCSetCurrLr[index] = SelneTra.globalVar.dCapCurrMaxLimit.ToString();
                            }
                            else
                            {
                                SelneTra.globalVar.sSimCCSetCurrLr[index] = value.ToString();

                            }
                        }
                        else
                        {
                            if (value > SelneTra.globalVar.dCurrMaxLimit[index])
                            {
                                SelneTra.globalVar.sSimCCSetCurrLr[index] = SelneTra.globalVar.dCurrMaxLimit[index].ToString();
                            }
                            else
                            {
                                SelneTra.globalVar.sSimCCSetCurrLr[index] = value.ToString();

                            }
                        }
                    }

                }
                else
                {
                    // Any nonzero level takes this B branch and records into the Hr array. The
                    // clamping rules are the same as for A.
                    strIoStatus = ioCmd.WriteData(SelneTra.globalVar.iDeviceComm, "CURR:B " + value + "\n");
                    if (SelneTra.globalVar.iInterfaceBus == 0)
                    {
                        if (SelneTra.globalVar.iAseriesCoupledAll == 1)
                        {
                            if (value > SelneTra.globalVar.dCapCurrMaxLimit)
                            {
                                SelneTra.globalVar.sSimCCSetCurrHr[index] = SelneTra.globalVar.dCapCurrMaxLimit.ToString();
                            }
                            else
                            {
                                SelneTra.globalVar.sSimCCSetCurrHr[index] = value.ToString();
                            }
                        }
                        else
                        {
                            if (value > SelneTra.globalVar.dCurrMaxLimit[index])
                            {
                                SelneTra.globalVar.sSimCCSetCurrHr[index] = SelneTra.globalVar.dCurrMaxLimit[index].ToString();
                            }
                            else
                            {
                                SelneTra.globalVar.sSimCCSetCurrHr[index] = value.ToString();
                            }
                        }


                    }

                }


            }
            else if (currMode == "LIN") //Load Interrupter
            {
                // This mode stores its levels into the same sSimCCSetCurr arrays as "CC", with the
                // same clamping. Because of this, GetCurrentState's LIN branch and CC branch
                // return the same stored value.
                if (level == 0)
                {
                    strIoStatus = ioCmd.WriteData(SelneTra.globalVar.iDeviceComm, "LIN:A " + value + "\n");

                    if (SelneTra.globalVar.iInterfaceBus == 0)
                    {
                        if (SelneTra.globalVar.iAseriesCoupledAll == 1)
                        {
                            if (value > SelneTra.globalVar.dCapCurrMaxLimit)
                            {
                                SelneTra.globalVar.sSimCCSetCurrLr[index] = SelneTra.globalVar.dCapCurrMaxLimit.ToString();
                            }
                            else
                            {
                                SelneTra.globalVar.sSimCCSetCurrLr[index] = value.ToString();

                            }
                        }
                        else
                        {
                            if (value > SelneTra.globalVar.dCurrMaxLimit[index])
                            {
                                SelneTra.globalVar.sSimCCSetCurrLr[index] = SelneTra.globalVar.dCurrMaxLimit[index].ToString();
                            }
                            else
                            {
                                SelneTra.globalVar.sSimCCSetCurrLr[index] = value.ToString();

                            }
                        }
                    }

                }
                else
                {
                    strIoStatus = ioCmd.WriteData(SelneTra.globalVar.iDeviceComm, "LIN:B " + value + "\n");
                    if (SelneTra.globalVar.iInterfaceBus == 0)
                    {
                        if (SelneTra.globalVar.iAseriesCoupledAll == 1)
                        {
                            if (value > SelneTra.globalVar.dCapCurrMaxLimit)
                            {
                                SelneTra.globalVar.sSimCCSetCurrHr[index] = SelneTra.globalVar.dCapCurrMaxLimit.ToString();
                            }
                            else
                            {
                                SelneTra.globalVar.sSimCCSetCurrHr[index] = value.ToString();
                            }
                        }
                        else
                        {
                            if (value > SelneTra.globalVar.dCurrMaxLimit[index])
                            {
                                SelneTra.globalVar.sSimCCSetCurrHr[index] = SelneTra.globalVar.dCurrMaxLimit[index].ToString();
                            }
                            else
                            {
                                SelneTra.globalVar.sSimCCSetCurrHr[index] = value.ToString();
                            }
                        }


                    }

                }
            }
            else if (currMode == "CR")
            {
                // Resistance values are stored as given, with no upper limit applied.
                if (level == 0)
                {
                    strIoStatus = ioCmd.WriteData(SelneTra.globalVar.iDeviceComm, "RES:A " + value + "\n");
                    if (SelneTra.globalVar.iInterfaceBus == 0)
                    {
                        SelneTra.globalVar.sSimCRSetOhmsLr[index] = value.ToString();

                    }

                }
                else
                {
                    strIoStatus = ioCmd.WriteData(SelneTra.globalVar.iDeviceComm, "RES:B " + value + "\n");
                    if (SelneTra.globalVar.iInterfaceBus == 0)
                    {
                        SelneTra.globalVar.sSimCRSetOhmsHr[index] = value.ToString();


                    }

                }

            }

            // The status string must be numeric, or int.Parse throws. For the CC, LIN and CR modes
            // it comes from the level write, not from the MODE write.
            return int.Parse(strIoStatus);

        }

        /// <summary>
        /// Returns the formatted setting for the level that is currently active, or "" when
        /// currMode matches none of the four handled modes.
        /// </summary>
        public string GetCurrentState(string module, string currMode)
        {
            string strReadCmd = "";
            ioCmd = new CommClass.procCommands();
            dmCmd = new DisplayClass.displayMethods();
            string strLevelQ;
            string strNumberFormat;

            // The A or B suffix is removed to get the array index. For example, both "2A" and "2B"
            // give index 2, so the two suffixes share one slot.
            int index = int.Parse(module.Replace("A", "").Replace("B", ""));

            // With a bus, the active level comes from "LEV?". Without one, it comes from the
            // stored level button state, mapped to "1" or "0".
            if (SelneTra.globalVar.iInterfaceBus > 0)
            {
                if (SelneTra.globalVar.sModelSeries == "3A")
                {
                    SelneTra.globalVar.sIoStatus = ioCmd.WriteData(SelneTra.globalVar.iDeviceComm, "CHAN " + module + "\n");
                }
                strLevelQ = ioCmd.QueryData(SelneTra.globalVar.iDeviceComm, "LEV?\n");
            }
            else
            {
                strLevelQ = SelneTra.globalVar.bLVLIsButtonPressed[index] == true ? "1" : "0";
            }

            if (currMode == "CC")
            {
                // A reply other than exactly "0" is treated as the high level.
                if (strLevelQ == "0")
                {
                    strReadCmd = ioCmd.QueryData(SelneTra.globalVar.iDeviceComm, "CURR:LOW?\n");
                    // The query is sent first. When iInterfaceBus is 0, its result is replaced by
                    // the value that SetCurrentState stored.
                    if (SelneTra.globalVar.iInterfaceBus == 0)
                    {
                        strReadCmd = SelneTra.globalVar.sSimCCSetCurrLr[index];
                       
                    }
                }
                else
                {
                    strReadCmd = ioCmd.QueryData(SelneTra.globalVar.iDeviceComm, "CURR:HIGH?\n");
                    if (SelneTra.globalVar.iInterfaceBus == 0)
                    {
                        strReadCmd = SelneTra.globalVar.sSimCCSetCurrHr[index];
                    }


                }
            }
            else if (currMode == "LIN") //Load Interrupter
            {
                if (strLevelQ == "0")
                {
                    strReadCmd = ioCmd.QueryData(SelneTra.globalVar.iDeviceComm, "LIN:A?\n");
                    if (SelneTra.globalVar.iInterfaceBus == 0)
                    {
                        strReadCmd = SelneTra.globalVar.sSimCCSetCurrLr[index];
                    }
                }
                else
                {
                    strReadCmd = ioCmd.QueryData(SelneTra.globalVar.iDeviceComm, "LIN:B?\n");
                    if (SelneTra.globalVar.iInterfaceBus == 0)
                    {
                        strReadCmd = SelneTra.globalVar.sSimCCSetCurrHr[index];
                    }
                }
            }
            else if (currMode == "CR")
            {
                if (strLevelQ == "0")
                {
                    strReadCmd = ioCmd.QueryData(SelneTra.globalVar.iDeviceComm, "RES:LOW?\n");
                    if (SelneTra.globalVar.iInterfaceBus == 0)
                    {
                        strReadCmd = SelneTra.globalVar.sSimCRSetOhmsLr[index];


                    }
                }
                else
                {
                    strReadCmd = ioCmd.QueryData(SelneTra.globalVar.iDeviceComm, "RES:HIGH?\n");
                    if (SelneTra.globalVar.iInterfaceBus == 0)
                    {
                        strReadCmd = SelneTra.globalVar.sSimCRSetOhmsHr[index];
                    }

                }
            }

            else if (currMode == "CV")
            {
                if (strLevelQ == "0")
                {
                    strReadCmd = ioCmd.QueryData(SelneTra.globalVar.iDeviceComm, "VOLT:LOW?\n");
                    if (SelneTra.globalVar.iInterfaceBus == 0)
                    {
                        strReadCmd = SelneTra.globalVar.sSimCVSetVoltLr[index];
                    }
                }
                else
                {
                    strReadCmd = ioCmd.QueryData(SelneTra.globalVar.iDeviceComm, "VOLT:HIGH?\n");
                    if (SelneTra.globalVar.iInterfaceBus == 0)
                    {
                        strReadCmd = SelneTra.globalVar.sSimCVSetVoltHr[index];
                    }
                }

            }

            // For example, "1.5" gives the format "0.000", so the method returns "1.500". A
            // non-numeric reply makes double.Parse throw.
            if (strReadCmd != "")
            {
                dmCmd.QueryNumberWidthFormat(strReadCmd, out strNumberFormat);
                strReadCmd = double.Parse(strReadCmd).ToString(strNumberFormat);

            }



            return strReadCmd;
        }
    }
}
