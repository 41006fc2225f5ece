/*
 * Handles the window's button, check box and radio button events for load modules numbered 1 to 4,
 * most of which take the module number from the last character of the control's name. Setting
 * steps and the mode, level and sense buttons work module by module, and coupling can spread one
 * click over a group of modules. Changes reach the instrument as text written to
 * globalVar.iDeviceComm or through bus methods, and most handlers then call UpdateMainFrame for
 * the module. Bank (1 to 30) and state (1 to 5) are kept as two-digit text that the RECALL and
 * STORE commands read straight from their text boxes. Per-module logging ties a save-file path, a
 * log timer and a file writer together, with a globalVar created flag that OnClosing checks before
 * closing each writer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using System.Windows.Threading; 

using System.Management;
using System.Diagnostics.Eventing.Reader;

using System.Management.Instrumentation;

namespace SelneTra
{
    public partial class MainTab : Window
    {

        #region EVENTS
        //##################################################
        //############## TAB #1 EVENTS #####################
        //##################################################

        //TAB 1 INCREMENT/DECREMENT CONTROLS

        private void btnDecrement_Click(object sender, RoutedEventArgs e)
        {
            // The module number is the last character of the button's name, so "btnDecrement3"
            // gives 3. A name that does not end in a digit makes Int32.Parse throw, and this
            // scheme can only name modules 0 to 9.
            string tempName = (sender as Button).Name;
            string sNum = tempName.Substring(tempName.Length - 1);
            int iNum = Int32.Parse(sNum);

            // && binds tighter than ||, so this reads (3A and coupled-all and not module 4) or (3B
            // and coupled-all). On a coupled 3A, module 4 still steps alone. On a coupled 3B, a
            // click on any module, module 4 included, steps modules 1, 2 and 3.
            if (globalVar.sModelSeries == "3A" && globalVar.iAseriesCoupledAll == 1 && iNum != 4 ||
                globalVar.sModelSeries == "3B" && globalVar.iBseriesCoupledAll == 1)
            {
                DecrementSetting(1);
                DecrementSetting(2);
                DecrementSetting(3);
            }
            else
            {
                // Uncoupled models, and module 4 on a coupled 3A, step only the clicked module.
                DecrementSetting(iNum);   
            }
        }

        // Same channel and coupling rules as btnDecrement_Click
        private void btnIncrement_Click(object sender, RoutedEventArgs e)
        {
            ApplyToModules(ModuleOfSender(sender), IncrementSetting);
        }

        /// <summary>
        /// Steps module num's set value down by one resolution step of its current mode.
        /// </summary>
        private void DecrementSetting(int num)
        {
            StepSetting(num, -1);
        }

        /// <summary>
        /// Its single-int signature lets it be passed straight to ApplyToModules as the action run
        /// for each module.
        /// </summary>
        private void IncrementSetting(int num)
        {
            StepSetting(num, 1);
        }

        /// <summary>
        /// Moves the set value of the active level by one step of the mode's resolution.
        /// SetCurrentState clamps negatives to 0 and, in simulation, caps the current.
        /// </summary>
        private void StepSetting(int num, int iDirection)
        {
            // A new bus object is made for every step and kept in bmCmd.
            bmCmd = new BusClass.busMethods();
            string sModeName = ModeName(num);
            // CC resolution is the default step, so any mode name other than CR or LIN steps by
            // it.
            double dStep = globalVar.dCCresolution[num];
            if (sModeName == "CR")
                dStep = globalVar.dCRresolution[num];
            else if (sModeName == "LIN")
                dStep = globalVar.dLINresolution[num];

            double dValue;
            // The present set value is read back as text. If it does not parse as a number,
            // nothing is sent and UpdateMainFrame is not called.
            if (!double.TryParse(bmCmd.GetCurrentState(num.ToString(), sModeName), out dValue))
                return;
            // A pressed LVL button picks level index 1, otherwise 0, so the step is written to the
            // level in use and not to both levels.
            int iLevel = globalVar.bLVLIsButtonPressed[num] ? 1 : 0;
            // Worked example: value 2.50, CR resolution 0.01, direction -1 gives 2.49. The sum is
            // made in double and only then cast to float for the call.
            bmCmd.SetCurrentState(num.ToString(), sModeName, iLevel, (float)(dValue + iDirection * dStep));
            // This runs after the write, so the redraw follows the new value being sent.
            UpdateMainFrame(num);
        }

        /// <summary>
        /// Steps the mode code "0" CC, "1" CR, "2" LIN and back to CC, and sends the mode's name.
        /// </summary>
        private void btnMODE_Click(object sender, RoutedEventArgs e)
        {
            // A new command writer is made per click and kept in wrCommand, and the lambda below
            // uses it for every module in the group.
            wrCommand = new CommClass.procCommands();
            int iNum = ModuleOfSender(sender);
            // Coupled modules take module 1's next state, as btnLOAD_Click lines them up
            int iCode;
            // If the stored code does not parse, iCode stays 0 and the next code becomes "1".
            int.TryParse(globalVar.sMode[IsCoupled(iNum) ? 1 : iNum], out iCode);
            // Worked example: with three mode names, code "2" gives (2 + 1) % 3 = 0, which wraps
            // back to "0". The result is taken once, before the loop, so every module in the group
            // gets the same code even if their codes differed.
            string sNextMode = ((iCode + 1) % sModeNames.Length).ToString();
            ApplyToModules(iNum, num =>
            {
                // The new code is stored before ModeName(num) is called, so the MODE text is built
                // after the change.
                globalVar.sMode[num] = sNextMode;
                // Every write goes to the one globalVar.iDeviceComm, so each module gets its own
                // SetProperChan call just before its own command.
                SetProperChan(num.ToString());
                wrCommand.WriteData(globalVar.iDeviceComm, "MODE " + ModeName(num) + "\n");
                UpdateMainFrame(num);
            });
        }

        /// <summary>
        /// Toggles between level A (LOW) and B (HIGH); a pressed LVL button stands for HIGH.
        /// </summary>
        private void btnLEVEL_Click(object sender, RoutedEventArgs e)
        {
            wrCommand = new CommClass.procCommands();
            int iNum = ModuleOfSender(sender);
            // The new level is the inverse of the reference module's flag, taken once. A group
            // with mixed levels therefore ends up all HIGH or all LOW.
            bool bHigh = !globalVar.bLVLIsButtonPressed[IsCoupled(iNum) ? 1 : iNum];
            ApplyToModules(iNum, num =>
            {
                globalVar.bLVLIsButtonPressed[num] = bHigh;
                SetProperChan(num.ToString());
                // The text comes from the flag that was just set, so bHigh true sends "LEV HIGH\n"
                // and false sends "LEV LOW\n".
                wrCommand.WriteData(globalVar.iDeviceComm, globalVar.bLVLIsButtonPressed[num] ? "LEV HIGH\n" : "LEV LOW\n");
                UpdateMainFrame(num);
            });
        }

        // Only 3B models change SENS, so on 3A the button does nothing
        private void btnSense_Click(object sender, RoutedEventArgs e)
        {
            if (globalVar.sModelSeries == "3B")
            {
                int iNum = ModuleOfSender(sender);
                // As with level, one new sense value is taken from module 1 when coupled, or from
                // the clicked module otherwise, and every module in the group gets it.
                bool bSense = !globalVar.bSenseIsButtonPressed[IsCoupled(iNum) ? 1 : iNum];
                ApplyToModules(iNum, num => setSenseState(num, bSense));
            }
        }

        /// <summary>
        /// Switches every installed module's LOAD to the same state; loadIsOn is that state.
        /// </summary>
        private void btnAllLOAD_Click(object sender, RoutedEventArgs e)
        {
            wrCommand = new CommClass.procCommands();
            bmCmd = new BusClass.busMethods();
            // Remote mode is set on the bus before any module's load is changed.
            bmCmd.SetRemote();

            // The shared state flips once per click, for example false to true. Every installed
            // module is then driven to that state, whatever its own flag showed before.
            globalVar.loadIsOn = !globalVar.loadIsOn;
            // Modules are 1 to 4, and index 0 of the per-module arrays is not touched.
            for (int num = 1; num < 5; num++)
            {
                // Modules that are not installed are skipped and keep their flags.
                if (IsInstalled(num))
                {
                    // UpdateLoadOp switches the flag, so it is set to the opposite first
                    globalVar.bLdIsButtonPressed[num] = !globalVar.loadIsOn;
                    UpdateLoadOp(num);
                }
            }
        }

        private void LOCAL_Click(object sender, RoutedEventArgs e)
        {
            bmCmd = new BusClass.busMethods();
            // Local is set on the bus first, and ShowRemote(false) then updates the window.
            bmCmd.SetLocal();
            ShowRemote(false);
        }

        // INIT (3A only) reads each installed module's starting state again
        private void INIT_Click(object sender, RoutedEventArgs e)
        {
            // This uses the same 1 to 4 loop and installed check as btnAllLOAD_Click.
            for (int num = 1; num < 5; num++)
            {
                if (IsInstalled(num))
                    QueryInitState(num);
            }
        }

        // The code gives SYSTEM no action, like CONFIG and DYN
        private void btnSystem_Click(object sender, RoutedEventArgs e)
        {
        }

        public void btnStartStop_Click(object sender, RoutedEventArgs e)
        {
        }
        
        //##################################################
        //############## TAB #2 EVENTS #####################
        //##################################################
        private void btnShort_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void btnShort_Click(object sender, RoutedEventArgs e)
        {     
        }
        private void btnOPP_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void btnOPP_Click(object sender, RoutedEventArgs e)
        {
        }
        private void btnOCP_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void btnOCP_Click(object sender, RoutedEventArgs e)
        {
        }
        private void btnConfig_Click(object sender, RoutedEventArgs e)
        {
        }
        private void btnDYNsetting_Click(object sender, RoutedEventArgs e)
        {
        }
        private void btnLimit_Click(object sender, RoutedEventArgs e) //QUERY LIMIT
        {
            // A new GenericWin is made per click and kept in agCmd. Its limit query takes the
            // module number as text.
            agCmd = new GenericWin();
            string tempName = (sender as Button).Name;
            string sNum = tempName.Substring(tempName.Length - 1);  
            int nNum = Int32.Parse(sNum);
                        
            // Each branch passes the same digit as text, so "btnLimit2" queries "2". A final digit
            // outside 1 to 4 queries nothing, though UpdateMainFrame is still called with that
            // number.
            if (nNum == 1)
            {
                agCmd.QueryLimitSettings("1");
            }
            else if (nNum == 2)
            {
                agCmd.QueryLimitSettings("2");
            }
            else if (nNum == 3)
            {
                agCmd.QueryLimitSettings("3");
            }
            else if (nNum == 4)
            {
                agCmd.QueryLimitSettings("4");
            }
            // The module's frame is updated after the limit query has been issued.
            UpdateMainFrame(nNum);  
        }
        private void btnIncDec_MouseRightButtonDown(object sender, MouseButtonEventArgs e) //QUERY RES
        {
            // Right-click on a step button parses the name the same way as btnLimit_Click, but
            // asks for resolution settings and does not call UpdateMainFrame afterwards.
            agCmd = new GenericWin();
            string tempName = (sender as Button).Name;
            string sNum = tempName.Substring(tempName.Length - 1);
            int nNum = Int32.Parse(sNum);

            if (nNum == 1)
            {
                agCmd.QueryResSettings("1");
            }
            else if (nNum == 2)
            {
                agCmd.QueryResSettings("2");
            }
            else if (nNum == 3)
            {
                agCmd.QueryResSettings("3");
            }
            else if (nNum == 4)
            {
                agCmd.QueryResSettings("4");
            }
        }

        //##################################################
        //############## TAB #3 EVENTS #####################
        //##################################################

        private void btnBankInc_Click(object sender, RoutedEventArgs e)
        {
            // UInt32.Parse throws if the bank text is empty, has a minus sign or is not a number.
            uint iVal = UInt32.Parse(txtBank.Text);

            iVal = iVal + 1;
            // The bank is capped at 30, so "30" stays "30", while "04" becomes "05".
            if (iVal > 30)
            {
                iVal = 30;
            }
            // The "00" format keeps two digits, and that text is what RECALL and STORE copy into
            // their commands.
            txtBank.Text = iVal.ToString("00");    
        }
        private void btnBankDec_Click(object sender, RoutedEventArgs e)
        {
            uint iVal = UInt32.Parse(txtBank.Text);

            iVal = iVal - 1;
            // The bank floor is 1: "01" drops to 0 here and is raised back to 1.
            if (iVal < 1)
            {
                iVal = 1;
            }
            txtBank.Text = iVal.ToString("00");    
        }
        private void btnStateInc_Click(object sender, RoutedEventArgs e)
        {
            // The state text is parsed the same way as the bank box and is held in the range 1 to
            // 5.
            uint iVal = UInt32.Parse(txtState.Text);

            iVal = iVal + 1;
            if (iVal > 5)
            {
                iVal = 5;
            }
            //parse to radio button
            //turn all radio buttons off then turn on the correct one 

            rBtnState1.IsChecked = (iVal == 1);
            rBtnState2.IsChecked = (iVal == 2);
            rBtnState3.IsChecked = (iVal == 3);
            rBtnState4.IsChecked = (iVal == 4);
            rBtnState5.IsChecked = (iVal == 5);
            
            // Setting IsChecked from code raises Checked rather than Click, so stepping the state
            // only moves the selection. No RECALL is sent until a state radio button is clicked.
            txtState.Text = iVal.ToString("00");    
        }
        private void btnStateDec_Click(object sender, RoutedEventArgs e)
        {
            uint iVal = UInt32.Parse(txtState.Text);

            iVal = iVal - 1;
            // The state floor is 1, the same as for the bank, so "01" stays "01".
            if (iVal < 1)
            {
                iVal = 1;
            }

            //parse to radio button
            //turn all radio buttons off then turn on the correct one 

            rBtnState1.IsChecked = (iVal == 1);
            rBtnState2.IsChecked = (iVal == 2);
            rBtnState3.IsChecked = (iVal == 3);
            rBtnState4.IsChecked = (iVal == 4);
            rBtnState5.IsChecked = (iVal == 5);

            txtState.Text = iVal.ToString("00");    
        }
        private void rBtnState_Click(object sender, RoutedEventArgs e)
        {
            // A new command object is created on each click and kept in wrCommand.
            wrCommand = new CommClass.procCommands();
            string tcmd, tempName, sNum;
            int iState;
            //reset radio buttons
            tempName = (sender as RadioButton).Name;
            // Each radio button is set from the sender's name, so after this only the clicked one
            // is checked.
            rBtnState1.IsChecked = (tempName == "rBtnState1");
            rBtnState2.IsChecked = (tempName == "rBtnState2");
            rBtnState3.IsChecked = (tempName == "rBtnState3");
            rBtnState4.IsChecked = (tempName == "rBtnState4");
            rBtnState5.IsChecked = (tempName == "rBtnState5");

            // The last character of "rBtnState1" to "rBtnState5" gives the state number 1 to 5.
            sNum = tempName.Substring(tempName.Length - 1);
            iState = Int32.Parse(sNum);
            // The text box is padded, so 3 shows as "03", matching what the state step buttons
            // write.
            txtState.Text = iState.ToString("00");

            // State 3 with bank text "07" gives "RECALL 3, 07\n". The state is sent unpadded from
            // iState, and the bank is sent as the text box shows it.
            tcmd = "RECALL " + iState.ToString() + ", " + txtBank.Text + "\n";
            wrCommand.WriteData(globalVar.iDeviceComm, tcmd);
        }

        //##################################################
        //############## TAB #4 EVENTS #####################
        //##################################################

        //##################################################
        //############## TAB #5 EVENTS #####################
        //##################################################

        //##################################################
        //############## MAIN MENU EVENTS ##################
        //##################################################

        #region UNUSED MAIN MENU
        #region UNUSED1
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
        }
        private void menuEmulLoadLast(object sender, RoutedEventArgs e)
        {
        }

        private void btnStoreBankState_Click(object sender, RoutedEventArgs e)
        {
            // A new command writer is made per click and kept in wrCommand.
            wrCommand = new CommClass.procCommands();
            string tempBank = txtBank.Text;
            string tempState = txtState.Text;
            // Both values are taken from the text boxes as shown, so state "03" and bank "07" give
            // "STORE 03, 07\n". RECALL, by contrast, sends the state unpadded.
            string tcmd = "STORE " + tempState + ", " + tempBank + "\n";
            wrCommand.WriteData(globalVar.iDeviceComm, tcmd);
        }

        #endregion
        #endregion

        #endregion

        private void MainTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void btnDIMsettings_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnDIM_Click(object sender, RoutedEventArgs e)
        {

        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // A writer is closed only when its created flag says it was opened. The plain, A and B
            // sets each cover modules 1 to 4.
            if (globalVar.bFileNameCreated[1])
            {
                fileWriteObj1.Close();
            }
            if (globalVar.bFileNameCreated[2])
            {
                fileWriteObj2.Close();
            }
            if (globalVar.bFileNameCreated[3])
            {
                fileWriteObj3.Close();
            }
            if (globalVar.bFileNameCreated[4])
            {
                fileWriteObj4.Close();
            }
            if (globalVar.bFileNameCreatedA[1])
            {
                fileWriteObj1A.Close();
            }
            if (globalVar.bFileNameCreatedA[2])
            {
                fileWriteObj2A.Close();
            }
            if (globalVar.bFileNameCreatedA[3])
            {
                fileWriteObj3A.Close();
            }
            if (globalVar.bFileNameCreatedA[4])
            {
                fileWriteObj4A.Close();
            }
            if (globalVar.bFileNameCreatedB[1])
            {
                fileWriteObj1B.Close();
            }
            if (globalVar.bFileNameCreatedB[2])
            {
                fileWriteObj2B.Close();
            }
            if (globalVar.bFileNameCreatedB[3])
            {
                fileWriteObj3B.Close();
            }
            if (globalVar.bFileNameCreatedB[4])
            {
                fileWriteObj4B.Close();
            }

            // All twelve log timers and the four macro timers are stopped here whether or not any
            // of them was started.
            logToFile1.Stop();
            logToFile2.Stop();
            logToFile3.Stop();
            logToFile4.Stop();

            logToFile1A.Stop();
            logToFile2A.Stop();
            logToFile3A.Stop();
            logToFile4A.Stop();

            logToFile1B.Stop();
            logToFile2B.Stop();
            logToFile3B.Stop();
            logToFile4B.Stop();

            loopCommandMacroTimer1.Stop();
            loopCommandMacroTimer2.Stop();
            loopCommandMacroTimer3.Stop();
            loopCommandMacroTimer4.Stop();

            if (globalVar.sModuleDesc != "NULL") //this condition is set to NULL when instruments are disconnected
            {
                // The sixteen collection timers, four per module, are stopped only inside this
                // check.
                updateVoltCollectionTimer1.Stop();
                updateCurrCollectionTimer1.Stop();
                updateVaCollectionTimer1.Stop();
                updatePowerCollectionTimer1.Stop();

                updateVoltCollectionTimer2.Stop();
                updateCurrCollectionTimer2.Stop();
                updateVaCollectionTimer2.Stop();
                updatePowerCollectionTimer2.Stop();

                updateVoltCollectionTimer3.Stop();
                updateCurrCollectionTimer3.Stop();
                updateVaCollectionTimer3.Stop();
                updatePowerCollectionTimer3.Stop();

                updateVoltCollectionTimer4.Stop();
                updateCurrCollectionTimer4.Stop();
                updateVaCollectionTimer4.Stop();
                updatePowerCollectionTimer4.Stop();
            }


            // CloseTabWindow runs after every writer and timer above has been handled and before
            // base.OnClosing. e.Cancel is not set here, so closing goes ahead.
            CloseTabWindow();
            base.OnClosing(e);

        }

        private void pStxtVoltS1_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Starts or stops module n's four collection timers together, and enables the log check
        /// box only while they are started. Logging can therefore be switched on only while that
        /// module's charting runs, and an n outside 1 to 4 changes nothing.
        /// </summary>
        private void SetChartingState(int n, bool state)
        {
            if (state)
            {
                if (n == 1)
                {
                    updateVoltCollectionTimer1.Start();
                    updateCurrCollectionTimer1.Start();
                    updateVaCollectionTimer1.Start();
                    updatePowerCollectionTimer1.Start();
                    chkLogDataFile1.IsEnabled = true;
                }
                else if (n == 2)
                {
                    updateVoltCollectionTimer2.Start();
                    updateCurrCollectionTimer2.Start();
                    updateVaCollectionTimer2.Start();
                    updatePowerCollectionTimer2.Start();
                    chkLogDataFile2.IsEnabled = true;
                }
                else if (n == 3)
                {
                    updateVoltCollectionTimer3.Start();
                    updateCurrCollectionTimer3.Start();
                    updateVaCollectionTimer3.Start();
                    updatePowerCollectionTimer3.Start();
                    chkLogDataFile3.IsEnabled = true;
                }
                else if (n == 4)
                {
                    updateVoltCollectionTimer4.Start();
                    updateCurrCollectionTimer4.Start();
                    updateVaCollectionTimer4.Start();
                    updatePowerCollectionTimer4.Start();
                    chkLogDataFile4.IsEnabled = true;
                }
            }
            else
            {
                if (n == 1)
                {
                    updateVoltCollectionTimer1.Stop();
                    updateCurrCollectionTimer1.Stop();
                    updateVaCollectionTimer1.Stop();
                    updatePowerCollectionTimer1.Stop();
                    chkLogDataFile1.IsEnabled = false;
                }
                else if (n == 2)
                {
                    updateVoltCollectionTimer2.Stop();
                    updateCurrCollectionTimer2.Stop();
                    updateVaCollectionTimer2.Stop();
                    updatePowerCollectionTimer2.Stop();
                     chkLogDataFile2.IsEnabled = false;
                }
                else if (n == 3)
                {
                    updateVoltCollectionTimer3.Stop();
                    updateCurrCollectionTimer3.Stop();
                    updateVaCollectionTimer3.Stop();
                    updatePowerCollectionTimer3.Stop();
                    chkLogDataFile3.IsEnabled = false;
                }
                else if (n == 4)
                {
                    updateVoltCollectionTimer4.Stop();
                    updateCurrCollectionTimer4.Stop();
                    updateVaCollectionTimer4.Stop();
                    updatePowerCollectionTimer4.Stop();
                    chkLogDataFile4.IsEnabled = false;
                }
            }
        }


        private void logDataToFile_Click(object sender, RoutedEventArgs e)
        {
            // QueryChannel is given the check box's name and returns ch, which picks one of the
            // four branches below. model is not read here.
            string tempName = (sender as CheckBox).Name;
            dmCmd = new DisplayClass.displayMethods();
            int ch;
            String model;
            dmCmd.QueryChannel(tempName, out ch, out model);

            if (ch == 1)
            {
                // IsChecked is a bool?, so an indeterminate (null) state takes the stop branch.
                if (chkLogDataFile1.IsChecked == true)
                {
                    // parse TextBox update timer
                    int interval = Int32.Parse(txtInterval1.Text);
                    // The interval text is whole seconds, so "5" gives a 5 s tick. Int32.Parse
                    // throws on text that is not a whole number.
                    logToFile1.Interval = new TimeSpan(0, 0, interval);
                    logToFile1.Start();
                    // The interval box is locked while logging runs, so its text cannot drift from
                    // the timer's interval.
                    txtInterval1.IsEnabled = false;
                }
                else
                {
                    // stop update timer
                    logToFile1.Stop();
                    // Stopping closes the writer and clears its created flag, which keeps
                    // OnClosing from closing it a second time.
                    fileWriteObj1.Close();
                    globalVar.bFileNameCreated[1] = false;
                    txtInterval1.IsEnabled = true;
                }
            }
            else if (ch == 2)
            {
                // Modules 2 to 4 repeat module 1's steps, each with its own timer, writer, created
                // flag and interval box.
                if (chkLogDataFile2.IsChecked == true)
                {
                    // parse TextBox update timer
                    int interval = Int32.Parse(txtInterval2.Text);
                    logToFile2.Interval = new TimeSpan(0, 0, interval);
                    logToFile2.Start();
                    txtInterval2.IsEnabled = false;
                }
                else
                {
                    // stop update timer
                    logToFile2.Stop();
                    fileWriteObj2.Close();
                    globalVar.bFileNameCreated[2] = false;
                    txtInterval2.IsEnabled = true;
                }
            }
            else if (ch == 3)
            {
                if (chkLogDataFile3.IsChecked == true)
                {
                    // parse TextBox update timer
                    int interval = Int32.Parse(txtInterval3.Text);
                    logToFile3.Interval = new TimeSpan(0, 0, interval);
                    logToFile3.Start();
                    txtInterval3.IsEnabled = false;
                }
                else
                {
                    // stop update timer
                    logToFile3.Stop();
                    fileWriteObj3.Close();
                    globalVar.bFileNameCreated[3] = false;
                    txtInterval3.IsEnabled = true;
                }
            }
            else if (ch == 4)
            {
                if (chkLogDataFile4.IsChecked == true)
                {
                    // parse TextBox update timer
                    int interval = Int32.Parse(txtInterval4.Text);
                    logToFile4.Interval = new TimeSpan(0, 0, interval);
                    logToFile4.Start();
                    txtInterval4.IsEnabled = false;
                }
                else
                {
                    // stop update timer
                    logToFile4.Stop();
                    fileWriteObj4.Close();
                    globalVar.bFileNameCreated[4] = false;
                    txtInterval4.IsEnabled = true;
                }
            }

        }

        private void dataFileBrowse_Click(object sender, RoutedEventArgs e)
        {
            string tempName = (sender as Button).Name;
            dmCmd = new DisplayClass.displayMethods();
            int ch;
            String model;
            // As in logDataToFile_Click, ch comes from the button's name and selects which
            // module's path is set.
            dmCmd.QueryChannel(tempName, out ch, out model);

            if (ch == 1)
            {



                // Configure save file dialog box
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                // The dialog only picks a path. No file is opened or created in this handler.
                dlg.DefaultExt = ".txt"; // Default file extension
                // Filter entries are label|pattern pairs, with text files listed first and all
                // files second.
                dlg.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*"; // Filter files by extension
                dlg.Title = "Select a .txt File";

                // Show save file dialog box
                Nullable<bool> result = dlg.ShowDialog();
                // Process save file dialog box results
                if (result == true)
                {
                    // ShowDialog returns true only for OK. On cancel or close, the stored path and
                    // the text box stay as they were.
                    globalVar.sPathFileName[1] = dlg.FileName;
                    txtPathFileName1.Text = globalVar.sPathFileName[1];
                    // The caret and scroll move to the end of the text, so the file name is in
                    // view rather than the start of a long folder path.
                    txtPathFileName1.CaretIndex = txtPathFileName1.Text.Length;
                    var rect = txtPathFileName1.GetRectFromCharacterIndex(txtPathFileName1.CaretIndex);
                    txtPathFileName1.ScrollToHorizontalOffset(rect.Right);

                }
            }




            else if (ch == 2)
            {
                // Configure save file dialog box
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                // Modules 2 to 4 show the same dialog and store the result in their own
                // sPathFileName slot and text box.
                dlg.DefaultExt = ".txt"; // Default file extension
                dlg.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*"; // Filter files by extension
                dlg.Title = "Select a .txt File";

                // Show save file dialog box
                Nullable<bool> result = dlg.ShowDialog();
                // Process save file dialog box results
                if (result == true)
                {
                    globalVar.sPathFileName[2] = dlg.FileName;
                    txtPathFileName2.Text = globalVar.sPathFileName[2];
                    txtPathFileName2.CaretIndex = txtPathFileName2.Text.Length;
                    var rect = txtPathFileName2.GetRectFromCharacterIndex(txtPathFileName2.CaretIndex);
                    txtPathFileName2.ScrollToHorizontalOffset(rect.Right);

                }
            }



            else if (ch == 3)
            {
                // Configure save file dialog box
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.DefaultExt = ".txt"; // Default file extension
                dlg.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*"; // Filter files by extension
                dlg.Title = "Select a .txt File";
                // Show save file dialog box
                Nullable<bool> result = dlg.ShowDialog();
                // Process save file dialog box results
                if (result == true)
                {
                    globalVar.sPathFileName[3] = dlg.FileName;
                    txtPathFileName3.Text = globalVar.sPathFileName[3];
                    txtPathFileName3.CaretIndex = txtPathFileName3.Text.Length;
                    var rect = txtPathFileName3.GetRectFromCharacterIndex(txtPathFileName3.CaretIndex);
                    txtPathFileName3.ScrollToHorizontalOffset(rect.Right);

                }
            }




            else if (ch == 4)
            {
                // Configure save file dialog box
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.DefaultExt = ".txt"; // Default file extension
                dlg.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*"; // Filter files by extension
                dlg.Title = "Select a .txt File";

                // Show save file dialog box
                Nullable<bool> result = dlg.ShowDialog();
                // Process save file dialog box results
                if (result == true)
                {
                    globalVar.sPathFileName[4] = dlg.FileName;
                    txtPathFileName4.Text = globalVar.sPathFileName[4];
                    txtPathFileName4.CaretIndex = txtPathFileName4.Text.Length;
                    var rect = txtPathFileName4.GetRectFromCharacterIndex(txtPathFileName4.CaretIndex);
                    txtPathFileName4.ScrollToHorizontalOffset(rect.Right);
                }
            }
        }

        private void LoadAllComboChans()
        {
            try
            {
                // Each module has an A and a B channel combo, each listing "CH. A" then "CH. B". A
                // starts on index 0 and B on index 1, so each pair begins on different channels.
                comboToggleChan1A.Items.Add("CH. A");
                comboToggleChan1A.Items.Add("CH. B");
                
                comboToggleChan1B.Items.Add("CH. A");
                comboToggleChan1B.Items.Add("CH. B");

                comboToggleChan1A.SelectedIndex = 0;
                comboToggleChan1B.SelectedIndex = 1;

                comboToggleChan2A.Items.Add("CH. A");
                comboToggleChan2A.Items.Add("CH. B");

                comboToggleChan2B.Items.Add("CH. A");
                comboToggleChan2B.Items.Add("CH. B");

                comboToggleChan2A.SelectedIndex = 0;
                comboToggleChan2B.SelectedIndex = 1;

                comboToggleChan3A.Items.Add("CH. A");
                comboToggleChan3A.Items.Add("CH. B");

                comboToggleChan3B.Items.Add("CH. A");
                comboToggleChan3B.Items.Add("CH. B");

                comboToggleChan3A.SelectedIndex = 0;
                comboToggleChan3B.SelectedIndex = 1;

                comboToggleChan4A.Items.Add("CH. A");
                comboToggleChan4A.Items.Add("CH. B");

                comboToggleChan4B.Items.Add("CH. A");
                comboToggleChan4B.Items.Add("CH. B");

                comboToggleChan4A.SelectedIndex = 0;
                comboToggleChan4B.SelectedIndex = 1;

                // Measurement 1
                ocomboToggleChan1A.Items.Add("CH. A");
                ocomboToggleChan1A.Items.Add("CH. B");

                ocomboToggleChan1B.Items.Add("CH. A");
                ocomboToggleChan1B.Items.Add("CH. B");

                // The o-prefixed and t-prefixed sets repeat the same two entries and the same
                // default indices as the first set.
                ocomboToggleChan1A.SelectedIndex = 0;
                ocomboToggleChan1B.SelectedIndex = 1;

                ocomboToggleChan2A.Items.Add("CH. A");
                ocomboToggleChan2A.Items.Add("CH. B");

                ocomboToggleChan2B.Items.Add("CH. A");
                ocomboToggleChan2B.Items.Add("CH. B");

                ocomboToggleChan2A.SelectedIndex = 0;
                ocomboToggleChan2B.SelectedIndex = 1;

                ocomboToggleChan3A.Items.Add("CH. A");
                ocomboToggleChan3A.Items.Add("CH. B");

                ocomboToggleChan3B.Items.Add("CH. A");
                ocomboToggleChan3B.Items.Add("CH. B");

                ocomboToggleChan3A.SelectedIndex = 0;
                ocomboToggleChan3B.SelectedIndex = 1;

                ocomboToggleChan4A.Items.Add("CH. A");
                ocomboToggleChan4A.Items.Add("CH. B");

                ocomboToggleChan4B.Items.Add("CH. A");
                ocomboToggleChan4B.Items.Add("CH. B");

                ocomboToggleChan4A.SelectedIndex = 0;
                ocomboToggleChan4B.SelectedIndex = 1;

                // Measurement 2
                tcomboToggleChan1A.Items.Add("CH. A");
                tcomboToggleChan1A.Items.Add("CH. B");

                tcomboToggleChan1B.Items.Add("CH. A");
                tcomboToggleChan1B.Items.Add("CH. B");

                tcomboToggleChan1A.SelectedIndex = 0;
                tcomboToggleChan1B.SelectedIndex = 1;

                tcomboToggleChan2A.Items.Add("CH. A");
                tcomboToggleChan2A.Items.Add("CH. B");

                tcomboToggleChan2B.Items.Add("CH. A");
                tcomboToggleChan2B.Items.Add("CH. B");

                tcomboToggleChan2A.SelectedIndex = 0;
                tcomboToggleChan2B.SelectedIndex = 1;

                tcomboToggleChan3A.Items.Add("CH. A");
                tcomboToggleChan3A.Items.Add("CH. B");

                tcomboToggleChan3B.Items.Add("CH. A");
                tcomboToggleChan3B.Items.Add("CH. B");

                tcomboToggleChan3A.SelectedIndex = 0;
                tcomboToggleChan3B.SelectedIndex = 1;

                tcomboToggleChan4A.Items.Add("CH. A");
                tcomboToggleChan4A.Items.Add("CH. B");

                tcomboToggleChan4B.Items.Add("CH. A");
                tcomboToggleChan4B.Items.Add("CH. B");

                tcomboToggleChan4A.SelectedIndex = 0;
                tcomboToggleChan4B.SelectedIndex = 1;
            }

            catch (Exception ex)
            {
                // An exception is shown in a message box, and the combos after the failing one
                // stay unfilled. Items.Add appends, so a second call would list each entry twice.
                MessageBox.Show(ex.Message);
            }

        }

        private void LoadAllComboColors()
        {


            try
            {
                //COLORS TAB 3, TAB 4, TAB 5
                comboChartColor1.Items.Add("Color");
                // Every chart color box gets the same eight entries in the same order, with
                // "Color" at index 0.
                comboChartColor1.Items.Add("Default");
                comboChartColor1.Items.Add("Custom Background");
                comboChartColor1.Items.Add("Custom Header");
                comboChartColor1.Items.Add("Custom Voltage Trace");
                comboChartColor1.Items.Add("Custom Current Trace");
                comboChartColor1.Items.Add("Custom App Power Trace");
                comboChartColor1.Items.Add("Custom Power Trace");

                comboChartColor2.Items.Add("Color");
                comboChartColor2.Items.Add("Default");
                comboChartColor2.Items.Add("Custom Background");
                comboChartColor2.Items.Add("Custom Header");
                comboChartColor2.Items.Add("Custom Voltage Trace");
                comboChartColor2.Items.Add("Custom Current Trace");
                comboChartColor2.Items.Add("Custom App Power Trace");
                comboChartColor2.Items.Add("Custom Power Trace");

                comboChartColor3.Items.Add("Color");
                comboChartColor3.Items.Add("Default");
                comboChartColor3.Items.Add("Custom Background");
                comboChartColor3.Items.Add("Custom Header");
                comboChartColor3.Items.Add("Custom Voltage Trace");
                comboChartColor3.Items.Add("Custom Current Trace");
                comboChartColor3.Items.Add("Custom App Power Trace");
                comboChartColor3.Items.Add("Custom Power Trace");

                comboChartColor4.Items.Add("Color");
                comboChartColor4.Items.Add("Default");
                comboChartColor4.Items.Add("Custom Background");
                comboChartColor4.Items.Add("Custom Header");
                comboChartColor4.Items.Add("Custom Voltage Trace");
                comboChartColor4.Items.Add("Custom Current Trace");
                comboChartColor4.Items.Add("Custom App Power Trace");
                comboChartColor4.Items.Add("Custom Power Trace");

                // Index 0 is selected, so each box starts on the "Color" entry.
                comboChartColor1.SelectedIndex = 0;
                comboChartColor2.SelectedIndex = 0;
                comboChartColor3.SelectedIndex = 0;
                comboChartColor4.SelectedIndex = 0;
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Fills the o-prefixed color boxes with the same eight entries and the same index 0
        /// default as LoadAllComboColors.
        /// </summary>
        private void oLoadAllComboColors()
        {


            try
            {
                //COLORS TAB 3, TAB 4, TAB 5
                ocomboChartColor1.Items.Add("Color");
                ocomboChartColor1.Items.Add("Default");
                ocomboChartColor1.Items.Add("Custom Background");
                ocomboChartColor1.Items.Add("Custom Header");
                ocomboChartColor1.Items.Add("Custom Voltage Trace");
                ocomboChartColor1.Items.Add("Custom Current Trace");
                ocomboChartColor1.Items.Add("Custom App Power Trace");
                ocomboChartColor1.Items.Add("Custom Power Trace");

                ocomboChartColor2.Items.Add("Color");
                ocomboChartColor2.Items.Add("Default");
                ocomboChartColor2.Items.Add("Custom Background");
                ocomboChartColor2.Items.Add("Custom Header");
                ocomboChartColor2.Items.Add("Custom Voltage Trace");
                ocomboChartColor2.Items.Add("Custom Current Trace");
                ocomboChartColor2.Items.Add("Custom App Power Trace");
                ocomboChartColor2.Items.Add("Custom Power Trace");

                ocomboChartColor3.Items.Add("Color");
                ocomboChartColor3.Items.Add("Default");
                ocomboChartColor3.Items.Add("Custom Background");
                ocomboChartColor3.Items.Add("Custom Header");
                ocomboChartColor3.Items.Add("Custom Voltage Trace");
                ocomboChartColor3.Items.Add("Custom Current Trace");
                ocomboChartColor3.Items.Add("Custom App Power Trace");
                ocomboChartColor3.Items.Add("Custom Power Trace");

                ocomboChartColor4.Items.Add("Color");
                ocomboChartColor4.Items.Add("Default");
                ocomboChartColor4.Items.Add("Custom Background");
                ocomboChartColor4.Items.Add("Custom Header");
                ocomboChartColor4.Items.Add("Custom Voltage Trace");
                ocomboChartColor4.Items.Add("Custom Current Trace");
                ocomboChartColor4.Items.Add("Custom App Power Trace");
                ocomboChartColor4.Items.Add("Custom Power Trace");

                ocomboChartColor1.SelectedIndex = 0;
                ocomboChartColor2.SelectedIndex = 0;
                ocomboChartColor3.SelectedIndex = 0;
                ocomboChartColor4.SelectedIndex = 0;
            }

            catch (Exception ex)
            {
                // As in the other loaders, an error stops filling at that point and its message is
                // shown.
                MessageBox.Show(ex.Message);
            }

        }
    }
}
