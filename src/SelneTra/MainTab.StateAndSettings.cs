/*
 * Keeps the main window's module displays in step with the shared state in globalVar, and saves
 * that state to the registry when the window closes. QueryInitState fills the mode code and the
 * LOAD, LVL and SENSE flags of one slot, from instrument replies on a real bus or from the values
 * already in globalVar in simulation, then calls UpdateMainFrame. UpdateMainFrame paints the Main
 * Frame controls and the LVL twins, and ShowOnEveryTab then copies the Main Frame brushes to the
 * same-numbered controls on the other tabs. Controls are found by a name prefix plus the module
 * digit, and missing ones are mostly skipped. Both close paths send LOCAL, close the connection,
 * write the registry sections and open a new MainWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
namespace SelneTra
{
    /// <summary>
    /// Interaction logic for the main window, which MainTab.Layout.cs builds in code
    /// </summary>
    public partial class MainTab : Window
    {
        /// <summary>
        /// Sends "CHAN n" to select the module for the queries and writes that follow; any value
        /// other than "1" to "4" sends nothing, so callers must pass the slot as a single digit
        /// string.
        /// </summary>
        private void SetProperChan(string module)
        {
            if (module == "1")
            {
                wrCommand.WriteData(globalVar.iDeviceComm, "CHAN 1\n");
            }
            else if (module == "2")
            {
                wrCommand.WriteData(globalVar.iDeviceComm, "CHAN 2\n");
            }
            else if (module == "3")
            {
                wrCommand.WriteData(globalVar.iDeviceComm, "CHAN 3\n");
            }
            else if (module == "4")
            {
                wrCommand.WriteData(globalVar.iDeviceComm, "CHAN 4\n");
            }
         
        }
        #region Module state

        // sMode holds the codes "0" CC, "1" CR and "2" LIN
        private static readonly string[] sModeNames = { "CC", "CR", "LIN" };

        /// <summary>
        /// Brings slot chan in line with the instrument, or with the simulation state restored
        /// from the registry, and loads its step sizes. Runs from LoadModules before the chart
        /// timers and the simulated set values exist.
        /// </summary>
        private void QueryInitState(int chan)
        {
            // A fresh command object replaces the wrCommand field on every call, as the close
            // handlers also do.
            wrCommand = new CommClass.procCommands();
            // A bus value of 0 is the simulation interface, so nothing is queried and the flags
            // and mode keep whatever globalVar already holds for this slot.
            if (globalVar.iInterfaceBus > 0)
            {
                // The channel must be selected first, or the four queries below would report on
                // whichever module was selected last.
                SetProperChan(chan.ToString());
                // No reply leaves "NULL", which SaveInitialSetup stores as "0"
                string sReply = wrCommand.QueryData(globalVar.iDeviceComm, "MODE?\n");
                // The match ignores case: "cr" becomes "CR" at index 1 and is stored as "1", while
                // an unlisted reply such as "CV" gives -1 and is kept as the raw text.
                int iCode = Array.IndexOf(sModeNames, sReply.ToUpper());
                globalVar.sMode[chan] = (sReply == "") ? "NULL" : (iCode >= 0 ? iCode.ToString() : sReply);
                // Only a reply of exactly "1" sets a flag; "0", "ON", or an empty reply all leave
                // it false.
                globalVar.bLdIsButtonPressed[chan] = wrCommand.QueryData(globalVar.iDeviceComm, "LOAD?\n") == "1";
                globalVar.bLVLIsButtonPressed[chan] = wrCommand.QueryData(globalVar.iDeviceComm, "LEV?\n") == "1";
                globalVar.bSenseIsButtonPressed[chan] = wrCommand.QueryData(globalVar.iDeviceComm, "SENS?\n") == "1";
            }
            // Runs on both the simulated and the real interface, so the step sizes for the slot
            // are loaded even when no instrument is attached.
            new RegClass.registryCall().getRegResolution(chan.ToString());
            // Painting here lets the freshly queried state appear at once.
            UpdateMainFrame(chan);
        }

        /// <summary>
        /// Shows module num's mode with its set value and unit, and paints its LOAD button and
        /// LEDs. num outside 1 to 4 is ignored.
        /// </summary>
        private void UpdateMainFrame(int num)
        {
            // Slot 0 and any value above 4 fall outside the globalVar arrays the display uses, so
            // they return without touching the window.
            if (num < 1 || num > 4)
                return;
            // Both helper fields are replaced with new instances on each refresh.
            bmCmd = new BusClass.busMethods();
            dmCmd = new DisplayClass.displayMethods();
            string sModeName = ModeName(num);
            string sValue;
            try
            {
                // Any exception from the lookup becomes an empty value, so the label still shows
                // the mode name and unit.
                sValue = bmCmd.GetCurrentState(num.ToString(), sModeName);
            }
            catch (Exception)
            {
                // The simulated set values are not loaded yet, or the reply is no number
                sValue = "";
            }
            // The mode name and the value are separated by two spaces, for example "CC  1.500 "
            // followed by the unit that GetModeUnit returns for CC.
            string sText = sModeName + "  " + sValue + " " + dmCmd.GetModeUnit(sModeName);
            // The same text goes to the Main Frame label and to its "S" and "w" prefixed twins;
            // SetLabel skips any name the window does not contain.
            SetLabel("lblModeS" + num, sText);
            SetLabel("SlblModeS" + num, sText);
            SetLabel("wLblModeS" + num, sText);

            // One brush is shared by all three LVL LEDs: green when the level flag is set, light
            // grey otherwise.
            Brush lvlFill = HexBrush(globalVar.bLVLIsButtonPressed[num] ? "#00b400" : "#c3c3c3");
            SetFill("ledLVL" + num, lvlFill);
            SetFill("SledLVL" + num, lvlFill);
            SetFill("wledLVL" + num, lvlFill);
            // Only the Main Frame SENSE LED is painted here; ShowOnEveryTab copies its fill to the
            // module tab LED.
            SetFill("ledSense" + num, HexBrush(globalVar.bSenseIsButtonPressed[num] ? "#00b400" : "#c3c3c3"));
            // Yellow marks a load that is on, as in UpdateLoadOp
            Button load = (Button)FindName("btnLOAD" + num);
            load.Background = HexBrush(globalVar.bLdIsButtonPressed[num] ? "#ffff00" : "#727272");
            load.Foreground = HexBrush(globalVar.bLdIsButtonPressed[num] ? "#a2a2a2" : "#ffffff");
            // Must come after the painting above, because it copies the brushes just set rather
            // than recomputing them.
            ShowOnEveryTab(num);
        }

        /// <summary>
        /// The module tab's LOAD button and SENSE LED and the chassis tab's LOAD button show what
        /// the Main Frame's show.
        /// </summary>
        private void ShowOnEveryTab(int num)
        {
            // The Main Frame button and LED are the source, so without either one the twins are
            // left as they are.
            Button load = FindName("btnLOAD" + num) as Button;
            Shape sense = FindName("ledSense" + num) as Shape;
            if (load == null || sense == null)
                return;
            // The "S" button is on the module tab and the "w" button on the chassis tab; each one
            // that exists gets the same brush objects as the Main Frame button.
            foreach (string sName in new[] { "SbtnLOAD", "wbtnLOAD" })
            {
                Button twin = FindName(sName + num) as Button;
                if (twin != null)
                {
                    twin.Background = load.Background;
                    twin.Foreground = load.Foreground;
                }
            }
            // SledSense is the only SENSE LED copied.
            SetFill("SledSense" + num, sense.Fill);
        }

        /// <summary>
        /// busMethods calls this on a new MainTab, so the REM labels are set on the main window the
        /// user sees.
        /// </summary>
        public void SetRemoteDisplay()
        {
            // Every open window is checked because the instance this is called on may not be the
            // one on screen; hidden MainTab windows are not repainted.
            foreach (Window window in Application.Current.Windows)
            {
                MainTab mainTab = window as MainTab;
                if (mainTab != null && mainTab.IsVisible)
                    mainTab.ShowRemote(globalVar.bRemoteState);
            }
        }

        private void ShowRemote(bool bRemote)
        {
            for (int num = 1; num < 5; num++)
            {
                // A label reads "REM" only while remote is on and the slot holds a module;
                // otherwise it is cleared, so turning remote off also blanks any earlier "REM".
                string sText = (bRemote && IsInstalled(num)) ? "REM" : "";
                SetLabel("lblREMs" + num, sText);
                SetLabel("SlblREMs" + num, sText);
                SetLabel("wLblREMs" + num, sText);
            }
        }

        /// <summary>
        /// Runs a module action as btnDecrement_Click does: on modules 1 to 3 together when they
        /// are coupled, otherwise on module num alone.
        /// </summary>
        private void ApplyToModules(int num, Action<int> moduleAction)
        {
            // When coupled, the passed num is not used: the action runs on 1, 2 and 3 in that
            // order, even if the button belongs to module 2 or 3.
            if (IsCoupled(num))
            {
                moduleAction(1);
                moduleAction(2);
                moduleAction(3);
            }
            else
            {
                moduleAction(num);
            }
        }

        // True when a button of module num acts on modules 1 to 3 together
        private bool IsCoupled(int num)
        {
            // && binds tighter than ||, so this reads as (3A, A coupling on, num not 4) or (3B, B
            // coupling on). In the 3A series module 4 always acts alone, while in the 3B series
            // the coupling test does not look at num.
            return globalVar.sModelSeries == "3A" && globalVar.iAseriesCoupledAll == 1 && num != 4 ||
                globalVar.sModelSeries == "3B" && globalVar.iBseriesCoupledAll == 1;
        }

        /// <summary>
        /// The module is the last digit of the control's name, or of its panel's name for the
        /// chassis buttons kept in no numbered field.
        /// </summary>
        private int ModuleOfSender(object sender)
        {
            // For example, "btnLOAD3" gives 3, and an unnamed control inside a panel named
            // "panel2" gives 2.
            FrameworkElement element = (FrameworkElement)sender;
            string sName = element.Name;
            // If the control's own name ends in a digit the parent is never read; otherwise the
            // parent must be a named FrameworkElement ending in a digit, or the cast or int.Parse
            // throws.
            if (sName == "" || !char.IsDigit(sName[sName.Length - 1]))
                sName = ((FrameworkElement)element.Parent).Name;
            return int.Parse(sName.Substring(sName.Length - 1));
        }

        // Any code other than "0", "1" or "2" counts as CC
        private string ModeName(int num)
        {
            int iCode;
            // A code that is not a number, such as "NULL", or one out of range, such as "-1" or
            // "5", falls back to 0, so the display shows CC.
            if (!int.TryParse(globalVar.sMode[num], out iCode) || iCode < 0 || iCode > 2)
                iCode = 0;
            return sModeNames[iCode];
        }

        private bool IsInstalled(int num)
        {
            string model = globalVar.sModelStr[num];
            // A slot counts as empty when its model string is null, empty, "NULL" or "NONE"; any
            // other text counts as a fitted module.
            return !(string.IsNullOrEmpty(model) || model == "NULL" || model == "NONE");
        }

        private static SolidColorBrush HexBrush(string sHex)
        {
            // ColorConverter parses "#rrggbb" text, and a new brush is built on every call.
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString(sHex));
        }

        private void SetLabel(string sName, string sContent)
        {
            // FindName returns null for a missing name, and "as" returns null for a control of
            // another type, so the write is skipped in both cases and a tab without this control
            // raises no error.
            Label label = FindName(sName) as Label;
            if (label != null)
                label.Content = sContent;
        }

        private void SetText(string sName, string sText)
        {
            // Same lookup rule as SetLabel, for text boxes.
            TextBox box = FindName(sName) as TextBox;
            if (box != null)
                box.Text = sText;
        }

        private void SetFill(string sName, Brush fill)
        {
            // Any Shape can be filled, so the LEDs may be ellipses, rectangles or other shapes.
            Shape led = FindName(sName) as Shape;
            if (led != null)
                led.Fill = fill;
        }

        #endregion

        #region Online mode

        #region Main Tab Events
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left-button press that reaches the window lets the user drag it by its body.
            this.DragMove();
        }
        private void btn_closeWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking Return as handled in the preview stage keeps the focused close button from
            // being activated by the Enter key.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }
        private void btn_closeWindow_Click(object sender, RoutedEventArgs e)
        {
            wrCommand = new CommClass.procCommands();
            // On the simulation interface the simulated set values, function buttons and power
            // supply values are written to the registry before the session ends.
            if (globalVar.iInterfaceBus == 0)// This interface is only for simulations
            {
                blinkSimLabel.Stop();
                SaveSimPsSettings();
                SaveSimFuncButtons();
                SaveSimModSettings();
            }
            // The measurement and blinking timers are stopped before the connection closes, so
            // their ticks do not run against a closed connection.
            measurementTimer.Stop();
            blinkingDisplay1.Stop();
            blinkingDisplay2.Stop();
            blinkingDisplay3.Stop();
            blinkingDisplay4.Stop();

            // LOCAL is sent before the connection is closed, since no command can be written after
            // CloseConnection.
            wrCommand.WriteData(globalVar.iDeviceComm, "LOCAL\n");
            wrCommand.CloseConnection(globalVar.iDeviceComm);
          // SaveInitialSetup also rewrites any "NULL" mode in globalVar as "0".
          SaveInitialSetup();
            SaveLastSettings();
            // This window closes and a new MainWindow is shown in its place.
            this.Close();
            MainWindow newWindow = new MainWindow();
            newWindow.Show();
        }

        /// <summary>
        /// Unlike the close button, this sends LOCAL and closes the connection before the
        /// simulation saves, leaves the blinking display timers running and does not close this
        /// window itself.
        /// </summary>
        public void CloseTabWindow()
        {
            wrCommand = new CommClass.procCommands();
            measurementTimer.Stop();
            wrCommand.WriteData(globalVar.iDeviceComm, "LOCAL\n");
            wrCommand.CloseConnection(globalVar.iDeviceComm);
            // The simulation saves are skipped when the module description is "NULL", so an empty
            // simulated chassis does not overwrite stored values.
            if (globalVar.iInterfaceBus == 0 && globalVar.sModuleDesc != "NULL")// This interface is only for simulations and there is at least one module
            {
                blinkSimLabel.Stop();
                SaveSimPsSettings();
                SaveSimFuncButtons();
                SaveSimModSettings();
            }
            SaveInitialSetup();
            SaveLastSettings();
            MainWindow newWindow = new MainWindow();
            newWindow.Show();
        }

        private void LoadSimModSettings()
        {
            // Each value is read under its field name followed by the module number, the same key
            // that SaveSimModSettings writes, so both methods must be changed together.
            string section = "SimModSettings";
            for (int i = 1; i < 5; i++)
            {
                // A missing CC current key gives "0.000", in all six base, A and B variants.
                string regSimCCSetCurrHr = "sSimCCSetCurrHr" + i.ToString("");
                globalVar.sSimCCSetCurrHr[i] = RegClass.registryCall.GetSetting(section, regSimCCSetCurrHr, "0.000");

                string regSimCCSetCurrHrA = "sSimCCSetCurrHrA" + i.ToString("");
                globalVar.sSimCCSetCurrHrA[i] = RegClass.registryCall.GetSetting(section, regSimCCSetCurrHrA, "0.000");

                string regSimCCSetCurrHrB = "sSimCCSetCurrHrB" + i.ToString("");
                globalVar.sSimCCSetCurrHrB[i] = RegClass.registryCall.GetSetting(section, regSimCCSetCurrHrB, "0.000");

                string regSimCCSetCurrLr = "sSimCCSetCurrLr" + i.ToString("");
                globalVar.sSimCCSetCurrLr[i] = RegClass.registryCall.GetSetting(section, regSimCCSetCurrLr, "0.000");

                string regSimCCSetCurrLrA = "sSimCCSetCurrLrA" + i.ToString("");
                globalVar.sSimCCSetCurrLrA[i] = RegClass.registryCall.GetSetting(section, regSimCCSetCurrLrA, "0.000");

                string regSimCCSetCurrLrB = "sSimCCSetCurrLrB" + i.ToString("");
                globalVar.sSimCCSetCurrLrB[i] = RegClass.registryCall.GetSetting(section, regSimCCSetCurrLrB, "0.000");

                // A missing CR resistance key gives "60000".
                string regSimCRSetOhmsHr = "sSimCRSetOhmsHr" + i.ToString("");
                globalVar.sSimCRSetOhmsHr[i] = RegClass.registryCall.GetSetting(section, regSimCRSetOhmsHr, "60000");

                string regSimCRSetOhmsHrA = "sSimCRSetOhmsHrA" + i.ToString("");
                globalVar.sSimCRSetOhmsHrA[i] = RegClass.registryCall.GetSetting(section, regSimCRSetOhmsHrA, "60000");

                string regSimCRSetOhmsHrB = "sSimCRSetOhmsHrB" + i.ToString("");
                globalVar.sSimCRSetOhmsHrB[i] = RegClass.registryCall.GetSetting(section, regSimCRSetOhmsHrB, "60000");

                string regSimCRSetOhmsLr = "sSimCRSetOhmsLr" + i.ToString("");
                globalVar.sSimCRSetOhmsLr[i] = RegClass.registryCall.GetSetting(section, regSimCRSetOhmsLr, "60000");

                string regSimCRSetOhmsLrA = "sSimCRSetOhmsLrA" + i.ToString("");
                globalVar.sSimCRSetOhmsLrA[i] = RegClass.registryCall.GetSetting(section, regSimCRSetOhmsLrA, "60000");

                string regSimCRSetOhmsLrB = "sSimCRSetOhmsLrB" + i.ToString("");
                globalVar.sSimCRSetOhmsLrB[i] = RegClass.registryCall.GetSetting(section, regSimCRSetOhmsLrB, "60000");

                // A missing CV voltage key gives "0000.0", and the CP power keys below use the
                // same default.
                string regSimCVSetVoltHr = "sSimCVSetVoltHr" + i.ToString("");
                globalVar.sSimCVSetVoltHr[i] = RegClass.registryCall.GetSetting(section, regSimCVSetVoltHr, "0000.0");

                string regSimCVSetVoltHrA = "sSimCVSetVoltHrA" + i.ToString("");
                globalVar.sSimCVSetVoltHrA[i] = RegClass.registryCall.GetSetting(section, regSimCVSetVoltHrA, "0000.0");

                string regSimCVSetVoltHrB = "sSimCVSetVoltHrB" + i.ToString("");
                globalVar.sSimCVSetVoltHrB[i] = RegClass.registryCall.GetSetting(section, regSimCVSetVoltHrB, "0000.0");

                string regSimCVSetVoltLr = "sSimCVSetVoltLr" + i.ToString("");
                globalVar.sSimCVSetVoltLr[i] = RegClass.registryCall.GetSetting(section, regSimCVSetVoltLr, "0000.0");

                string regSimCVSetVoltLrA = "sSimCVSetVoltLrA" + i.ToString("");
                globalVar.sSimCVSetVoltLrA[i] = RegClass.registryCall.GetSetting(section, regSimCVSetVoltLrA, "0000.0");

                string regSimCVSetVoltLrB = "sSimCVSetVoltLrB" + i.ToString("");
                globalVar.sSimCVSetVoltLrB[i] = RegClass.registryCall.GetSetting(section, regSimCVSetVoltLrB, "0000.0");

                string regSimCPSetPowerHr = "sSimCPSetPowerHr" + i.ToString("");
                globalVar.sSimCPSetPowerHr[i] = RegClass.registryCall.GetSetting(section, regSimCPSetPowerHr, "0000.0");

                string regSimCPSetPowerHrA = "sSimCPSetPowerHrA" + i.ToString("");
                globalVar.sSimCPSetPowerHrA[i] = RegClass.registryCall.GetSetting(section, regSimCPSetPowerHrA, "0000.0");

                string regSimCPSetPowerHrB = "sSimCPSetPowerHrB" + i.ToString("");
                globalVar.sSimCPSetPowerHrB[i] = RegClass.registryCall.GetSetting(section, regSimCPSetPowerHrB, "0000.0");

                string regSimCPSetPowerLr = "sSimCPSetPowerLr" + i.ToString("");
                globalVar.sSimCPSetPowerLr[i] = RegClass.registryCall.GetSetting(section, regSimCPSetPowerLr, "0000.0");

                string regSimCPSetPowerLrA = "sSimCPSetPowerLrA" + i.ToString("");
                globalVar.sSimCPSetPowerLrA[i] = RegClass.registryCall.GetSetting(section, regSimCPSetPowerLrA, "0000.0");

                string regSimCPSetPowerLrB = "sSimCPSetPowerLrB" + i.ToString("");
                globalVar.sSimCPSetPowerLrB[i] = RegClass.registryCall.GetSetting(section, regSimCPSetPowerLrB, "0000.0");

                // A missing LED key gives 1 for the count, 3.5 for vo, 2.8 for vd and 1.0 for rd,
                // in the base, A and B variants.
                string regSimLEDno = "sSimLEDno" + i.ToString("");
                globalVar.sSimLEDno[i] = RegClass.registryCall.GetSetting(section, regSimLEDno, "1");

                string regSimLEDvo = "sSimLEDvo" + i.ToString("");
                globalVar.sSimLEDvo[i] = RegClass.registryCall.GetSetting(section, regSimLEDvo, "3.5");

                string regSimLEDvd = "sSimLEDvd" + i.ToString("");
                globalVar.sSimLEDvd[i] = RegClass.registryCall.GetSetting(section, regSimLEDvd, "2.8");

                string regSimLEDrd = "sSimLEDrd" + i.ToString("");
                globalVar.sSimLEDrd[i] = RegClass.registryCall.GetSetting(section, regSimLEDrd, "1.0");

                string regSimLEDnoA = "sSimLEDnoA" + i.ToString("");
                globalVar.sSimLEDnoA[i] = RegClass.registryCall.GetSetting(section, regSimLEDnoA, "1");

                string regSimLEDvoA = "sSimLEDvoA" + i.ToString("");
                globalVar.sSimLEDvoA[i] = RegClass.registryCall.GetSetting(section, regSimLEDvoA, "3.5");

                string regSimLEDvdA = "sSimLEDvdA" + i.ToString("");
                globalVar.sSimLEDvdA[i] = RegClass.registryCall.GetSetting(section, regSimLEDvdA, "2.8");

                string regSimLEDrdA = "sSimLEDrdA" + i.ToString("");
                globalVar.sSimLEDrdA[i] = RegClass.registryCall.GetSetting(section, regSimLEDrdA, "1.0");
                
                string regSimLEDnoB = "sSimLEDnoB" + i.ToString("");
                globalVar.sSimLEDnoB[i] = RegClass.registryCall.GetSetting(section, regSimLEDnoB, "1");

                string regSimLEDvoB = "sSimLEDvoB" + i.ToString("");
                globalVar.sSimLEDvoB[i] = RegClass.registryCall.GetSetting(section, regSimLEDvoB, "3.5");

                string regSimLEDvdB = "sSimLEDvdB" + i.ToString("");
                globalVar.sSimLEDvdB[i] = RegClass.registryCall.GetSetting(section, regSimLEDvdB, "2.8");

                string regSimLEDrdB = "sSimLEDrdB" + i.ToString("");
                globalVar.sSimLEDrdB[i] = RegClass.registryCall.GetSetting(section, regSimLEDrdB, "1.0");
                string sConfigModule = "ConfigModule" + i.ToString("");
                // Polarity is read from the module's ConfigModule section, not from
                // SimModSettings. Only the exact text "POS" gives +1; "NEG", "pos" or any other
                // text gives -1.
                string sPolarity = RegClass.registryCall.GetSetting(sConfigModule, "POLAR", "POS");
                globalVar.dSimPolarity[i] = (sPolarity == "POS") ? 1 : -1;

                // The A and B variants use the sections "ConfigModule<n>A" and "ConfigModule<n>B".
                string sConfigModuleA = "ConfigModule" + i.ToString("") + "A";
                string sPolarityA = RegClass.registryCall.GetSetting(sConfigModuleA, "POLAR", "POS");
                globalVar.dSimPolarityA[i] = (sPolarityA == "POS") ? 1 : -1;
                string sConfigModuleB = "ConfigModule" + i.ToString("") + "B";
                string sPolarityB = RegClass.registryCall.GetSetting(sConfigModuleB, "POLAR", "POS");
                globalVar.dSimPolarityB[i] = (sPolarityB == "POS") ? 1 : -1;
                // A stored text of "null" in any of the twelve LED values is replaced with "1",
                // not with the key's own default; for example, vo becomes 1 rather than 3.5.
                globalVar.sSimLEDno[i] = (globalVar.sSimLEDno[i].ToString() == "null") ? "1" : globalVar.sSimLEDno[i].ToString();
                globalVar.sSimLEDvo[i] = (globalVar.sSimLEDvo[i].ToString() == "null") ? "1" : globalVar.sSimLEDvo[i].ToString();
                globalVar.sSimLEDvd[i] = (globalVar.sSimLEDvd[i].ToString() == "null") ? "1" : globalVar.sSimLEDvd[i].ToString();
                globalVar.sSimLEDrd[i] = (globalVar.sSimLEDrd[i].ToString() == "null") ? "1" : globalVar.sSimLEDrd[i].ToString();
                globalVar.sSimLEDnoA[i] = (globalVar.sSimLEDnoA[i].ToString() == "null") ? "1" : globalVar.sSimLEDnoA[i].ToString();
                globalVar.sSimLEDvoA[i] = (globalVar.sSimLEDvoA[i].ToString() == "null") ? "1" : globalVar.sSimLEDvoA[i].ToString();
                globalVar.sSimLEDvdA[i] = (globalVar.sSimLEDvdA[i].ToString() == "null") ? "1" : globalVar.sSimLEDvdA[i].ToString();
                globalVar.sSimLEDrdA[i] = (globalVar.sSimLEDrdA[i].ToString() == "null") ? "1" : globalVar.sSimLEDrdA[i].ToString();
                globalVar.sSimLEDnoB[i] = (globalVar.sSimLEDnoB[i].ToString() == "null") ? "1" : globalVar.sSimLEDnoB[i].ToString();
                globalVar.sSimLEDvoB[i] = (globalVar.sSimLEDvoB[i].ToString() == "null") ? "1" : globalVar.sSimLEDvoB[i].ToString();
                globalVar.sSimLEDvdB[i] = (globalVar.sSimLEDvdB[i].ToString() == "null") ? "1" : globalVar.sSimLEDvdB[i].ToString();
                globalVar.sSimLEDrdB[i] = (globalVar.sSimLEDrdB[i].ToString() == "null") ? "1" : globalVar.sSimLEDrdB[i].ToString();
            }
        }

        private void SaveSimModSettings()
        {
            // Writes the same keys, in the same order, that LoadSimModSettings reads.
            string section = "SimModSettings";
            for (int i = 1; i < 5; i++)
            {
                string regSimCCSetCurrHr = "sSimCCSetCurrHr" + i.ToString("");
                // Each value is stored as its ToString text, so the text kept in globalVar is what
                // is read back on the next load.
                RegClass.registryCall.SaveSetting(section, regSimCCSetCurrHr, globalVar.sSimCCSetCurrHr[i].ToString());

                string regSimCCSetCurrHrA = "sSimCCSetCurrHrA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCCSetCurrHrA, globalVar.sSimCCSetCurrHrA[i].ToString());

                string regSimCCSetCurrHrB = "sSimCCSetCurrHrB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCCSetCurrHrB, globalVar.sSimCCSetCurrHrB[i].ToString());

                string regSimCCSetCurrLr = "sSimCCSetCurrLr" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCCSetCurrLr, globalVar.sSimCCSetCurrLr[i].ToString());

                string regSimCCSetCurrLrA = "sSimCCSetCurrLrA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCCSetCurrLrA, globalVar.sSimCCSetCurrLrA[i].ToString());

                string regSimCCSetCurrLrB = "sSimCCSetCurrLrB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCCSetCurrLrB, globalVar.sSimCCSetCurrLrB[i].ToString());

                string regSimCRSetOhmsHr = "sSimCRSetOhmsHr" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCRSetOhmsHr, globalVar.sSimCRSetOhmsHr[i].ToString());

                string regSimCRSetOhmsHrA = "sSimCRSetOhmsHrA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCRSetOhmsHrA, globalVar.sSimCRSetOhmsHrA[i].ToString());

                string regSimCRSetOhmsHrB = "sSimCRSetOhmsHrB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCRSetOhmsHrB, globalVar.sSimCRSetOhmsHrB[i].ToString());

                string regSimCRSetOhmsLr = "sSimCRSetOhmsLr" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCRSetOhmsLr, globalVar.sSimCRSetOhmsLr[i].ToString());

                string regSimCRSetOhmsLrA = "sSimCRSetOhmsLrA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCRSetOhmsLrA, globalVar.sSimCRSetOhmsLrA[i].ToString());

                string regSimCRSetOhmsLrB = "sSimCRSetOhmsLrB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCRSetOhmsLrB, globalVar.sSimCRSetOhmsLrB[i].ToString());

                string regSimCVSetVoltHr = "sSimCVSetVoltHr" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCVSetVoltHr, globalVar.sSimCVSetVoltHr[i].ToString());

                string regSimCVSetVoltHrA = "sSimCVSetVoltHrA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCVSetVoltHrA, globalVar.sSimCVSetVoltHrA[i].ToString());

                string regSimCVSetVoltHrB = "sSimCVSetVoltHrB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCVSetVoltHrB, globalVar.sSimCVSetVoltHrB[i].ToString());

                string regSimCVSetVoltLr = "sSimCVSetVoltLr" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCVSetVoltLr, globalVar.sSimCVSetVoltLr[i].ToString());

                string regSimCVSetVoltLrA = "sSimCVSetVoltLrA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCVSetVoltLrA, globalVar.sSimCVSetVoltLrA[i].ToString());

                string regSimCVSetVoltLrB = "sSimCVSetVoltLrB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCVSetVoltLrB, globalVar.sSimCVSetVoltLrB[i].ToString());

                string regSimCPSetPowerHr = "sSimCPSetPowerHr" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCPSetPowerHr, globalVar.sSimCPSetPowerHr[i].ToString());

                string regSimCPSetPowerHrA = "sSimCPSetPowerHrA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCPSetPowerHrA, globalVar.sSimCPSetPowerHrA[i].ToString());

                string regSimCPSetPowerHrB = "sSimCPSetPowerHrB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCPSetPowerHrB, globalVar.sSimCPSetPowerHrB[i].ToString());

                string regSimCPSetPowerLr = "sSimCPSetPowerLr" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCPSetPowerLr, globalVar.sSimCPSetPowerLr[i].ToString());

                string regSimCPSetPowerLrA = "sSimCPSetPowerLrA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCPSetPowerLrA, globalVar.sSimCPSetPowerLrA[i].ToString());

                string regSimCPSetPowerLrB = "sSimCPSetPowerLrB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimCPSetPowerLrB, globalVar.sSimCPSetPowerLrB[i].ToString());

                string regSimLEDno = "sSimLEDno" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimLEDno, globalVar.sSimLEDno[i].ToString());

                string regSimLEDvo = "sSimLEDvo" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimLEDvo, globalVar.sSimLEDvo[i].ToString());

                string regSimLEDvd = "sSimLEDvd" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimLEDvd, globalVar.sSimLEDvd[i].ToString());

                string regSimLEDrd = "sSimLEDrd" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimLEDrd, globalVar.sSimLEDrd[i].ToString());

                string regSimLEDnoA = "sSimLEDnoA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimLEDnoA, globalVar.sSimLEDnoA[i].ToString());

                string regSimLEDvoA = "sSimLEDvoA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimLEDvoA, globalVar.sSimLEDvoA[i].ToString());

                string regSimLEDvdA = "sSimLEDvdA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimLEDvdA, globalVar.sSimLEDvdA[i].ToString());

                string regSimLEDrdA = "sSimLEDrdA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimLEDrdA, globalVar.sSimLEDrdA[i].ToString());
                
                string regSimLEDnoB = "sSimLEDnoB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimLEDnoB, globalVar.sSimLEDnoB[i].ToString());

                string regSimLEDvoB = "sSimLEDvoB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimLEDvoB, globalVar.sSimLEDvoB[i].ToString());

                string regSimLEDvdB = "sSimLEDvdB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimLEDvdB, globalVar.sSimLEDvdB[i].ToString());

                string regSimLEDrdB = "sSimLEDrdB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSimLEDrdB, globalVar.sSimLEDrdB[i].ToString());

                // Only a value of exactly 1 is saved as "POS"; -1, 0 or any other value is saved
                // as "NEG", and the next load reads it back as -1.
                string sPolarity = (globalVar.dSimPolarity[i] == 1) ? "POS" : "NEG";
                string sConfigModule = "ConfigModule" + i.ToString("");
                // Polarity goes back to the ConfigModule sections, the same ones
                // LoadSimModSettings reads.
                RegClass.registryCall.SaveSetting(sConfigModule, "POLAR", sPolarity);

                string sPolarityA = (globalVar.dSimPolarityA[i] == 1) ? "POS" : "NEG";
                string sConfigModuleA = "ConfigModule" + i.ToString("") + "A";
                RegClass.registryCall.SaveSetting(sConfigModuleA, "POLAR", sPolarityA);

                string sPolarityB = (globalVar.dSimPolarityB[i] == 1) ? "POS" : "NEG";
                string sConfigModuleB = "ConfigModule" + i.ToString("") + "B";
                RegClass.registryCall.SaveSetting(sConfigModuleB, "POLAR", sPolarityB);
            }
        }

        private void SaveSimFuncButtons()
        {
            // Flags are saved with bool.ToString, so the registry holds "True" or "False" text.
            string section = "SimFuncButtons";
            for (int i = 1; i < 5; i++)
            {
                // LOAD, LVL and PS flags are each saved in base, A and B variants.
                string regLdIsButtonPressed = "bLdIsButtonPressed" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regLdIsButtonPressed, globalVar.bLdIsButtonPressed[i].ToString());

                string regLdIsButtonPressedA = "bLdIsButtonPressedA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regLdIsButtonPressedA, globalVar.bLdIsButtonPressedA[i].ToString());

                string regLdIsButtonPressedB = "bLdIsButtonPressedB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regLdIsButtonPressedB, globalVar.bLdIsButtonPressedB[i].ToString());

                string regLVLIsButtonPressed = "bLVLIsButtonPressed" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regLVLIsButtonPressed, globalVar.bLVLIsButtonPressed[i].ToString());

                string regLVLIsButtonPressedA = "bLVLIsButtonPressedA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regLVLIsButtonPressedA, globalVar.bLVLIsButtonPressedA[i].ToString());

                string regLVLIsButtonPressedB = "bLVLIsButtonPressedB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regLVLIsButtonPressedB, globalVar.bLVLIsButtonPressedB[i].ToString());

                string regPsIsButtonPressed = "bPsIsButtonPressed" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regPsIsButtonPressed, globalVar.bPsIsButtonPressed[i].ToString());

                string regPsIsButtonPressedA = "bPsIsButtonPressedA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regPsIsButtonPressedA, globalVar.bPsIsButtonPressedA[i].ToString());

                string regPsIsButtonPressedB = "bPsIsButtonPressedB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regPsIsButtonPressedB, globalVar.bPsIsButtonPressedB[i].ToString());

                // The SENSE flag is saved for the base slot only, with no A or B variant.
                string regSenseIsButtonPressed = "bSenseIsButtonPressed" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSenseIsButtonPressed, globalVar.bSenseIsButtonPressed[i].ToString());
            }
        }
        private void SaveSimPsSettings()
        {
            // The power supply values are already strings and are written without conversion.
            string section = "SimPsSettings";
            for (int i = 1; i < 5; i++)
            {
                string regSetPsVolt = "sSimSetPsVolt" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSetPsVolt, globalVar.sSimSetPsVolt[i]);

                string regSetPsVoltA = "sSimSetPsVoltA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSetPsVoltA, globalVar.sSimSetPsVoltA[i]);

                string regSetPsVoltB = "sSimSetPsVoltB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSetPsVoltB, globalVar.sSimSetPsVoltB[i]);

                string regSetPsCurr = "sSimSetPsCurr" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSetPsCurr, globalVar.sSimSetPsCurr[i]);

                string regSetPsCurrA = "sSimSetPsCurrA" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSetPsCurrA, globalVar.sSimSetPsCurrA[i]);

                string regSetPsCurrB = "sSimSetPsCurrB" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, regSetPsCurrB, globalVar.sSimSetPsCurrB[i]);
            }
        }

        private void SaveInitialSetup()
        {
            // Covers the interface, serial, GPIB, model series and coupling settings, plus
            // per-module simulation, mode and chassis ID values.
            string section = "InitialSetup";
            // Setting the Registers
            RegClass.registryCall.SaveSetting(section, "RegInterface", globalVar.iRegInterfaceBus.ToString());
            // The Reg prefixed globals are written here, not the live interface values used
            // elsewhere in this file.
            RegClass.registryCall.SaveSetting(section, "RegSerialPort", globalVar.iRegPort.ToString());
            RegClass.registryCall.SaveSetting(section, "RegBaudRate", globalVar.iRegBaudRate.ToString());
            RegClass.registryCall.SaveSetting(section, "RegGpibDevice", globalVar.sGpibDevice);
            RegClass.registryCall.SaveSetting(section, "RegGpibPaddress3A", globalVar.sGpibPaddress3A);
            RegClass.registryCall.SaveSetting(section, "RegGpibPaddress3B1", globalVar.sGpibPaddress3B1);
            RegClass.registryCall.SaveSetting(section, "RegGpibPaddress3B2", globalVar.sGpibPaddress3B2);
            RegClass.registryCall.SaveSetting(section, "RegGpibPaddress3B3", globalVar.sGpibPaddress3B3);
            RegClass.registryCall.SaveSetting(section, "RegGpibSaddress", globalVar.sGpibSaddress);
            RegClass.registryCall.SaveSetting(section, "RegModelSeries", globalVar.sModelSeries);
            // The two coupling flags saved here are the same fields IsCoupled reads.
            RegClass.registryCall.SaveSetting(section, "RegAseriesCoupledAll", globalVar.iAseriesCoupledAll.ToString());
            RegClass.registryCall.SaveSetting(section, "RegBseriesCoupledAll", globalVar.iBseriesCoupledAll.ToString());
            // Modules 1 to 4 are saved; slot 0 of each array is not written.
            for (int i = 1; i < 5; i++)
            {
                string RegSimModuleVar = "RegSimModule" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, RegSimModuleVar, globalVar.iRegSimModule[i].ToString());
                string RegSimsModeVar = "RegSimsMode" + i.ToString("");
                // The "NULL" to "0" rewrite also changes globalVar itself, not just the saved
                // text. The display does not change, because ModeName already shows "NULL" as CC.
                if (globalVar.sMode[i] == "NULL")
                {
                    globalVar.sMode[i] = "0";
                }
                RegClass.registryCall.SaveSetting(section, RegSimsModeVar, (globalVar.sMode[i]));
                string RegSimsModeAVar = "RegSimsModeA" + i.ToString("");
                if (globalVar.sModeA[i] == "NULL")
                {
                    globalVar.sModeA[i] = "0";
                }
                RegClass.registryCall.SaveSetting(section, RegSimsModeAVar, (globalVar.sModeA[i]));
                string RegSimsModeBVar = "RegSimsModeB" + i.ToString("");
                if (globalVar.sModeB[i] == "NULL")
                {
                    globalVar.sModeB[i] = "0";
                }
                RegClass.registryCall.SaveSetting(section, RegSimsModeBVar, (globalVar.sModeB[i]));
                // Chassis IDs are saved after the three mode keys of the same module.
                string RegChassisIDVar = "RegChassisID" + i.ToString("");
                RegClass.registryCall.SaveSetting(section, RegChassisIDVar, globalVar.iRegChassisID[i].ToString());

            }

        }
        private void SaveLastSettings()
        {
            // Power factors are saved only on the simulation interface; on a real bus nothing is
            // written to SimLastSettings.
            if (globalVar.iInterfaceBus == 0)// This interface is only for simulations
            {
                string section = "SimLastSettings";
                for (int i = 1; i < 5; i++)
                {
                    string iPowerFactorVar = "RegSimPowerFactor" + i.ToString("");
                    // double.ToString uses the current culture's number format, so a factor of 0.9
                    // is stored with that culture's decimal separator.
                    RegClass.registryCall.SaveSetting(section, iPowerFactorVar, (globalVar.dPowerFactor[i]).ToString());
                }
            }
        }
        #endregion
        #endregion
    }
}
