/*
 * Polls up to four load modules on a timer, either through a bus or by simulating them from their
 * set values, and puts the volt, current, VA and power text into the window's boxes. Whether a
 * tick uses the bus or the simulation depends only on globalVar.iInterfaceBus being above zero,
 * and every other method here makes the same choice. The measurement tick stores its readings as
 * strings in the globalVar arrays, indexed by module number 1 to 4. The per-channel log timers and
 * chart collection timers later read those same strings, so they only see what the last
 * measurement tick left there. Each log timer opens its file on its first tick, writes a header,
 * and then appends one tab-separated row per tick.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using SelneTra.DataViewModel;
namespace SelneTra
{
    /// <summary>
    /// Interaction logic for the main window, which MainTab.Layout.cs builds in code
    /// </summary>
    public partial class MainTab : Window
    {
        #region Measurement

        /// <summary>
        /// Reads every installed module, on a bus through busMethods.MeasureData and in simulation
        /// from the set values, and shows the readings. A bus error stops polling; LOAD ON or
        /// ResumeCommunication starts it again.
        /// </summary>
        private void measurementTimer_Tick(object sender, EventArgs e)
        {
            // A new busMethods object is created on every tick and stored in the bmCmd field
            // before any module is read.
            bmCmd = new BusClass.busMethods();
            // Modules are numbered 1 through 4 and used directly as array indexes, so slot 0 of
            // the globalVar measurement arrays is never read or written here.
            for (int num = 1; num < 5; num++)
            {
                // A slot that IsInstalled rejects gets no bus call, no simulation and no box
                // update, so its boxes keep whatever text they last held.
                if (!IsInstalled(num))
                    continue;
                // Any value above zero takes the bus path. Zero or below runs the simulation,
                // including when no bus has been chosen.
                if (globalVar.iInterfaceBus > 0)
                {
                    try
                    {
                        // The module number is passed as text, for example "3" for module 3.
                        // ShowReadings below reads globalVar.sMeasVolt[num] and the matching
                        // current, VA and power entries right after this call returns, so they
                        // must hold this module's results by then.
                        bmCmd.MeasureData(num.ToString());
                    }
                    catch (Exception error)
                    {
                        // The timer is stopped before the warning opens, so no further poll runs
                        // while the message box waits for the user.
                        measurementTimer.Stop();
                        // Whatever override cursor is active is replaced by the arrow for the
                        // warning and for the rest of the session, until other code sets it again.
                        Mouse.OverrideCursor = Cursors.Arrow;
                        MessageBox.Show(error.Message, "Measurement Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        // Leaving here skips the higher-numbered modules for this tick. Modules
                        // already handled earlier in the loop keep their new values.
                        return;
                    }
                    // The same four strings go to every box group that ShowReadings fills for this
                    // module.
                    ShowReadings(num, globalVar.sMeasVolt[num], globalVar.sMeasCurr[num], globalVar.sMeasVA[num], globalVar.sMeasPower[num]);
                }
                else
                {
                    // SimulateReadings writes the sSimMeas entries for this module before the next
                    // line reads them, so this call must come first.
                    SimulateReadings(num);
                    ShowReadings(num, globalVar.sSimMeasVolt[num], globalVar.sSimMeasCurr[num], globalVar.sSimMeasVA[num], globalVar.sSimMeasPower[num]);
                }
            }
        }

        /// <summary>
        /// The simulated load draws its set current (CC, LIN) or V/R (CR) at the active level from
        /// the simulated source, at most the source's current, and nothing while LOAD is off.
        /// Polarity signs the readings, and power is VA times the power factor.
        /// </summary>
        private void SimulateReadings(int num)
        {
            // The source voltage comes from the simulated supply setting. Text that does not parse
            // becomes 0, which makes the voltage, current and both powers 0 as well.
            double dVolt = ParseOrZero(globalVar.sSimSetPsVolt[num]);
            double dCurr = 0;
            // With LOAD off the current stays 0, but the source voltage is still reported.
            if (globalVar.bLdIsButtonPressed[num])
            {
                // True selects the Hr set values and false the Lr set values in both branches
                // below.
                bool bHigh = globalVar.bLVLIsButtonPressed[num];
                if (ModeName(num) == "CR")
                {
                    double dOhms = ParseOrZero(bHigh ? globalVar.sSimCRSetOhmsHr[num] : globalVar.sSimCRSetOhmsLr[num]);
                    // Example: 12 V over 4 ohms gives 3 A. A resistance of 0, below 0, or text
                    // that does not parse gives 0 A instead of a division by zero or a negative
                    // current.
                    dCurr = (dOhms > 0) ? dVolt / dOhms : 0;
                }
                else
                {
                    // Every mode name other than "CR" uses the set current directly, so CC, LIN
                    // and any unrecognised name all behave alike here.
                    dCurr = ParseOrZero(bHigh ? globalVar.sSimCCSetCurrHr[num] : globalVar.sSimCCSetCurrLr[num]);
                }
                // The load cannot draw more than the simulated source supplies. Example: a 5 A
                // setting with a 3 A source limit gives 3 A. A source current that does not parse
                // is treated as 0, so the load then draws nothing.
                dCurr = Math.Min(dCurr, ParseOrZero(globalVar.sSimSetPsCurr[num]));
            }
            // VA is taken from the unsigned voltage and current, so it stays positive even when
            // polarity flips the signs shown below. Example: 12 V times 3 A gives 36 VA.
            double dVoltAmps = dVolt * dCurr;
            // The polarity factor signs both voltage and current. With a factor of -1, 12 V and 3
            // A are stored as "-12.000" and "-3.000". The text uses the current culture, which is
            // also what double.Parse uses in the collection timers.
            globalVar.sSimMeasVolt[num] = (dVolt * globalVar.dSimPolarity[num]).ToString("0.000");
            globalVar.sSimMeasCurr[num] = (dCurr * globalVar.dSimPolarity[num]).ToString("0.000");
            globalVar.sSimMeasVA[num] = dVoltAmps.ToString("0.000");
            // Power is VA times the module's power factor, for example 36 VA at 0.8 gives
            // "28.800". The polarity factor is not applied to VA or power.
            globalVar.sSimMeasPower[num] = (dVoltAmps * globalVar.dPowerFactor[num]).ToString("0.000");
        }

        /// <summary>
        /// TryParse sets the output to 0 when it fails, so null, empty or non-numeric text all come
        /// back as 0. Parsing uses the current culture.
        /// </summary>
        private static double ParseOrZero(string sValue)
        {
            double dValue;
            double.TryParse(sValue, out dValue);
            return dValue;
        }

        /// <summary>
        /// Fills the Main Frame, Module, Chassis and Power Source boxes of module num. On a
        /// coupled 3B chassis, modules 2 and 3 are phases 2 and 3 of chassis 1.
        /// </summary>
        private void ShowReadings(int num, string sVolt, string sCurr, string sVA, string sPower)
        {
            // Four prefixes times four quantities give sixteen box names per module. For example,
            // module 2 with prefix "Stxt" gives "StxtVoltS2", "StxtCurrS2", "StxtVAS2" and
            // "StxtPowerS2".
            foreach (string sPrefix in new string[] { "txt", "Stxt", "wTxt", "Pstxt" })
            {
                SetText(sPrefix + "VoltS" + num, sVolt);
                SetText(sPrefix + "CurrS" + num, sCurr);
                SetText(sPrefix + "VAS" + num, sVA);
                SetText(sPrefix + "PowerS" + num, sPower);
            }
            // The phase boxes are filled only for series "3B" with iBseriesCoupledAll equal to 1.
            // Only modules 2 and 3 qualify, so modules 1 and 4 never reach them.
            if (globalVar.sModelSeries == "3B" && globalVar.iBseriesCoupledAll == 1 && (num == 2 || num == 3))
            {
                // Each array must stay in the order volt, current, VA, power, because the four
                // SetText calls below pick the entries by position 0 to 3.
                string[] sPhaseBoxes = (num == 2) ? new string[] { "xTxtVoltTwoV2", "xTxtCurrI2", "wTxtVAP2", "xTxtPowerS1" }
                    : new string[] { "yTxtVoltThreeV3", "ytxtCurrThreeI3", "wTxtVAP3", "yTxtPowerP1" };
                SetText(sPhaseBoxes[0], sVolt);
                SetText(sPhaseBoxes[1], sCurr);
                SetText(sPhaseBoxes[2], sVA);
                SetText(sPhaseBoxes[3], sPower);
            }
        }

        // Blinks the "Simulation Mode" label
        private void blinkSimLabel_Tick(object sender, EventArgs e)
        {
            // Each tick flips Visible to Hidden and anything else to Visible. Hidden keeps the
            // label's layout space, so nearby controls do not shift while it blinks.
            txtInterface.Visibility = (txtInterface.Visibility == Visibility.Visible) ? Visibility.Hidden : Visibility.Visible;
        }

        // True while a collection warning is open
        private bool bCollectionErrorShown;

        /// <summary>
        /// The collection timers keep ticking under a warning's message loop, so a reading that
        /// does not parse shows one warning at a time, not one per tick.
        /// </summary>
        private void ShowCollectionError(Exception error)
        {
            // A tick that fails while a warning is already open returns here, and its error is
            // dropped without being shown.
            if (bCollectionErrorShown)
                return;
            // The flag is set before Show because Show blocks in a nested message loop while
            // further ticks run. Those ticks see true and return early.
            bCollectionErrorShown = true;
            MessageBox.Show(error.Message, "Data Collection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            // The flag is cleared only after the user closes the box, so the next failing tick can
            // open a new warning.
            bCollectionErrorShown = false;
        }

        #endregion

        /// <summary>
        /// Same open-once-then-append cycle as channel 2, for channel 1.
        /// </summary>
        private void logToFile1_Tick(object sender, EventArgs e)
        {
            try
            {
                // While the flag for channel 1 is false, each tick tries to open the file. Once it
                // is true, the writer in fileWriteObj1 stays in use and ticks only append rows.
                if (!globalVar.bFileNameCreated[1])
                {
                    // The path is taken from the text box only at open time. Later edits to the
                    // box do not affect a file that is already open.
                    globalVar.sPathFileName[1] = txtPathFileName1.Text;
                    // FileMode.Create empties any existing file at that path rather than appending
                    // to it. A missing folder or a bad path throws here and ends in the catch
                    // below.
                    FileStream fileLogObj = new FileStream(globalVar.sPathFileName[1], FileMode.Create, FileAccess.Write);
                    fileWriteObj1 = new System.IO.StreamWriter(fileLogObj);
                    // Because the file was just emptied, the end is offset 0, so the header
                    // becomes the first line.
                    fileWriteObj1.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                    // The header names six tab-separated columns. Time and Date come first to
                    // match the "{0}\t{1}\t" prefix that every data row starts with.
                    fileWriteObj1.Write("Time\tDate\tVOLTAGE(RMS)\tCURRENT(RMS)\tAPP POWER(VA)\tPOWER(W)\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    // The flag is set only after the file is created and the header written. If
                    // either step throws, the flag stays false and the catch stops the timer.
                    globalVar.bFileNameCreated[1] = true;
                }

                // The source is chosen again on each tick. If the mode changes while logging, rows
                // switch between measured and simulated values with no marker in the file.
                if (globalVar.iInterfaceBus > 0)
                {
                    // Each row is long time, long date and then the four stored strings as they
                    // are, for example "12.000" for volts. Flush after every row puts the row on
                    // disk immediately instead of holding it in the writer's buffer.
                    fileWriteObj1.Write("{0}\t{1}\t" + globalVar.sMeasVolt[1] + "\t" + globalVar.sMeasCurr[1] + "\t" + globalVar.sMeasVA[1] + "\t" + globalVar.sMeasPower[1] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj1.Flush();
                }
                else    // log simulated data to file
                {
                    // These are the strings SimulateReadings writes for module 1, so rows repeat
                    // whatever the last measurement tick simulated.
                    fileWriteObj1.Write("{0}\t{1}\t" + globalVar.sSimMeasVolt[1] + "\t" + globalVar.sSimMeasCurr[1] + "\t" + globalVar.sSimMeasVA[1] + "\t" + globalVar.sSimMeasPower[1] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj1.Flush();
                }
            }
            catch (Exception error)
            {
                // Any failure, whether opening, writing or flushing, stops this channel's timer
                // before the warning opens, so the failure is not repeated on every tick while the
                // box is shown.
                logToFile1.Stop();
                // Unchecking the box shows in the window that logging for channel 1 has stopped.
                chkLogDataFile1.IsChecked = false;
                MessageBox.Show(error.Message, "Logging Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        
        /// <summary>
        /// Channel 2 uses the same cycle as channel 1: path from txtPathFileName2, flag
        /// bFileNameCreated[2], writer fileWriteObj2, and values at index 2.
        /// </summary>
        private void logToFile2_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!globalVar.bFileNameCreated[2])
                {
                    globalVar.sPathFileName[2] = txtPathFileName2.Text;

                    // An existing file at this path is emptied when it is opened.
                    FileStream fileLogObj = new FileStream(globalVar.sPathFileName[2], FileMode.Create, FileAccess.Write);
                    fileWriteObj2 = new System.IO.StreamWriter(fileLogObj);

                    // set the end of the file as the place to add more info to the file..
                    fileWriteObj2.BaseStream.Seek(0, System.IO.SeekOrigin.End);

                    // The header has the same six columns as channel 1, so files from every
                    // numbered channel share one layout.
                    fileWriteObj2.Write("Time\tDate\tVOLTAGE(RMS)\tCURRENT(RMS)\tAPP POWER(VA)\tPOWER(W)\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());     
                    
                    // Later ticks skip the open step until something sets this flag back to false.
                    globalVar.bFileNameCreated[2] = true;
                }


                // Log to file
                if (globalVar.iInterfaceBus > 0)
                {
                    // The row is written and flushed on each tick, giving one row per tick
                    // interval.
                    fileWriteObj2.Write("{0}\t{1}\t" + globalVar.sMeasVolt[2] + "\t" + globalVar.sMeasCurr[2] + "\t" + globalVar.sMeasVA[2] + "\t" + globalVar.sMeasPower[2] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj2.Flush();
                }

                else    // log simulated data to file
                {
                    fileWriteObj2.Write("{0}\t{1}\t" + globalVar.sSimMeasVolt[2] + "\t" + globalVar.sSimMeasCurr[2] + "\t" + globalVar.sSimMeasVA[2] + "\t" + globalVar.sSimMeasPower[2] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj2.Flush();
                }




            }

            catch (Exception error)
            {
                // After an error, logging for channel 2 stays off until the timer is started
                // again.
                logToFile2.Stop();
                chkLogDataFile2.IsChecked = false;
                MessageBox.Show(error.Message, "Logging Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            } // End of Catch

        }

        /// <summary>
        /// Channel 3 follows the same cycle, with path, flag, writer and values all taken at index
        /// 3.
        /// </summary>
        private void logToFile3_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!globalVar.bFileNameCreated[3])
                {
                    globalVar.sPathFileName[3] = txtPathFileName3.Text;
                    // An existing file at this path is emptied when it is opened.
                    FileStream fileLogObj = new FileStream(globalVar.sPathFileName[3], FileMode.Create, FileAccess.Write);
                    fileWriteObj3 = new System.IO.StreamWriter(fileLogObj);
                    fileWriteObj3.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                    fileWriteObj3.Write("Time\tDate\tVOLTAGE(RMS)\tCURRENT(RMS)\tAPP POWER(VA)\tPOWER(W)\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    globalVar.bFileNameCreated[3] = true;
                }


                // Log to file
                if (globalVar.iInterfaceBus > 0)
                {
                    // Rows use the module 3 measured strings on a bus and the simulated strings
                    // otherwise.
                    fileWriteObj3.Write("{0}\t{1}\t" + globalVar.sMeasVolt[3] + "\t" + globalVar.sMeasCurr[3] + "\t" + globalVar.sMeasVA[3] + "\t" + globalVar.sMeasPower[3] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj3.Flush();
                }

                else    // log simulated data to file
                {
                    fileWriteObj3.Write("{0}\t{1}\t" + globalVar.sSimMeasVolt[3] + "\t" + globalVar.sSimMeasCurr[3] + "\t" + globalVar.sSimMeasVA[3] + "\t" + globalVar.sSimMeasPower[3] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj3.Flush();
                }




            }

            catch (Exception error)
            {
                // The timer stops and the checkbox is cleared before the warning is shown.
                logToFile3.Stop();
                chkLogDataFile3.IsChecked = false;
                MessageBox.Show(error.Message, "Logging Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            } // End of Catch

        }

        /// <summary>
        /// Channel 4 follows the same cycle, with path, flag, writer and values all taken at index
        /// 4.
        /// </summary>
        private void logToFile4_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!globalVar.bFileNameCreated[4])
                {
                    globalVar.sPathFileName[4] = txtPathFileName4.Text;
                    // An existing file at this path is emptied when it is opened.
                    FileStream fileLogObj = new FileStream(globalVar.sPathFileName[4], FileMode.Create, FileAccess.Write);
                    fileWriteObj4 = new System.IO.StreamWriter(fileLogObj);
                    fileWriteObj4.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                    fileWriteObj4.Write("Time\tDate\tVOLTAGE(RMS)\tCURRENT(RMS)\tAPP POWER(VA)\tPOWER(W)\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    globalVar.bFileNameCreated[4] = true;
                }


                // Log to file
                if (globalVar.iInterfaceBus > 0)
                {
                    // Each row is flushed at once, so the file stays current while logging runs.
                    fileWriteObj4.Write("{0}\t{1}\t" + globalVar.sMeasVolt[4] + "\t" + globalVar.sMeasCurr[4] + "\t" + globalVar.sMeasVA[4] + "\t" + globalVar.sMeasPower[4] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj4.Flush();
                }

                else    // log simulated data to file
                {
                    fileWriteObj4.Write("{0}\t{1}\t" + globalVar.sSimMeasVolt[4] + "\t" + globalVar.sSimMeasCurr[4] + "\t" + globalVar.sSimMeasVA[4] + "\t" + globalVar.sSimMeasPower[4] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj4.Flush();
                }




            }

            catch (Exception error)
            {
                // Logging for channel 4 stays off after an error until the timer is started again.
                logToFile4.Stop();
                chkLogDataFile4.IsChecked = false;
                MessageBox.Show(error.Message, "Logging Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            } // End of Catch

        }
        /// <summary>
        /// The A log of module 1 keeps its own path, flag (bFileNameCreatedA) and writer, apart
        /// from the numbered log and the B log, so all three can run at once.
        /// </summary>
        private void logToFile1A_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!globalVar.bFileNameCreatedA[1])
                {
                    globalVar.sPathFileNameA[1] = txtPathFileName1A.Text;

                    // An existing file at this path is emptied when it is opened.
                    FileStream fileLogObj = new FileStream(globalVar.sPathFileNameA[1], FileMode.Create, FileAccess.Write);
                    fileWriteObj1A = new System.IO.StreamWriter(fileLogObj);

                    // set the end of the file as the place to add more info to the file..
                    fileWriteObj1A.BaseStream.Seek(0, System.IO.SeekOrigin.End);

                    // A and B logs have five columns with no VA column, matching the three values
                    // each row writes after time and date.
                    fileWriteObj1A.Write("Time\tDate\tVOLTAGE\tCURRENT\tPOWER\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());


                    // This flag belongs to the A log only, so it does not affect whether the
                    // numbered or B log for module 1 is opened.
                    globalVar.bFileNameCreatedA[1] = true;
                }


                // Log to file
                if (globalVar.iInterfaceBus > 0)
                {
                    // Rows read the A arrays (sMeasVoltA, sMeasCurrA, sMeasPowerA). The
                    // measurement tick above does not write these arrays, so they hold what other
                    // code last stored there.
                    fileWriteObj1A.Write("{0}\t{1}\t" + globalVar.sMeasVoltA[1] + "\t" + globalVar.sMeasCurrA[1] + "\t" + globalVar.sMeasPowerA[1] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj1A.Flush();
                }

                else    // log simulated data to file
                {
                    // In simulation, the sSimMeas A arrays feed the row. SimulateReadings does not
                    // fill them.
                    fileWriteObj1A.Write("{0}\t{1}\t" + globalVar.sSimMeasVoltA[1] + "\t" + globalVar.sSimMeasCurrA[1] + "\t" + globalVar.sSimMeasPowerA[1] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj1A.Flush();
                }



            }

            catch (Exception error)
            {
                // Only the A timer and checkbox are reset; the other logs for module 1 keep
                // running.
                logToFile1A.Stop();
                chkLogDataFile1A.IsChecked = false;
                MessageBox.Show(error.Message, "Logging Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            } // End of Catch

        }

        /// <summary>
        /// The B log of module 1 mirrors the A log but uses the B path, flag, writer and value
        /// arrays.
        /// </summary>
        private void logToFile1B_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!globalVar.bFileNameCreatedB[1])
                {
                    globalVar.sPathFileNameB[1] = txtPathFileName1B.Text;

                    // An existing file at this path is emptied when it is opened.
                    FileStream fileLogObj = new FileStream(globalVar.sPathFileNameB[1], FileMode.Create, FileAccess.Write);
                    fileWriteObj1B = new System.IO.StreamWriter(fileLogObj);

                    // set the end of the file as the place to add more info to the file..
                    fileWriteObj1B.BaseStream.Seek(0, System.IO.SeekOrigin.End);

                    // The header has the same five columns as the A logs.
                    fileWriteObj1B.Write("Time\tDate\tVOLTAGE\tCURRENT\tPOWER\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());


                    globalVar.bFileNameCreatedB[1] = true;
                }


                // Log to file
                if (globalVar.iInterfaceBus > 0)
                {
                    // Rows read sMeasVoltB, sMeasCurrB and sMeasPowerB at index 1.
                    fileWriteObj1B.Write("{0}\t{1}\t" + globalVar.sMeasVoltB[1] + "\t" + globalVar.sMeasCurrB[1] + "\t" + globalVar.sMeasPowerB[1] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj1B.Flush();
                }

                else    // log simulated data to file
                {
                    fileWriteObj1B.Write("{0}\t{1}\t" + globalVar.sSimMeasVoltB[1] + "\t" + globalVar.sSimMeasCurrB[1] + "\t" + globalVar.sSimMeasPowerB[1] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj1B.Flush();
                }



            }

            catch (Exception error)
            {
                // Only the B timer and checkbox for module 1 are reset after an error.
                logToFile1B.Stop();
                chkLogDataFile1B.IsChecked = false;
                MessageBox.Show(error.Message, "Logging Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            } // End of Catch

        }

        


        

        /// <summary>
        /// The A log of module 2 works like the A log of module 1, with everything taken at index
        /// 2.
        /// </summary>
        private void logToFile2A_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!globalVar.bFileNameCreatedA[2])
                {
                    globalVar.sPathFileNameA[2] = txtPathFileName2A.Text;

                    // An existing file at this path is emptied when it is opened.
                    FileStream fileLogObj = new FileStream(globalVar.sPathFileNameA[2], FileMode.Create, FileAccess.Write);
                    fileWriteObj2A = new System.IO.StreamWriter(fileLogObj);

                    // set the end of the file as the place to add more info to the file..
                    fileWriteObj2A.BaseStream.Seek(0, System.IO.SeekOrigin.End);

                    fileWriteObj2A.Write("Time\tDate\tVOLTAGE\tCURRENT\tPOWER\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
              
                    
                    
                    // Once this is set, later ticks only append rows to fileWriteObj2A.
                    globalVar.bFileNameCreatedA[2] = true;
                }


                // Log to file
                if (globalVar.iInterfaceBus > 0)
                {
                    // Three values follow time and date, matching the five-column header.
                    fileWriteObj2A.Write("{0}\t{1}\t" + globalVar.sMeasVoltA[2] + "\t" + globalVar.sMeasCurrA[2] + "\t" + globalVar.sMeasPowerA[2] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj2A.Flush();
                }

                else    // log simulated data to file
                {
                    fileWriteObj2A.Write("{0}\t{1}\t" + globalVar.sSimMeasVoltA[2] + "\t" + globalVar.sSimMeasCurrA[2] + "\t" + globalVar.sSimMeasPowerA[2] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj2A.Flush();
                }




            }

            catch (Exception error)
            {
                // After an error, this log stays off until its timer is started again.
                logToFile2A.Stop();
                chkLogDataFile2A.IsChecked = false;
                MessageBox.Show(error.Message, "Logging Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            } // End of Catch

        }

        /// <summary>
        /// The B log of module 2 uses the B path, flag, writer and values at index 2.
        /// </summary>
        private void logToFile2B_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!globalVar.bFileNameCreatedB[2])
                {
                    globalVar.sPathFileNameB[2] = txtPathFileName2B.Text;

                    // An existing file at this path is emptied when it is opened.
                    FileStream fileLogObj = new FileStream(globalVar.sPathFileNameB[2], FileMode.Create, FileAccess.Write);
                    fileWriteObj2B = new System.IO.StreamWriter(fileLogObj);

                    // set the end of the file as the place to add more info to the file..
                    fileWriteObj2B.BaseStream.Seek(0, System.IO.SeekOrigin.End);

                    fileWriteObj2B.Write("Time\tDate\tVOLTAGE\tCURRENT\tPOWER\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());



                    globalVar.bFileNameCreatedB[2] = true;
                }


                // Log to file
                if (globalVar.iInterfaceBus > 0)
                {
                    // Each row is flushed right after it is written.
                    fileWriteObj2B.Write("{0}\t{1}\t" + globalVar.sMeasVoltB[2] + "\t" + globalVar.sMeasCurrB[2] + "\t" + globalVar.sMeasPowerB[2] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj2B.Flush();
                }

                else    // log simulated data to file
                {
                    fileWriteObj2B.Write("{0}\t{1}\t" + globalVar.sSimMeasVoltB[2] + "\t" + globalVar.sSimMeasCurrB[2] + "\t" + globalVar.sSimMeasPowerB[2] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj2B.Flush();
                }




            }

            catch (Exception error)
            {
                // Only this log's timer and checkbox are reset.
                logToFile2B.Stop();
                chkLogDataFile2B.IsChecked = false;
                MessageBox.Show(error.Message, "Logging Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            } // End of Catch

        }

        /// <summary>
        /// The A log of module 3 uses the A path, flag, writer and values at index 3.
        /// </summary>
        private void logToFile3A_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!globalVar.bFileNameCreatedA[3])
                {
                    globalVar.sPathFileNameA[3] = txtPathFileName3A.Text;
                    // An existing file at this path is emptied when it is opened.
                    FileStream fileLogObj = new FileStream(globalVar.sPathFileNameA[3], FileMode.Create, FileAccess.Write);
                    fileWriteObj3A = new System.IO.StreamWriter(fileLogObj);
                    fileWriteObj3A.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                    fileWriteObj3A.Write("Time\tDate\tVOLTAGE\tCURRENT\tPOWER\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    globalVar.bFileNameCreatedA[3] = true;
                }


                // Log to file
                if (globalVar.iInterfaceBus > 0)
                {
                    // On a bus the row reads the A measured arrays; otherwise it reads the A
                    // simulated arrays.
                    fileWriteObj3A.Write("{0}\t{1}\t" + globalVar.sMeasVoltA[3] + "\t" + globalVar.sMeasCurrA[3] + "\t" + globalVar.sMeasPowerA[3] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj3A.Flush();
                }

                else    // log simulated data to file
                {
                    fileWriteObj3A.Write("{0}\t{1}\t" + globalVar.sSimMeasVoltA[3] + "\t" + globalVar.sSimMeasCurrA[3] + "\t" + globalVar.sSimMeasPowerA[3] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj3A.Flush();
                }




            }

            catch (Exception error)
            {
                // After an error, this log stays off until its timer is started again.
                logToFile3A.Stop();
                chkLogDataFile3A.IsChecked = false;
                MessageBox.Show(error.Message, "Logging Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            } // End of Catch

        }

        /// <summary>
        /// The B log of module 3 uses the B path, flag, writer and values at index 3.
        /// </summary>
        private void logToFile3B_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!globalVar.bFileNameCreatedB[3])
                {
                    globalVar.sPathFileNameB[3] = txtPathFileName3B.Text;
                    // An existing file at this path is emptied when it is opened.
                    FileStream fileLogObj = new FileStream(globalVar.sPathFileNameB[3], FileMode.Create, FileAccess.Write);
                    fileWriteObj3B = new System.IO.StreamWriter(fileLogObj);
                    fileWriteObj3B.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                    fileWriteObj3B.Write("Time\tDate\tVOLTAGE\tCURRENT\tPOWER\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    globalVar.bFileNameCreatedB[3] = true;
                }


                // Log to file
                if (globalVar.iInterfaceBus > 0)
                {
                    // Three values follow time and date, matching the five-column header.
                    fileWriteObj3B.Write("{0}\t{1}\t" + globalVar.sMeasVoltB[3] + "\t" + globalVar.sMeasCurrB[3] + "\t" + globalVar.sMeasPowerB[3] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj3B.Flush();
                }

                else    // log simulated data to file
                {
                    fileWriteObj3B.Write("{0}\t{1}\t" + globalVar.sSimMeasVoltB[3] + "\t" + globalVar.sSimMeasCurrB[3] + "\t" + globalVar.sSimMeasPowerB[3] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj3B.Flush();
                }




            }

            catch (Exception error)
            {
                // Only this log's timer and checkbox are reset.
                logToFile3B.Stop();
                chkLogDataFile3B.IsChecked = false;
                MessageBox.Show(error.Message, "Logging Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            } // End of Catch

        }

        /// <summary>
        /// The A log of module 4 uses the A path, flag, writer and values at index 4.
        /// </summary>
        private void logToFile4A_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!globalVar.bFileNameCreatedA[4])
                {
                    globalVar.sPathFileNameA[4] = txtPathFileName4A.Text;
                    // An existing file at this path is emptied when it is opened.
                    FileStream fileLogObj = new FileStream(globalVar.sPathFileNameA[4], FileMode.Create, FileAccess.Write);
                    fileWriteObj4A = new System.IO.StreamWriter(fileLogObj);
                    fileWriteObj4A.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                    fileWriteObj4A.Write("Time\tDate\tVOLTAGE\tCURRENT\tPOWER\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    globalVar.bFileNameCreatedA[4] = true;
                }


                // Log to file
                if (globalVar.iInterfaceBus > 0)
                {
                    // Each row is flushed right after it is written.
                    fileWriteObj4A.Write("{0}\t{1}\t" + globalVar.sMeasVoltA[4] + "\t" + globalVar.sMeasCurrA[4] + "\t" + globalVar.sMeasPowerA[4] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj4A.Flush();
                }

                else    // log simulated data to file
                {
                    fileWriteObj4A.Write("{0}\t{1}\t" + globalVar.sSimMeasVoltA[4] + "\t" + globalVar.sSimMeasCurrA[4] + "\t" + globalVar.sSimMeasPowerA[4] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj4A.Flush();
                }




            }

            catch (Exception error)
            {
                // After an error, this log stays off until its timer is started again.
                logToFile4A.Stop();
                chkLogDataFile4A.IsChecked = false;
                MessageBox.Show(error.Message, "Logging Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            } // End of Catch

        }

        /// <summary>
        /// The B log of module 4 uses the B path, flag, writer and values at index 4.
        /// </summary>
        private void logToFile4B_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!globalVar.bFileNameCreatedB[4])
                {
                    globalVar.sPathFileNameB[4] = txtPathFileName4B.Text;
                    // An existing file at this path is emptied when it is opened.
                    FileStream fileLogObj = new FileStream(globalVar.sPathFileNameB[4], FileMode.Create, FileAccess.Write);
                    fileWriteObj4B = new System.IO.StreamWriter(fileLogObj);
                    fileWriteObj4B.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                    fileWriteObj4B.Write("Time\tDate\tVOLTAGE\tCURRENT\tPOWER\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    globalVar.bFileNameCreatedB[4] = true;
                }


                // Log to file
                if (globalVar.iInterfaceBus > 0)
                {
                    // On a bus the row reads the B measured arrays; otherwise it reads the B
                    // simulated arrays.
                    fileWriteObj4B.Write("{0}\t{1}\t" + globalVar.sMeasVoltB[4] + "\t" + globalVar.sMeasCurrB[4] + "\t" + globalVar.sMeasPowerB[4] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj4B.Flush();
                }

                else    // log simulated data to file
                {
                    fileWriteObj4B.Write("{0}\t{1}\t" + globalVar.sSimMeasVoltB[4] + "\t" + globalVar.sSimMeasCurrB[4] + "\t" + globalVar.sSimMeasPowerB[4] + "\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    fileWriteObj4B.Flush();
                }




            }

            catch (Exception error)
            {
                // Only this log's timer and checkbox are reset.
                logToFile4B.Stop();
                chkLogDataFile4B.IsChecked = false;
                MessageBox.Show(error.Message, "Logging Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            } // End of Catch

        }

        private void blinkingDisplay1_Tick(object sender, EventArgs e)
        {

        }

        private void blinkingDisplay2_Tick(object sender, EventArgs e)
        {

        }

        private void blinkingDisplay3_Tick(object sender, EventArgs e)
        {

        }

        private void blinkingDisplay4_Tick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Adds one chart point per tick for module 1's voltage, stamped with the time of this tick
        /// rather than the time of the last measurement.
        /// </summary>
        private void updateVoltCollectionTimer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // measured value
               
                    // real value 
                    if (globalVar.iInterfaceBus > 0)
                    {
                        // double.Parse uses the current culture and throws on null or non-numeric
                        // text. Either case goes to the catch, and no point is added.
                        voltagePointCollection1.Add(new VoltagePoint(double.Parse(globalVar.sMeasVolt[1]),DateTime.Now));
                    }

                    else
                    {
                        // iSimPointCount is shared by every collection timer, so it counts simulated points
                        // across all channels and quantities, not per collection.
                        iSimPointCount++;
                        // The counter is raised before parsing, so a tick whose parse fails still
                        // counts a point that never reaches the collection.
                        voltagePointCollection1.Add(new VoltagePoint(double.Parse(globalVar.sSimMeasVolt[1]), DateTime.Now));
                    }




            }

            catch (Exception error)
            {
                // The timer is left running, so collection carries on by itself once the reading
                // parses again. Until then, a tick with no warning open shows one.
                ShowCollectionError(error);

            } // End of Catch
         }

        /// <summary>
        /// Adds one module 1 current point per tick, following the same rules as the voltage
        /// collection.
        /// </summary>
        private void updateCurrCollectionTimer1_Tick(object sender, EventArgs e)
        {
            try
            {
             

                // real value 
                if (globalVar.iInterfaceBus > 0)
                {
                    // A null or non-numeric reading throws and leads to a warning. There is no
                    // null check here, unlike in the VA and power timers.
                    currentPointCollection1.Add(new CurrentPoint(double.Parse(globalVar.sMeasCurr[1]), DateTime.Now));
                }
                else
                {
                    // The counter is raised even if the parse below fails.
                    iSimPointCount++;
                    currentPointCollection1.Add(new CurrentPoint(double.Parse(globalVar.sSimMeasCurr[1]), DateTime.Now));
                }




            }

            catch (Exception error)
            {
                ShowCollectionError(error);

            } // End of Catch
        }

        /// <summary>
        /// Adds one module 1 VA point per tick.
        /// </summary>
        private void updateVaCollectionTimer1_Tick(object sender, EventArgs e)
        {
            try
            {
               
                    // real value 
                    if (globalVar.iInterfaceBus > 0)
                    {
                        // On a bus, a null VA reading skips the point without a warning.
                        // Non-numeric text still throws and is reported.
                        if (globalVar.sMeasVA[1] != null)
                        {
                            vaPointCollection1.Add(new VaPoint(double.Parse(globalVar.sMeasVA[1]), DateTime.Now));
                        }
                    }
                    else
                    {
                        iSimPointCount++;
                        // The simulated path has no null check, so a null value throws and is
                        // reported.
                        vaPointCollection1.Add(new VaPoint(double.Parse(globalVar.sSimMeasVA[1]), DateTime.Now));
                    }


            }

            catch (Exception error)
            {
                ShowCollectionError(error);

            } // End of Catch
        }

        /// <summary>
        /// Adds one module 1 power point per tick.
        /// </summary>
        private void updatePowerCollectionTimer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // measured value
               
                    // real value 
                    if (globalVar.iInterfaceBus > 0)
                    {
                        // A null bus reading adds no point and shows no warning for this tick.
                        if (globalVar.sMeasPower[1] != null)
                        {
                            powerPointCollection1.Add(new PowerPoint(double.Parse(globalVar.sMeasPower[1]), DateTime.Now));
                        }
                    }
                    else
                    {
                        iSimPointCount++;
                        // The counter is raised before parsing, as in the other collection timers.
                        powerPointCollection1.Add(new PowerPoint(double.Parse(globalVar.sSimMeasPower[1]), DateTime.Now));
                    }
                




            }

            catch (Exception error)
            {
                ShowCollectionError(error);

            } // End of Catch
        }




        /// <summary>
        /// Adds one module 2 voltage point per tick, following the module 1 rules.
        /// </summary>
        private void updateVoltCollectionTimer2_Tick(object sender, EventArgs e)
        {
            try
            {
                // measured value
             
                    // real value 
                    if (globalVar.iInterfaceBus > 0)
                    {
                        // A null or non-numeric reading throws, and the catch shows at most one
                        // warning at a time.
                        voltagePointCollection2.Add(new VoltagePoint(double.Parse(globalVar.sMeasVolt[2]),DateTime.Now));
                    }
                
                    else
                    {
                        iSimPointCount++;
                        // The point uses the same "0.000" text that SimulateReadings wrote for
                        // module 2.
                        voltagePointCollection2.Add(new VoltagePoint(double.Parse(globalVar.sSimMeasVolt[2]), DateTime.Now));
                    }




            }

            catch (Exception error)
            {
                // The timer keeps running, so points resume once the reading parses again.
                ShowCollectionError(error);

            } // End of Catch
        }

        /// <summary>
        /// Adds one module 2 current point per tick.
        /// </summary>
        private void updateCurrCollectionTimer2_Tick(object sender, EventArgs e)
        {
            try
            {
              

                    // real value 
                    if (globalVar.iInterfaceBus > 0)
                    {
                        // There is no null check here, so a null reading is reported as an error.
                        currentPointCollection2.Add(new CurrentPoint(double.Parse(globalVar.sMeasCurr[2]), DateTime.Now));
                    }
                    else
                    {
                        iSimPointCount++;
                        currentPointCollection2.Add(new CurrentPoint(double.Parse(globalVar.sSimMeasCurr[2]), DateTime.Now));
                    }
                

            }

            catch (Exception error)
            {
                // The timer keeps running after a failed parse.
                ShowCollectionError(error);

            } // End of Catch
        }

        /// <summary>
        /// Adds one module 2 VA point per tick.
        /// </summary>
        private void updateVaCollectionTimer2_Tick(object sender, EventArgs e)
        {
            try
            {
             

                    // real value 
                    if (globalVar.iInterfaceBus > 0)
                    {
                        // A null bus reading skips the point without a warning.
                        if (globalVar.sMeasVA[2] != null)
                        {
                            vaPointCollection2.Add(new VaPoint(double.Parse(globalVar.sMeasVA[2]), DateTime.Now));
                        }
                    }
                    else
                    {
                        iSimPointCount++;
                        vaPointCollection2.Add(new VaPoint(double.Parse(globalVar.sSimMeasVA[2]), DateTime.Now));
                    }


            }

            catch (Exception error)
            {
                // The timer keeps running after a failed parse.
                ShowCollectionError(error);

            } // End of Catch
        }

        /// <summary>
        /// Adds one module 2 power point per tick.
        /// </summary>
        private void updatePowerCollectionTimer2_Tick(object sender, EventArgs e)
        {
            try
            {
              
                    // real value 
                    if (globalVar.iInterfaceBus > 0)
                    {
                        // A null bus reading skips the point without a warning.
                        if (globalVar.sMeasPower[2] != null)
                        {
                            powerPointCollection2.Add(new PowerPoint(double.Parse(globalVar.sMeasPower[2]), DateTime.Now));
                        }
                    }
                    else
                    {
                        iSimPointCount++;
                        powerPointCollection2.Add(new PowerPoint(double.Parse(globalVar.sSimMeasPower[2]), DateTime.Now));
                    }
                




            }

            catch (Exception error)
            {
                // The timer keeps running after a failed parse.
                ShowCollectionError(error);

            } // End of Catch
        }

        /// <summary>
        /// Adds one module 3 voltage point per tick, following the module 1 rules.
        /// </summary>
        private void updateVoltCollectionTimer3_Tick(object sender, EventArgs e)
        {
            try
            {
               
                    // real value 
                    if (globalVar.iInterfaceBus > 0)
                    {
                        // A null or non-numeric reading throws and is reported through
                        // ShowCollectionError.
                        voltagePointCollection3.Add(new VoltagePoint(double.Parse(globalVar.sMeasVolt[3]),DateTime.Now));
                    }
                    else
                    {
                        iSimPointCount++;
                        // The counter is raised before parsing, so failed ticks are counted too.
                        voltagePointCollection3.Add(new VoltagePoint(double.Parse(globalVar.sSimMeasVolt[3]), DateTime.Now));
                    }



            }

            catch (Exception error)
            {
                // The timer keeps running, so points resume once the reading parses again.
                ShowCollectionError(error);

            } // End of Catch
        }



    }
}
