/*
 * Runs the start-up window: it checks a remote XML file for a newer build, allocates the shared
 * per-slot arrays on globalVar, reads saved settings through RegClass.registryCall, fills the
 * serial, GPIB and simulation lists, and then shows the group for the saved bus. When the connect
 * button is pressed, ConnectInterface_Click either builds a simulated module list (bus 0) or opens
 * a serial, GPIB or LAN link through CommClass.procCommands. On a real bus it sends REMOTE, reads
 * the identity and the per-channel names, counts the modules, hides this window and opens MainTab.
 * Every per-slot loop here uses indices 1 to 4 of five-element arrays, so index 0 is never read or
 * written by this code.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using System.Diagnostics;
using System.Windows.Controls;
using System.Management;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Interop;

namespace SelneTra
{
    public partial class MainWindow : Window
    {
        #region Class Constructors

        /// <summary>
        /// Runs the start-up steps in a fixed order. SelectInterface comes last because it reads
        /// values that the loaders before it fill and sets SelectedIndex on lists they populate.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // Runs on the UI thread during construction, so the window does not appear until the
            // connection test and update read finish or time out. If the user accepts a download,
            // the process exits here.
            CheckGuiUpdate();
            // Must precede every loader below, since they all index into arrays this call creates;
            // run later, those writes would hit null arrays.
            InitializeArrayVar();
            // Fills the port and baud lists before SelectInterface applies the saved iRegPort and
            // iRegBaudRate as indices into them.
            LoadSerialSettings();
            // The GPIB lists must exist before SelectInterface maps saved addresses to indices,
            // for example primary address 5 to index 4.
            LoadGPIBsettings();
            // Supplies the saved bus, series, GPIB addresses, coupling flags and per-slot indices
            // that SelectInterface reads next.
            LoadInitialSetup();
            // The defaults selected inside are replaced by the saved indices when SelectInterface
            // handles bus 0.
            LoadSimSettings();
         
            // Applies the saved bus, 0 to 3; this also re-stores the same value in
            // iRegInterfaceBus.
            SelectInterface(globalVar.iRegInterfaceBus);
        }

        /// <summary>
        /// Restores ten button-state flags for each slot from the SimFuncButtons registry key; each
        /// value is named after its field plus the slot number, for example bPsIsButtonPressedB3
        /// for slot 3. A missing value falls back to "false", while stored text that Boolean.Parse
        /// cannot read throws, and nothing here catches it. It is called from the bus 0 path of
        /// ConnectInterface_Click, after the model list for the slots has been built.
        /// </summary>
        void LoadSimFuncButtons()
        {
            string registry_key = "SimFuncButtons";

            // Slots 1 to 4 only, matching the five-element arrays created by InitializeArrayVar.
            for (int i = 1; i < 5; i++)
            {
                string registry_name = "bLdIsButtonPressed" + i;
                // The same key name, with the matching prefix, is used for each of the ten flags,
                // so renaming a field here changes which stored value it reads.
                globalVar.bLdIsButtonPressed[i] = Boolean.Parse(RegClass.registryCall.GetSetting(registry_key, registry_name, "false"));

                string registry_nameA = "bLdIsButtonPressedA" + i;
                globalVar.bLdIsButtonPressedA[i] = Boolean.Parse(RegClass.registryCall.GetSetting(registry_key, registry_nameA, "false"));

                string registry_nameB = "bLdIsButtonPressedB" + i;
                globalVar.bLdIsButtonPressedB[i] = Boolean.Parse(RegClass.registryCall.GetSetting(registry_key, registry_nameB, "false"));

                string registry_nameLVL = "bLVLIsButtonPressed" + i;
                globalVar.bLVLIsButtonPressed[i] = Boolean.Parse(RegClass.registryCall.GetSetting(registry_key, registry_nameLVL, "false"));

                string registry_nameLVLA = "bLVLIsButtonPressedA" + i;
                globalVar.bLVLIsButtonPressedA[i] = Boolean.Parse(RegClass.registryCall.GetSetting(registry_key, registry_nameLVLA, "false"));

                string registry_nameLVLB = "bLVLIsButtonPressedB" + i;
                globalVar.bLVLIsButtonPressedB[i] = Boolean.Parse(RegClass.registryCall.GetSetting(registry_key, registry_nameLVLB, "false"));

                string registry_namePs = "bPsIsButtonPressed" + i;
                globalVar.bPsIsButtonPressed[i] = Boolean.Parse(RegClass.registryCall.GetSetting(registry_key, registry_namePs, "false"));

                string registry_namePsA = "bPsIsButtonPressedA" + i;
                globalVar.bPsIsButtonPressedA[i] = Boolean.Parse(RegClass.registryCall.GetSetting(registry_key, registry_namePsA, "false"));

                string registry_namePsB = "bPsIsButtonPressedB" + i;
                globalVar.bPsIsButtonPressedB[i] = Boolean.Parse(RegClass.registryCall.GetSetting(registry_key, registry_namePsB, "false"));

                string registry_nameSense = "bSenseIsButtonPressed" + i;
                globalVar.bSenseIsButtonPressed[i] = Boolean.Parse(RegClass.registryCall.GetSetting(registry_key, registry_nameSense, "false"));


            }
        }

        /// <summary>
        /// Restores six set-point strings per slot (voltage and current, each in plain, A and B
        /// form) from the SimPsSettings key. The values stay as text with "0" as the default, so
        /// nothing is parsed here and odd stored text cannot throw at this point.
        /// </summary>
        void LoadSimPsSetting()
        {
            string registry_key = "SimPsSettings";

            for (int i = 1; i < 5; i++)
            {
                string registry_nameV = "sSimSetPsVolt" + i;
                // The key name is the field name plus the slot number, for example sSimSetPsVolt2
                // for slot 2.
                globalVar.sSimSetPsVolt[i] = RegClass.registryCall.GetSetting(registry_key, registry_nameV, "0");

                string registry_nameVA = "sSimSetPsVoltA" + i;
                globalVar.sSimSetPsVoltA[i] = RegClass.registryCall.GetSetting(registry_key, registry_nameVA, "0");

                string registry_nameVB = "sSimSetPsVoltB" + i;
                globalVar.sSimSetPsVoltB[i] = RegClass.registryCall.GetSetting(registry_key, registry_nameVB, "0");

                string registry_nameC = "sSimSetPsCurr" + i;
                globalVar.sSimSetPsCurr[i] = RegClass.registryCall.GetSetting(registry_key, registry_nameC, "0");

                string registry_nameCA = "sSimSetPsCurrA" + i;
                globalVar.sSimSetPsCurrA[i] = RegClass.registryCall.GetSetting(registry_key, registry_nameCA, "0");

                string registry_nameCB = "sSimSetPsCurrB" + i;
                globalVar.sSimSetPsCurrB[i] = RegClass.registryCall.GetSetting(registry_key, registry_nameCB, "0");
            }
        }

        /// <summary>
        /// Reads the InitialSetup key into globalVar: bus, serial indices, GPIB device and
        /// addresses, model series, coupling flags and, for slots 1 to 4, module index, three mode
        /// strings and chassis index. The values parsed with Int32.Parse throw on non-numeric
        /// stored text; nothing here catches that, so the constructor would fail.
        /// </summary>
        void LoadInitialSetup()
        {
            string registry_key = "InitialSetup";

            // Selects which branch SelectInterface takes; 0 is the simulation layout, and 1, 2 and
            // 3 are the serial, GPIB and LAN layouts.
            globalVar.iRegInterfaceBus = Int32.Parse(RegClass.registryCall.GetSetting(registry_key, "RegInterface", "0"));
            // Stored as list indices rather than port names or rates, so they only make sense
            // against the lists LoadSerialSettings builds.
            globalVar.iRegPort = Int32.Parse(RegClass.registryCall.GetSetting(registry_key, "RegSerialPort", "0"));
            globalVar.iRegBaudRate = Int32.Parse(RegClass.registryCall.GetSetting(registry_key, "RegBaudRate", "0"));
            // Kept as text but later parsed by SelectInterface as an index into a list holding 0
            // to 5, so the stored text doubles as the index.
            globalVar.sGpibDevice = RegClass.registryCall.GetSetting(registry_key, "RegGpibDevice", "0");

            // The default "1" becomes index 0 after SelectInterface subtracts one, which selects
            // the first address in the list.
            globalVar.sGpibPaddress3A = RegClass.registryCall.GetSetting(registry_key, "RegGpibPaddress3A", "1");
            globalVar.sGpibPaddress3B1 = RegClass.registryCall.GetSetting(registry_key, "RegGpibPaddress3B1", "1");
            globalVar.sGpibPaddress3B2 = RegClass.registryCall.GetSetting(registry_key, "RegGpibPaddress3B2", "1");
            globalVar.sGpibPaddress3B3 = RegClass.registryCall.GetSetting(registry_key, "RegGpibPaddress3B3", "1");

            // "0" is the stored form of "None"; any other value is an address from 96 to 124,
            // which SelectInterface maps by subtracting 95.
            globalVar.sGpibSaddress = RegClass.registryCall.GetSetting(registry_key, "RegGpibSaddress", "0");
            // Only "3A" is tested elsewhere in this window; any other stored text is handled as
            // the 3B series.
            globalVar.sModelSeries = RegClass.registryCall.GetSetting(registry_key, "RegModelSeries", "3A");
            // 1 means the coupled (multi-phase) checkbox of that series starts checked;
            // SelectInterface compares against exactly 1.
            globalVar.iAseriesCoupledAll = Int32.Parse(RegClass.registryCall.GetSetting(registry_key, "RegAseriesCoupledAll", "0"));
            globalVar.iBseriesCoupledAll = Int32.Parse(RegClass.registryCall.GetSetting(registry_key, "RegBseriesCoupledAll", "0"));

            for (int i = 1; i < 5; i++)
            {
                string registry_module= "RegSimModule" + i;
                // Index into the module list for this slot; SelectInterface applies it to
                // comboBoxM1 to comboBoxM4 for bus 0 with series 3A.
                globalVar.iRegSimModule[i] = Int32.Parse(RegClass.registryCall.GetSetting(registry_key, registry_module, "0"));

                string registry_mode = "RegSimsMode" + i;
                // Replaces the "2" that InitializeArrayVar puts in sMode, so a missing value
                // leaves "0" rather than "2".
                globalVar.sMode[i] = RegClass.registryCall.GetSetting(registry_key, registry_mode, "0");

                string registry_modeA = "RegSimsModeA" + i;
                globalVar.sModeA[i] = RegClass.registryCall.GetSetting(registry_key, registry_modeA, "0");

                string registry_modeB = "RegSimsModeB" + i;
                globalVar.sModeB[i] = RegClass.registryCall.GetSetting(registry_key, registry_modeB, "0");

                string registry_chassisID = "RegChassisID" + i;
                // The default 1 selects the first entry after NONE once SelectInterface applies it
                // to comboBoxC1; only slot 1 is applied there.
                globalVar.iRegChassisID[i] = Int32.Parse(RegClass.registryCall.GetSetting(registry_key, registry_chassisID, "1"));
            }
        }

        /// <summary>
        /// Loads the last power factor per slot from SimLastSettings, but only while
        /// globalVar.iInterfaceBus is 0. The call in the real-bus path of ConnectInterface_Click
        /// runs with the bus set to 1, 2 or 3, so there it leaves dPowerFactor as it was.
        /// </summary>
        void LoadLastSettings()
        {
            if (globalVar.iInterfaceBus == 0)
            {
                string registry_key = "SimLastSettings";

                for (int i = 1; i < 5; i++)
                {
                    string registry_name = "RegSimPowerFactor" + i;
                    // The default is formatted with the current culture and parsed back with the
                    // same culture, so a missing value always reads as 0.9999; stored text that
                    // does not parse under that culture throws.
                    globalVar.dPowerFactor[i]  = Double.Parse(RegClass.registryCall.GetSetting(registry_key, registry_name, (0.9999).ToString()));
                    // A stored zero counts as unset: 0 becomes 0.9999, while 0.5 is kept as is, so
                    // this path never leaves a zero factor.
                    if (globalVar.dPowerFactor[i] == 0)
                    {
                        globalVar.dPowerFactor[i] = 0.9999;
                    }
                }
            }
        }

        /// <summary>
        /// Swallows the Return key before the close button sees it, so pressing Enter while that
        /// button has focus does not fire its click and end the program.
        /// </summary>
        private void btn_closeWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }

        private void btn_closeWindow_Click(object sender, RoutedEventArgs e)
        {
            // Ends the whole process with exit code 0 instead of only closing this window.
            Environment.Exit(0);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window by any point; DragMove needs the left button held,
            // which is true inside this handler.
            this.DragMove();
        }

        /// <summary>
        /// Opens the main window once the bus, models and module count are set.
        /// </summary>
        private void OpenMainTab()
        {
            MainTab mainTab = new MainTab();
            // LoadModules is called before Show, so whatever it prepares is ready when MainTab
            // first appears.
            mainTab.LoadModules();
            mainTab.Show();
        }

        /// <summary>
        /// Allocates every shared array on globalVar, replacing any earlier ones, so all elements
        /// start as null, zero or false. Per-slot arrays have five elements for slots 1 to 4;
        /// sModelStr has ten and the five sequence grid arrays have seventeen. The closing loop
        /// seeds the mode strings and the measurement display strings, and iDeviceComm is set to 1,
        /// the first argument ConnectInterface_Click passes to the first device's open, write,
        /// query and close calls.
        /// </summary>
        private void InitializeArrayVar()
        {
            // Ten elements, though only indices 1 to 4 are written by this window.
            globalVar.sModelStr = new String[10];
            globalVar.vhandle = new int[5];

            globalVar.sMode = new String[5];
            globalVar.sModeA = new String[5];
            globalVar.sModeB = new String[5];

            globalVar.dCCresolution = new double[5];
            globalVar.dCCresolutionA = new double[5];
            globalVar.dCCresolutionB = new double[5];

            globalVar.dCRresolution = new double[5];
            globalVar.dCRresolutionA = new double[5];
            globalVar.dCRresolutionB = new double[5];

            globalVar.dLINresolution = new double[5];

            globalVar.dCVresolutionA = new double[5];
            globalVar.dCVresolutionB = new double[5];

            globalVar.dCPresolution = new double[5];
            globalVar.dCPresolutionA = new double[5];
            globalVar.dCPresolutionB = new double[5];

            globalVar.dVoltMaxLimit = new double[5];
            globalVar.dCurrMaxLimit = new double[5];
            globalVar.dPowerMaxLimit = new double[5];
            globalVar.dVoltMaxLimitA = new double[5];
            globalVar.dCurrMaxLimitA = new double[5];
            globalVar.dPowerMaxLimitA = new double[5];
            globalVar.dVoltMaxLimitB = new double[5];
            globalVar.dCurrMaxLimitB = new double[5];
            globalVar.dPowerMaxLimitB = new double[5];

            globalVar.dNGLimitVoltHigh = new double[5];
            globalVar.dNGLimitVoltHighA = new double[5];
            globalVar.dNGLimitVoltHighB = new double[5];
            globalVar.dNGLimitVoltLow = new double[5];
            globalVar.dNGLimitVoltLowA = new double[5];
            globalVar.dNGLimitVoltLowB = new double[5];

            globalVar.dNGLimitCurrHigh = new double[5];
            globalVar.dNGLimitCurrHighA = new double[5];
            globalVar.dNGLimitCurrHighB = new double[5];
            globalVar.dNGLimitCurrLow = new double[5];
            globalVar.dNGLimitCurrLowA = new double[5];
            globalVar.dNGLimitCurrLowB = new double[5];

            globalVar.dNGLimitPowerHigh = new double[5];
            globalVar.dNGLimitAppPowerHigh = new double[5];
            globalVar.dPowerFactor = new double[5];
            globalVar.dNGLimitPowerLow = new double[5];
            globalVar.dNGLimitAppPowerLow = new double[5];

            globalVar.iNGLimitState = new int[5];
            globalVar.iNGLimitStateA = new int[5];
            globalVar.iNGLimitStateB = new int[5];

            globalVar.sMeasVolt = new String[5];
            globalVar.sMeasCurr = new String[5];
            globalVar.sMeasPower = new String[5];
            globalVar.sMeasVA = new String[5];
            globalVar.sMeasVoltA = new String[5];
            globalVar.sMeasCurrA = new String[5];
            globalVar.sMeasPowerA = new String[5];
            globalVar.sMeasVoltB = new String[5];
            globalVar.sMeasCurrB = new String[5];
            globalVar.sMeasPowerB = new String[5];
            globalVar.sSimMeasVolt = new String[5];
            globalVar.sSimMeasCurr = new String[5];
            globalVar.sSimMeasPower = new String[5];
            globalVar.sSimMeasVA = new String[5];
            globalVar.sSimMeasVoltA = new String[5];
            globalVar.sSimMeasCurrA = new String[5];
            globalVar.sSimMeasPowerA = new String[5];
            globalVar.sSimMeasVoltB = new String[5];
            globalVar.sSimMeasCurrB = new String[5];
            globalVar.sSimMeasPowerB = new String[5];
            globalVar.dSimPolarity = new double[5];
            globalVar.dSimPolarityA = new double[5];
            globalVar.dSimPolarityB = new double[5];
            globalVar.sSimSetPsVolt = new String[5];
            globalVar.sSimSetPsCurr = new String[5];
            globalVar.sSimSetPsVoltA = new String[5];
            globalVar.sSimSetPsCurrA = new String[5];
            globalVar.sSimSetPsVoltB = new String[5];
            globalVar.sSimSetPsCurrB = new String[5];
            globalVar.sSimCCSetCurrHr = new String[5];
            globalVar.sSimCCSetCurrHrA = new String[5];
            globalVar.sSimCCSetCurrHrB = new String[5];
            globalVar.sSimCRSetOhmsHr = new String[5];
            globalVar.sSimCRSetOhmsHrA = new String[5];
            globalVar.sSimCRSetOhmsHrB = new String[5];
            globalVar.sSimCVSetVoltHr = new String[5];
            globalVar.sSimCVSetVoltHrA = new String[5];
            globalVar.sSimCVSetVoltHrB = new String[5];
            globalVar.sSimCPSetPowerHr = new String[5];
            globalVar.sSimCPSetPowerHrA = new String[5];
            globalVar.sSimCPSetPowerHrB = new String[5];
            globalVar.sSimCCSetCurrLr = new String[5];
            globalVar.sSimCCSetCurrLrA = new String[5];
            globalVar.sSimCCSetCurrLrB = new String[5];
            globalVar.sSimCRSetOhmsLr = new String[5];
            globalVar.sSimCRSetOhmsLrA = new String[5];
            globalVar.sSimCRSetOhmsLrB = new String[5];
            globalVar.sSimCVSetVoltLr = new String[5];
            globalVar.sSimCVSetVoltLrA = new String[5];
            globalVar.sSimCVSetVoltLrB = new String[5];
            globalVar.sSimCPSetPowerLr = new String[5];
            globalVar.sSimCPSetPowerLrA = new String[5];
            globalVar.sSimCPSetPowerLrB = new String[5];
            globalVar.dLoadSettingFreq = new double[5];
            globalVar.iLoadSettingBank = new int[5];
            globalVar.iLoadSettingWave = new int[5];
            globalVar.sLoadSettingSync = new String[5];
            globalVar.sSimLEDno = new String[5];
            globalVar.sSimLEDvo = new String[5];
            globalVar.sSimLEDvd = new String[5];
            globalVar.sSimLEDrd = new String[5];
            globalVar.sSimLEDnoA = new String[5];
            globalVar.sSimLEDvoA = new String[5];
            globalVar.sSimLEDvdA = new String[5];
            globalVar.sSimLEDrdA = new String[5];
            globalVar.sSimLEDnoB = new String[5];
            globalVar.sSimLEDvoB = new String[5];
            globalVar.sSimLEDvdB = new String[5];
            globalVar.sSimLEDrdB = new String[5];
            globalVar.bBlinkingSet = new Boolean[5];
            globalVar.bBlinkingSetA = new Boolean[5];
            globalVar.bBlinkingSetB = new Boolean[5];
            globalVar.iRegChassisID = new int[5];
            globalVar.iRegSimModule = new int[5];
            globalVar.bToggleBlinking = new Boolean[5];
            globalVar.bLimitIsButtonPressed = new Boolean[5];
            globalVar.bLdIsButtonPressed = new Boolean[5];
            globalVar.bLdIsButtonPressedA = new Boolean[5];
            globalVar.bLdIsButtonPressedB = new Boolean[5];
            globalVar.bLVLIsButtonPressed = new Boolean[5];
            globalVar.bLVLIsButtonPressedA = new Boolean[5];
            globalVar.bLVLIsButtonPressedB = new Boolean[5];
            globalVar.bPsIsButtonPressed = new Boolean[5];
            globalVar.bPsIsButtonPressedA = new Boolean[5];
            globalVar.bPsIsButtonPressedB = new Boolean[5];
            globalVar.bSenseIsButtonPressed = new Boolean[5];
            globalVar.bPsValueIsBeingSet = new Boolean[5];
            globalVar.bPsValueIsBeingSetA = new Boolean[5];
            globalVar.bPsValueIsBeingSetB = new Boolean[5];
            globalVar.bSSIsButtonPressed = new Boolean[5];
            globalVar.bShortIsButtonPressed = new Boolean[5];
            globalVar.bOPPIsButtonPressed = new Boolean[5];
            globalVar.bOCPIsButtonPressed = new Boolean[5];
            globalVar.bDIMIsButtonPressed = new Boolean[5];
            globalVar.bFileNameCreated = new Boolean[5];
            globalVar.bFileNameCreatedA = new Boolean[5];
            globalVar.bFileNameCreatedB = new Boolean[5];
            globalVar.sPathFileName = new String[5];
            globalVar.sPathFileNameA = new String[5];
            globalVar.sPathFileNameB = new String[5];
            globalVar.dDYNtimeHighOn = new double[5];
            globalVar.dDYNtimeHighOnA = new double[5];
            globalVar.dDYNtimeHighOnB = new double[5];
            globalVar.dDYNtimeLowOn = new double[5];
            globalVar.dDYNtimeLowOnA = new double[5];
            globalVar.dDYNtimeLowOnB = new double[5];
            globalVar.dDYNccTHTrack = new double[5];
            globalVar.dDYNccTLTrack = new double[5];
            globalVar.dDYNccTHTrackA = new double[5];
            globalVar.dDYNccTLTrackA = new double[5];
            globalVar.dDYNccTHTrackB = new double[5];
            globalVar.dDYNccTLTrackB = new double[5];
            globalVar.dDYNcrTHTrack = new double[5];
            globalVar.dDYNcrTLTrack = new double[5];
            globalVar.dDYNcrTHTrackA = new double[5];
            globalVar.dDYNcrTLTrackA = new double[5];
            globalVar.dDYNcrTHTrackB = new double[5];
            globalVar.dDYNcrTLTrackB = new double[5];
            globalVar.dDYNcpTHTrack = new double[5];
            globalVar.dDYNcpTLTrack = new double[5];
            globalVar.dDYNcpTHTrackA = new double[5];
            globalVar.dDYNcpTLTrackA = new double[5];
            globalVar.dDYNcpTHTrackB = new double[5];
            globalVar.dDYNcpTLTrackB = new double[5];
            // These seventeen-element arrays are left null here; this method does not fill any of
            // their entries.
            globalVar.sSeqStep = new string[17];
            globalVar.sBankGrid = new string[17];
            globalVar.sStateGrid = new string[17];
            globalVar.sT1Grid = new string[17];
            globalVar.sT2Grid = new string[17];

            // Seeds only the fields whose starting value is not null, zero or false.
            for (int i = 1; i < 5; i++)
            {
                // sMode starts at "2" while the A and B variants start at "0"; LoadInitialSetup
                // later replaces all three with stored values.
                globalVar.sMode[i] = "2";
                globalVar.sModeA[i] = "0";
                globalVar.sModeB[i] = "0";

                // Display placeholders kept as fixed-width text rather than numbers, three digits
                // and two decimals for voltage and power, two and three for current.
                globalVar.sMeasVolt[i] = "000.00";
                globalVar.sMeasCurr[i] = "00.000";
                globalVar.sMeasPower[i] = "000.00";

                globalVar.sMeasVoltA[i] = "000.00";
                globalVar.sMeasCurrA[i] = "00.000";
                globalVar.sMeasPowerA[i] = "000.00";

                globalVar.sMeasVoltB[i] = "000.00";
                globalVar.sMeasCurrB[i] = "00.000";
                globalVar.sMeasPowerB[i] = "000.00";
            }

            // Set once here and not changed by this window; extra GPIB units use the literal 2 and
            // 3 instead.
            globalVar.iDeviceComm = 1;
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// Offers a newer build when a remote XML file names a version above this assembly's. Any
        /// network or parse failure is swallowed and leaves newVersion null; Version.CompareTo
        /// returns a positive value for a null argument, so the comparison below is then false and
        /// no prompt appears. The prompt, when shown, either opens the download address and exits,
        /// or lets start-up continue.
        /// </summary>
        private void CheckGuiUpdate()
        {
            string appUrl = "";
            string updateInfo = "http://updates.example/software/acloadgui.xml"; //this link will give you back information as to what the most up to date version is
            Version newVersion = null;
            XmlTextReader reader = null;

            try
            {
                // Tests general connectivity first so that the update request is skipped when the
                // test fails.
                bool is_connected = CheckForInternetConnection(); //Check connection to internet

                if (is_connected) // if internet is connected, then check  if update is available
                {
                    var req = WebRequest.Create(updateInfo);
                    // The timeout, in milliseconds, applies to GetResponse; a slower server
                    // throws, the catch below takes it, and start-up continues without a prompt.
                    req.Timeout = 3000; // don't want to wait forever, right?
                    // The file is read from this one response, which reader.Close releases
                    reader = new XmlTextReader(req.GetResponse().GetResponseStream()); // this is where the exception would get thrown for a really fast response
                    // A DOCTYPE in the reply then throws XmlException, which the catch below
                    // absorbs, instead of being processed.
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    // Skips the XML declaration, whitespace and comments so the check below sees
                    // the root element.
                    reader.MoveToContent();
                    string elementName = "";
                    // Only a root element named acloadgui is read; any other root leaves
                    // newVersion null, and no prompt follows.
                    if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == "acloadgui"))

                    {
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element)
                                elementName = reader.Name;

                            else
                            {
                                if ((reader.NodeType == XmlNodeType.Text) && (reader.HasValue))
                                {
                                    switch (elementName)
                                    {
                                        case "version":
                                            // Version needs at least major and minor parts; text
                                            // that is not in that form throws, the catch ends the
                                            // read, and newVersion keeps whatever it held.
                                            newVersion = new Version(reader.Value);
                                            break;
                                        case "url":
                                            appUrl = reader.Value;
                                            break;
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Closing the reader releases the response stream it was built on, whether or not
                // reading succeeded.
                if (reader != null)
                    reader.Close();
            }

            //Asigning version # to version variable
            Version curVersion = Assembly.GetExecutingAssembly().GetName().Version;

            //Message Box to choice to download a newer version
            if (curVersion.CompareTo(newVersion) < 0)
            {
                // A 1-by-1 transparent window at the top-left corner, kept out of the taskbar, is
                // shown for the length of the prompt and closed afterwards.
                Window backgroundWindow = new Window()
                {
                    AllowsTransparency = true,
                    Background = Brushes.Transparent,
                    WindowStyle = WindowStyle.None,
                    Top = 0,
                    Left = 0,
                    Width = 1,
                    Height = 1,
                    ShowInTaskbar = false,
                };
                backgroundWindow.Show();

                MessageBoxResult result = MessageBox.Show("An updated version 0." + newVersion.Major + "." + newVersion.Minor + "." + newVersion.Revision + " of GARMENIX AC/DC Load Gui is now available, would you like to download it?",
                    "GARMENIX AC/DC Load Gui - Information", MessageBoxButton.YesNo, MessageBoxImage.Information);

                if (result == MessageBoxResult.Yes)
                {
                    Uri downloadUri;
                    // Only absolute http or https addresses are opened; any other text, or a No
                    // answer, falls through to closing the helper window, and start-up goes on.
                    if (Uri.TryCreate(appUrl, UriKind.Absolute, out downloadUri) &&
                        (downloadUri.Scheme == Uri.UriSchemeHttp || downloadUri.Scheme == Uri.UriSchemeHttps))
                    {
                        // Opens the address with the shell's default handler, then ends the
                        // process with exit code 1 so this build does not keep running.
                        Process.Start(downloadUri.AbsoluteUri);
                        System.Environment.Exit(1);
                    }
                }
                backgroundWindow.Close();
            }
        }

        /// <summary>
        /// Reports connectivity as whether a request to one fixed web address opens successfully;
        /// the stream is disposed without being read. Any exception, whatever its cause, gives
        /// false, so a refused or blocked request looks the same as no network.
        /// </summary>
        public static bool CheckForInternetConnection()
        {
            try
            {
                using (var client = new WebClient())
                using (client.OpenRead("http://www.google.com"))
                    return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first line of filePath that contains searchContent, or "notfound" when no
        /// line does. With lines "abc", "x-key-1", "zzz" and a search for "key", it returns
        /// "x-key-1". An empty search matches the first line, an empty file gives "notfound", and a
        /// null search throws from IndexOf once a line is read. A missing file throws when the
        /// stream is opened.
        /// </summary>
        public static string ReadFileContent(string filePath, string searchContent)
        {
            string line = null;

            FileStream licenseFile = null;
            StreamReader sr = null;

            licenseFile = new FileStream(filePath, FileMode.Open);
            sr = new StreamReader(licenseFile);

            do
            {
                // Reads until a match or end of file; the match test uses the culture-sensitive
                // IndexOf(string).
                line = sr.ReadLine();    //Read one line
            } while ((line != null) && (line.IndexOf(searchContent) <= -1));

            if (sr != null)
                sr.Close();

            if (licenseFile != null)
                licenseFile.Close();

            // End of file leaves line null, which is turned into the sentinel the caller compares
            // against.
            if (line == null)             
               line = "notfound";

            return line;
        }        

        #endregion

        #region Functional Methods
                
        /// <summary>
        /// Handles the connect or start button. It resets connection state, checks registration
        /// unless simulation is chosen, and then builds the module list: from the combo boxes for
        /// bus 0, or from the device for serial, GPIB and LAN after sending REMOTE and checking its
        /// status. On success it hides this window and opens MainTab; on a failed status it reports
        /// the error, closes the first connection and leaves this window open for another try.
        /// </summary>
        private void ConnectInterface_Click(object sender, RoutedEventArgs e)
        {
            // Exclusive upper bound for the channel query loop below; 5 means channels 1 to 4.
            int maxModule = 5;
           
            // Fresh helpers on each click replace the ones from any earlier attempt.
            wrCommand = new CommClass.procCommands();
            gmCmd = new GeneralClass.generalMethods();
            // Reset so that a repeated click counts modules from zero again.
            globalVar.iModuleCount = 0;
            globalVar.loadIsOn = false;

            // Clears the per-slot flags that MainTab may have changed during an earlier session.
            for (int iCHN = 1; iCHN < 5; iCHN++)
            {
                globalVar.bLimitIsButtonPressed[iCHN] = false; //return default value upon initial state at starting program
                globalVar.bPsValueIsBeingSet[iCHN] = false;
                globalVar.bBlinkingSet[iCHN] = false;
                globalVar.bBlinkingSetA[iCHN] = false;
                globalVar.bBlinkingSetB[iCHN] = false;
            }

            // The wait cursor is set back to the arrow on each return shown below and at the end
            // of the handler.
            Mouse.OverrideCursor = Cursors.Wait;

            // interface0 is the simulation choice; only the other buses go through the
            // registration check.
            if (interface0.IsChecked == false)
            {
                String licenseString = "notregistered";
                String registeredString = "notfound";

                // Starts the checker and waits a fixed 1.5 seconds instead of waiting for it to
                // exit; the next lines read checklicense.dat and depend on it being there by then.
                Process.Start("CheckSoftwareLicense.exe");
                Thread.Sleep(1500);

                FileStream checklicenseFile = null;
                FileStream licenseFile = null;
                StreamReader srcl = null;
                StreamReader srl = null;
                string filecl = AppDomain.CurrentDomain.BaseDirectory + "checklicense.dat";
                string file = AppDomain.CurrentDomain.BaseDirectory + "License.dat";

                // FileMode.Open requires the file to exist; only the read below sits inside the
                // try.
                checklicenseFile = new FileStream(filecl, FileMode.Open);
                srcl = new StreamReader(checklicenseFile);
                try
                {   
                    // Only the first line is used as the code to look for in License.dat.
                    licenseString = srcl.ReadLine();     //Read one line            
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Reading File Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                finally
                {
                    if (srcl != null)
                        srcl.Close();

                    if (checklicenseFile != null)
                        checklicenseFile.Close();
                }

                              
                // The existence test uses a relative name, resolved against the current directory,
                // while the read uses the full path under the application base directory.
                if (System.IO.File.Exists("License.dat"))
                {
                    registeredString = ReadFileContent(file, licenseString);                   
                }

                // When License.dat holds a line with the code, that line contains it and the check
                // passes. When the file is absent, registeredString stays "notfound", so the check
                // passes only if the code itself is a substring of "notfound".
                if (registeredString.IndexOf(licenseString) == -1)
                {
                    // The dialog text is set before it is shown; the handler then returns without
                    // opening any bus.
                    Unregistered ShowUnregWindowCmd = new Unregistered();
                    ShowUnregWindowCmd.txtReqReg.Text = "The proper registration code for this software has not been entered." +
                    "To request a registration code, click the bottom link or use one of the contact methods below.\n\n" +
                    "Sample Instruments Inc.\n100 Example Road\nSpringfield, ST 00000\nUSA\n\n" +
                    "Phone Numbers\nUSA Toll-free: +1 (800)555-0100\nPhone: +1 (555)555-0100\nFax: +1 (555)555-0101\n" +
                    "Web: http://www.vendor.example\n\nAfter you receive your registration code, " +
                    "choose \"Register...\" from the Help menu\n";

                    Mouse.OverrideCursor = Cursors.Arrow;

                    // ShowDialog blocks until the dialog closes, and this window stays visible
                    // afterwards.
                    ShowUnregWindowCmd.ShowDialog();
                    return;
                }
            }

            // Recorded again inside the bus 0 loop, so each path below sees the series chosen at
            // click time.
            if (modelSeries3A.IsChecked == true)
                globalVar.sModelSeries = "3A";
            else
                globalVar.sModelSeries = "3B";

            // Simulation: model names come from the combo boxes and no device is contacted.
            if (interface0.IsChecked == true)
            {
                for (int i = 1; i < 5; i++)
                {
                    if (modelSeries3A.IsChecked == true)
                    {
                        globalVar.sModelSeries = "3A";

                        if (i == 1)
                        {
                            // Keeps the text before '(' with all spaces removed, so "   3A060-20
                            // (60V/20A-300VA)   " becomes "3A060-20" and the padded NONE entry
                            // becomes "NONE".
                            String[] strArrayM1 = comboBoxM1.SelectedValue.ToString().Split('(');
                            strArrayM1[0] = strArrayM1[0].Replace(" ", "");
                            globalVar.sModelStr[i] = strArrayM1[0];
                            // The list index is kept so that SelectInterface and modelSelect_Click
                            // can restore this selection.
                            globalVar.iRegSimModule[i] = comboBoxM1.SelectedIndex;
                        }
                        if (i == 2)
                        {
                            String[] strArrayM2 = comboBoxM2.SelectedValue.ToString().Split('(');
                            strArrayM2[0] = strArrayM2[0].Replace(" ", "");
                            globalVar.sModelStr[i] = strArrayM2[0];
                            globalVar.iRegSimModule[i] = comboBoxM2.SelectedIndex;
                        }
                        if (i == 3)
                        {
                            String[] strArrayM3 = comboBoxM3.SelectedValue.ToString().Split('(');
                            strArrayM3[0] = strArrayM3[0].Replace(" ", "");
                            globalVar.sModelStr[i] = strArrayM3[0];
                            globalVar.iRegSimModule[i] = comboBoxM3.SelectedIndex;
                        }
                        if (i == 4)
                        {
                            String[] strArrayM4 = comboBoxM4.SelectedValue.ToString().Split('(');
                            strArrayM4[0] = strArrayM4[0].Replace(" ", "");
                            globalVar.sModelStr[i] = strArrayM4[0];
                            globalVar.iRegSimModule[i] = comboBoxM4.SelectedIndex;
                        }
                    }
                    else
                    {
                        // For 3B the chassis lists supply slots 1 to 3.
                        globalVar.sModelSeries = "3B";

                        if (i == 1)
                        {
                            String[] strArrayC1 = comboBoxC1.SelectedValue.ToString().Split('(');
                            strArrayC1[0] = strArrayC1[0].Replace(" ", "");
                            globalVar.sModelStr[i] = strArrayC1[0];
                            // In 3B the index goes to iRegChassisID instead of iRegSimModule.
                            globalVar.iRegChassisID[i] = comboBoxC1.SelectedIndex;

                        }
                        if (i == 2)
                        {
                            String[] strArrayC2 = comboBoxC2.SelectedValue.ToString().Split('(');
                            strArrayC2[0] = strArrayC2[0].Replace(" ", "");
                            globalVar.sModelStr[i] = strArrayC2[0];
                            globalVar.iRegChassisID[i] = comboBoxC2.SelectedIndex;

                        }
                        if (i == 3)
                        {
                            String[] strArrayC3 = comboBoxC3.SelectedValue.ToString().Split('(');
                            strArrayC3[0] = strArrayC3[0].Replace(" ", "");
                            globalVar.sModelStr[i] = strArrayC3[0];
                            globalVar.iRegChassisID[i] = comboBoxC3.SelectedIndex;

                        }

                        // Only three chassis lists exist, so slot 4 is always NONE in 3B.
                        if (i == 4)
                            globalVar.sModelStr[i] = "NONE";
                    }

                    // Counts every slot whose name is not "NONE"; with M1 and M3 set to models and
                    // M2 and M4 at NONE, the count is 2.
                    if (globalVar.sModelStr[i] != "NONE")
                        globalVar.iModuleCount++;
                }

                // Loaded only here, once the simulated model list is known.
                LoadSimPsSetting();
                LoadSimFuncButtons();
                LoadLastSettings();

                // Hidden rather than closed, so this window object stays alive behind MainTab.
                this.Hide();
                // Set before OpenMainTab, so MainTab starts with the simulation bus already
                // recorded.
                globalVar.iInterfaceBus = 0;
                OpenMainTab();
            }
            else if (interface1.IsChecked == true)
            {
                // Serial: the port name comes from the text shown in the port list.
                globalVar.iInterfaceBus = 1;
                globalVar.sInput = comboBoxPort.Text;
                // Takes the text between the first '(' and the first ')', so "USB Serial Port
                // (COM3)" yields "COM3".
                globalVar.sPORT = globalVar.sInput.Remove(globalVar.sInput.IndexOf(')')).Substring(globalVar.sInput.IndexOf('(') + 1);
                globalVar.sPortName = globalVar.sPORT;
                // The list only offers 9600, so this parse sees that value unless the text is
                // edited.
                globalVar.iBaudRate = Int32.Parse(comboBoxbaudRate.Text);
                // The last argument is 0 for serial, the same as for LAN.
                wrCommand.OpenConnection(globalVar.iDeviceComm, globalVar.sPortName, globalVar.iBaudRate, 0);
                // Indices are stored for SelectInterface to restore on the next start.
                globalVar.iRegPort = comboBoxPort.SelectedIndex;
                globalVar.iRegBaudRate = comboBoxbaudRate.SelectedIndex;

                // When bPortOpen is still false after the open call, the handler restores the
                // cursor and returns before sending REMOTE.
                if (globalVar.bPortOpen == false)
                {
                    Mouse.OverrideCursor = Cursors.Arrow;
                    return;
                }
            }
            else if (interface2.IsChecked == true)
            {
                // GPIB: 3A uses one device address, while 3B opens unit 1 and, when checked, units
                // 2 and 3.
                globalVar.iInterfaceBus = 2;

                if (globalVar.sModelSeries == "3A")
                {
                    globalVar.sGpibDevice = comboBoxID3A.Text;
                    globalVar.sGpibPaddress3A = comboBoxPA3A.Text;
                    // "None" is passed as secondary address 0; any other entry is a number from 96
                    // to 124.
                    globalVar.sGpibSaddress = (comboBoxSA3A.Text == "None") ? "0" : comboBoxSA3A.Text;
                    wrCommand.OpenConnection(globalVar.iDeviceComm, globalVar.sGpibDevice, Int32.Parse(globalVar.sGpibPaddress3A), Int32.Parse(globalVar.sGpibSaddress));
                }
                else
                {
                    // All 3B units share the one device number chosen for unit 1.
                    globalVar.sGpibDevice = comboBoxID3B1.Text;

                    globalVar.sGpibPaddress3B1 = comboBoxPA3B1.Text;
                    // sGpibSaddress is reused for each unit, so after the calls below it holds the
                    // value of the last unit opened.
                    globalVar.sGpibSaddress = (comboBoxSA3B1.Text == "None") ? "0" : comboBoxSA3B1.Text;
                    wrCommand.OpenConnection(globalVar.iDeviceComm, globalVar.sGpibDevice, Int32.Parse(globalVar.sGpibPaddress3B1), Int32.Parse(globalVar.sGpibSaddress));

                    if (GpibUnitTwo.IsChecked == true)
                    {
                        globalVar.sGpibPaddress3B2 = comboBoxPA3B2.Text;
                        globalVar.sGpibSaddress = (comboBoxSA3B2.Text == "None") ? "0" : comboBoxSA3B2.Text;
                        // Units 2 and 3 use the literal 2 and 3 as the first argument, while unit
                        // 1 uses iDeviceComm.
                        wrCommand.OpenConnection(2, globalVar.sGpibDevice, Int32.Parse(globalVar.sGpibPaddress3B2), Int32.Parse(globalVar.sGpibSaddress));
                    }
                    if (GpibUnitThree.IsChecked == true)
                    {
                        globalVar.sGpibPaddress3B3 = comboBoxPA3B3.Text;
                        globalVar.sGpibSaddress = (comboBoxSA3B3.Text == "None") ? "0" : comboBoxSA3B3.Text;
                        wrCommand.OpenConnection(3, globalVar.sGpibDevice, Int32.Parse(globalVar.sGpibPaddress3B3), Int32.Parse(globalVar.sGpibSaddress));
                    }
                }
            }
            else if (interface3.IsChecked == true)
            {
                // LAN: the address text and port number come straight from the text boxes; a
                // non-numeric port throws from Int32.Parse.
                globalVar.iInterfaceBus = 3;
                globalVar.sIPaddress = txtIPaddressOne.Text;
                globalVar.iIPport = Int32.Parse(txtIPport.Text);
                wrCommand.OpenConnection(globalVar.iDeviceComm, globalVar.sIPaddress, globalVar.iIPport, 0);
            }

            // Bus 0 already opened MainTab above; this block runs only for real buses.
            if (globalVar.iInterfaceBus > 0)
            {
                // Only the return value "00" counts as success in the test below; any other status
                // text takes the error branch.
                globalVar.sIoStatus = wrCommand.WriteData(globalVar.iDeviceComm, "REMOTE" + "\n");

                LoadLastSettings();

                // Hiding first keeps the window out of view during the identity and name queries.
                if (globalVar.sIoStatus == "00")
                {
                    this.Hide();
                    
                    string queryStr = wrCommand.QueryData(globalVar.iDeviceComm, "*IDN?" + "\n");
                    // The second comma field is split at ':' and its first part is compared; a
                    // reply like "A,44M02:x,B" gives "44M02". A reply without a comma has no
                    // second field, and indexing it throws.
                    String[] idnFields = queryStr.Split(',');
                    String[] strArray = idnFields[1].Split(':');

                    if (modelSeries3A.IsChecked == true)
                    {
                        // The compared identity decides how many channels are queried: "44M01"
                        // gives channel 1, "44M02" channels 1 and 2, "44M04" channels 1 to 4, and
                        // any other value keeps the default of 4.
                        if (strArray[0] == "44M01")
                        {
                            maxModule = 2;
                            
                            // "NULL" marks slots past the reported count; the loop below never
                            // reaches them, so they are not counted.
                            globalVar.sModelStr[2] = "NULL";
                            globalVar.sModelStr[3] = "NULL";
                            globalVar.sModelStr[4] = "NULL";
                        }
                        else if (strArray[0] == "44M02")
                        {
                            maxModule = 3;
                            
                            globalVar.sModelStr[3] = "NULL";
                            globalVar.sModelStr[4] = "NULL";
                        }
                        else if (strArray[0] == "44M04")
                            maxModule = 5;
                    }
                    else
                    {
                        // 3B on a real bus queries one channel only.
                        maxModule = 2;     //one unit 3B mode
                        globalVar.sModelStr[2] = "NULL";
                        globalVar.sModelStr[3] = "NULL";
                        globalVar.sModelStr[4] = "NULL";
                    }

                    for (int iCHN = 1; iCHN < maxModule; iCHN++)
                    {
                        // Selects the channel, then asks for its name, so the two commands must
                        // stay in this order.
                        String str = "CHAN " + iCHN + "\n";                      
                        
                        wrCommand.WriteData(globalVar.iDeviceComm, str);
                        globalVar.sModelStr[iCHN] = wrCommand.QueryData(globalVar.iDeviceComm, "Name?" + "\n");
                        // Strips spaces and line endings so that a reply such as " NONE\r\n"
                        // compares equal to "NONE".
                        globalVar.sModelStr[iCHN] = globalVar.sModelStr[iCHN].Replace(" ", "").Replace("\r", "").Replace("\n", "");

                        if (globalVar.sModelStr[iCHN] != "NONE")
                            globalVar.iModuleCount++;
                    }

                    // Opened only after every name has been read, so the count and the names are
                    // complete when MainTab starts.
                    OpenMainTab();
                }
                else
                {
                    // The message depends on the bus; the window stays visible for another
                    // attempt.
                    if (globalVar.iInterfaceBus == 1)
                        MessageBox.Show("Connection failed. Please verify cable is connected or selected COM port is available...","Communication Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    else if (globalVar.iInterfaceBus == 2)
                        MessageBox.Show("Connection failed. Please verify cable is connected or selected GPIB address is corrrect...","Communication Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    else if (globalVar.iInterfaceBus == 3)
                        MessageBox.Show("Connection failed. Please verify cable is connected or selected IP address is valid...","Communication Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // Closes the first connection only, the one the status was read from.
                    wrCommand.CloseConnection(globalVar.iDeviceComm);
                }
            }
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Fills the simulation lists: each module list gets NONE plus three entries and each
        /// chassis list gets NONE plus nine. Each entry is padded text, and ConnectInterface_Click
        /// keeps only what precedes '(' without spaces, so neither the padding nor the bracketed
        /// part reaches globalVar.sModelStr.
        /// </summary>
        private void LoadSimSettings()
        {
            try
            {
                comboBoxM1.Items.Add("          NONE                                            ");
                comboBoxM1.Items.Add("          3A060-20         (60V/20A-300VA)                ");
                comboBoxM1.Items.Add("          3A150-08         (150V/8A-300VA)                ");
                comboBoxM1.Items.Add("          3A300-04         (300V/4A-300VA)                ");

                comboBoxM2.Items.Add("          NONE                                            ");
                comboBoxM2.Items.Add("          3A060-20         (60V/20A-300VA)                ");
                comboBoxM2.Items.Add("          3A150-08         (150V/8A-300VA)                ");
                comboBoxM2.Items.Add("          3A300-04         (300V/4A-300VA)                ");

                comboBoxM3.Items.Add("          NONE                                            ");
                comboBoxM3.Items.Add("          3A060-20         (60V/20A-300VA)                ");
                comboBoxM3.Items.Add("          3A150-08         (150V/8A-300VA)                ");
                comboBoxM3.Items.Add("          3A300-04         (300V/4A-300VA)                ");

                comboBoxM4.Items.Add("          NONE                                            ");
                comboBoxM4.Items.Add("          3A060-20         (60V/20A-300VA)                ");
                comboBoxM4.Items.Add("          3A150-08         (150V/8A-300VA)                ");
                comboBoxM4.Items.Add("          3A300-04         (300V/4A-300VA)                ");

                // Starting choices, which SelectInterface replaces with stored indices when the
                // saved bus is 0.
                comboBoxM1.SelectedIndex = 1;
                comboBoxM2.SelectedIndex = 2;
                comboBoxM3.SelectedIndex = 3;
                comboBoxM4.SelectedIndex = 4;

                comboBoxC1.Items.Add("          NONE                                                   ");
                comboBoxC1.Items.Add("          3B012-12          (300V/12A-1200VA)                    ");
                comboBoxC1.Items.Add("          3B018-18          (300V/18A-1800VA)                    ");
                comboBoxC1.Items.Add("          3B024-24          (300V/24A-2400VA)                    ");
                comboBoxC1.Items.Add("          3B036-36          (300V/36A-3600VA)                    ");
                comboBoxC1.Items.Add("          3B054-54          (300V/54A-5400VA)                    ");
                comboBoxC1.Items.Add("          3B072-72          (300V/72A-7200VA)                    ");
                comboBoxC1.Items.Add("          3B090-90          (300V/126A-9000VA)                   ");
                comboBoxC1.Items.Add("          3B108-108        (300V/126A-10800VA)                  ");
                comboBoxC1.Items.Add("          3B126-126        (300V/126A-12600VA)                  ");

                comboBoxC2.Items.Add("          NONE                                                   ");
                comboBoxC2.Items.Add("          3B012-12          (300V/12A-1200VA)                    ");
                comboBoxC2.Items.Add("          3B018-18          (300V/18A-1800VA)                    ");
                comboBoxC2.Items.Add("          3B024-24          (300V/24A-2400VA)                    ");
                comboBoxC2.Items.Add("          3B036-36          (300V/36A-3600VA)                    ");
                comboBoxC2.Items.Add("          3B054-54          (300V/54A-5400VA)                    ");
                comboBoxC2.Items.Add("          3B072-72          (300V/72A-7200VA)                    ");
                comboBoxC2.Items.Add("          3B090-90          (300V/126A-9000VA)                   ");
                comboBoxC2.Items.Add("          3B108-108        (300V/126A-10800VA)                  ");
                comboBoxC2.Items.Add("          3B126-126        (300V/126A-12600VA)                  ");

                comboBoxC3.Items.Add("          NONE                                                   ");
                comboBoxC3.Items.Add("          3B012-12          (300V/12A-1200VA)                    ");
                comboBoxC3.Items.Add("          3B018-18          (300V/18A-1800VA)                    ");
                comboBoxC3.Items.Add("          3B024-24          (300V/24A-2400VA)                    ");
                comboBoxC3.Items.Add("          3B036-36          (300V/36A-3600VA)                    ");
                comboBoxC3.Items.Add("          3B054-54          (300V/54A-5400VA)                    ");
                comboBoxC3.Items.Add("          3B072-72          (300V/72A-7200VA)                    ");
                comboBoxC3.Items.Add("          3B090-90          (300V/126A-9000VA)                   ");
                comboBoxC3.Items.Add("          3B108-108        (300V/126A-10800VA)                  ");
                comboBoxC3.Items.Add("          3B126-126        (300V/126A-12600VA)                  ");

                // Item 0 is NONE in each chassis list; MultiPhase3B_Click treats index 0 as an
                // empty slot.
                comboBoxC1.SelectedIndex = 1;
                comboBoxC2.SelectedIndex = 2;
                comboBoxC3.SelectedIndex = 3;
            }

            catch (ManagementException e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Lists serial devices through WMI and offers only 9600 baud. It runs at start-up and
        /// again on a double-click of the port list, and a ManagementException from the query is
        /// shown in a message box instead of propagating.
        /// </summary>
        private void LoadSerialSettings()
        {
            try
            {
                // Narrows the query to devices whose description contains "COM"; the caption check
                // below filters further.
                ManagementObjectSearcher mManager = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE Description LIKE '%COM%'");

                // Clearing first keeps a refresh from adding duplicate entries.
                comboBoxPort.Items.Clear();
                comboBoxbaudRate.Items.Clear();

                // Get the PnP Manageable Devices names and add it to the combo box
                foreach (ManagementObject mObject in mManager.Get())
                {
                    // Only captions with "(COM" are added, because ConnectInterface_Click pulls
                    // the port name out of the parentheses.
                    if (mObject["Caption"].ToString().Contains("(COM"))
                        comboBoxPort.Items.Add(mObject["Caption"].ToString());
                }

                // A single rate at index 0, so any saved baud index other than 0 has no matching
                // entry.
                comboBoxbaudRate.Items.Add(9600);
                comboBoxbaudRate.SelectedIndex = 0;
                comboBoxPort.SelectedIndex = 0;
            }
            catch (ManagementException e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Fills the GPIB lists: device numbers 0 to 5, primary addresses 1 to 31, and secondary
        /// entries "None" followed by 96 to 124. The position of each entry is part of the saved
        /// format: primary index is address minus one, and secondary index is 0 for "None" or
        /// address minus 95, so 96 sits at index 1.
        /// </summary>
        private void LoadGPIBsettings()
        {
            try
            {
                comboBoxID3A.Items.Clear();
                comboBoxPA3A.Items.Clear();
                comboBoxSA3A.Items.Clear();

                // Device numbers start at 0, so SelectInterface can use the stored device text
                // directly as the index.
                for (int i = 0; i < 6; i++)
                    comboBoxID3A.Items.Add(i);

                // Index 0 holds address 1, hence the minus one wherever a saved address is
                // applied.
                for (int i = 1; i < 32; i++)
                    comboBoxPA3A.Items.Add(i);

                comboBoxSA3A.Items.Add("None");
                // The upper bound is exclusive, so the last secondary address is 124.
                for (int i = 96; i < 125; i++)
                    comboBoxSA3A.Items.Add(i);

                comboBoxID3A.SelectedIndex = 0;
                comboBoxPA3A.SelectedIndex = 0;
                comboBoxSA3A.SelectedIndex = 0;

                comboBoxID3B1.Items.Clear();
                comboBoxPA3B1.Items.Clear();
                comboBoxSA3B1.Items.Clear();
                comboBoxPA3B2.Items.Clear();
                comboBoxSA3B2.Items.Clear();
                comboBoxPA3B3.Items.Clear();
                comboBoxSA3B3.Items.Clear();

                for (int i = 0; i < 6; i++)
                    comboBoxID3B1.Items.Add(i);

                for (int i = 1; i < 32; i++)
                {
                    comboBoxPA3B1.Items.Add(i);
                    comboBoxPA3B2.Items.Add(i);
                    comboBoxPA3B3.Items.Add(i);
                }

                comboBoxSA3B1.Items.Add("None");
                comboBoxSA3B2.Items.Add("None");
                comboBoxSA3B3.Items.Add("None");
                for (int i = 96; i < 125; i++)
                {
                    comboBoxSA3B1.Items.Add(i);
                    comboBoxSA3B2.Items.Add(i);
                    comboBoxSA3B3.Items.Add(i);
                }

                comboBoxID3B1.SelectedIndex = 0;
                comboBoxPA3B1.SelectedIndex = 0;
                comboBoxSA3B1.SelectedIndex = 0;

                // Units 2 and 3 start at addresses 2 and 3, so all three 3B units default to
                // different addresses.
                comboBoxPA3B2.SelectedIndex = 1;
                comboBoxSA3B2.SelectedIndex = 0;
                comboBoxPA3B3.SelectedIndex = 2;
                comboBoxSA3B3.SelectedIndex = 0;
            }
            catch (ManagementException e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// A double-click reruns the WMI query, picking up ports added since start-up.
        /// </summary>
        private void comboBoxPort_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            LoadSerialSettings();
        }

        /// <summary>
        /// Shows the settings group for the given bus and series, checks the matching radio button,
        /// sets the button caption and records bus in iRegInterfaceBus. It then restores the stored
        /// list selections for that bus and relabels the slots from the coupling flags. A bus value
        /// other than 0 to 3 skips the first part and only applies the flags and labels.
        /// </summary>
        private void SelectInterface(int bus)
        {
            if (bus == 0)
            {
                // Simulation shows one of two module groups, depending on the saved series.
                if (globalVar.sModelSeries == "3A")
                {
                    grpGPIB3A.Visibility = System.Windows.Visibility.Hidden;
                    grpGPIB3B.Visibility = System.Windows.Visibility.Hidden;
                    grpRS232.Visibility = System.Windows.Visibility.Hidden;
                    grpSim3A.Visibility = System.Windows.Visibility.Visible;
                    grpSim3B.Visibility = System.Windows.Visibility.Hidden;
                    grpLAN.Visibility = System.Windows.Visibility.Hidden;

                    interface0.IsChecked = true;
                    ConnectInterface.Content = "Start...";
                    globalVar.iRegInterfaceBus = 0;

                    // Stored indices from LoadInitialSetup; the caption reads "Start..." because
                    // no device is contacted.
                    comboBoxM1.SelectedIndex = globalVar.iRegSimModule[1];
                    comboBoxM2.SelectedIndex = globalVar.iRegSimModule[2];
                    comboBoxM3.SelectedIndex = globalVar.iRegSimModule[3];
                    comboBoxM4.SelectedIndex = globalVar.iRegSimModule[4];

                    chkMultiPhase3A.Visibility = System.Windows.Visibility.Visible;
                    chkMultiPhase3B.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    grpGPIB3A.Visibility = System.Windows.Visibility.Hidden;
                    grpGPIB3B.Visibility = System.Windows.Visibility.Hidden;
                    grpRS232.Visibility = System.Windows.Visibility.Hidden;
                    grpSim3B.Visibility = System.Windows.Visibility.Visible;
                    grpSim3A.Visibility = System.Windows.Visibility.Hidden;
                    grpLAN.Visibility = System.Windows.Visibility.Hidden;

                    interface0.IsChecked = true;
                    ConnectInterface.Content = "Start...";
                    globalVar.iRegInterfaceBus = 0;

                    // Only the first chassis list is restored from the registry; the other two
                    // keep their defaults.
                    comboBoxC1.SelectedIndex = globalVar.iRegChassisID[1];

                    chkMultiPhase3B.Visibility = System.Windows.Visibility.Visible;
                    chkMultiPhase3A.Visibility = System.Windows.Visibility.Hidden;
                }

            }
            else if (bus == 1)
            {
                grpGPIB3A.Visibility = System.Windows.Visibility.Hidden;
                grpGPIB3B.Visibility = System.Windows.Visibility.Hidden;
                grpRS232.Visibility = System.Windows.Visibility.Visible;
                grpSim3A.Visibility = System.Windows.Visibility.Hidden;
                grpSim3B.Visibility = System.Windows.Visibility.Hidden;
                grpLAN.Visibility = System.Windows.Visibility.Hidden;

                interface1.IsChecked = true;
                ConnectInterface.Content = "Connect...";
                globalVar.iRegInterfaceBus = 1;

                // Both indices must exist in lists LoadSerialSettings built; the baud list holds
                // only index 0.
                comboBoxPort.SelectedIndex = globalVar.iRegPort;
                comboBoxbaudRate.SelectedIndex = globalVar.iRegBaudRate;

                if (globalVar.sModelSeries == "3A")
                {
                    chkMultiPhase3A.Visibility = System.Windows.Visibility.Visible;
                    chkMultiPhase3B.Visibility = System.Windows.Visibility.Hidden;
                }

                // On serial with 3B neither coupling checkbox is shown.
                if (globalVar.sModelSeries == "3B")
                {
                    chkMultiPhase3A.Visibility = System.Windows.Visibility.Hidden;
                    chkMultiPhase3B.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else if (bus == 2)
            {
                if (globalVar.sModelSeries == "3A")
                {
                    grpGPIB3A.Visibility = System.Windows.Visibility.Visible;
                    // Stored device text "3" selects index 3, since the list starts at 0.
                    comboBoxID3A.SelectedIndex = Int32.Parse(globalVar.sGpibDevice);
                    // Primary addresses start at 1 in the list, so a stored "5" selects index 4.
                    comboBoxPA3A.SelectedIndex = Int32.Parse(globalVar.sGpibPaddress3A) - 1;
                    // Item 0 is "None" (saved as "0") and items 1 on are addresses 96 on
                    comboBoxSA3A.SelectedIndex = (globalVar.sGpibSaddress == "0") ? 0 : Int32.Parse(globalVar.sGpibSaddress) - 95;

                    chkMultiPhase3A.Visibility = System.Windows.Visibility.Visible;
                    chkMultiPhase3B.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    grpGPIB3B.Visibility = System.Windows.Visibility.Visible;
                    comboBoxID3B1.SelectedIndex = Int32.Parse(globalVar.sGpibDevice);
                    // All three unit addresses are restored, but only one stored secondary address
                    // exists, and it goes to unit 1.
                    comboBoxPA3B1.SelectedIndex = Int32.Parse(globalVar.sGpibPaddress3B1) - 1;
                    comboBoxPA3B2.SelectedIndex = Int32.Parse(globalVar.sGpibPaddress3B2) - 1;
                    comboBoxPA3B3.SelectedIndex = Int32.Parse(globalVar.sGpibPaddress3B3) - 1;
                    comboBoxSA3B1.SelectedIndex = (globalVar.sGpibSaddress == "0") ? 0 : Int32.Parse(globalVar.sGpibSaddress) - 95;

                    chkMultiPhase3B.Visibility = System.Windows.Visibility.Hidden;
                    chkMultiPhase3A.Visibility = System.Windows.Visibility.Hidden;
                }

                grpRS232.Visibility = System.Windows.Visibility.Hidden;
                grpSim3A.Visibility = System.Windows.Visibility.Hidden;
                grpSim3B.Visibility = System.Windows.Visibility.Hidden;
                grpLAN.Visibility = System.Windows.Visibility.Hidden;

                interface2.IsChecked = true;
                ConnectInterface.Content = "Connect...";
                globalVar.iRegInterfaceBus = 2;
            }
            else if (bus == 3)
            {
                if (globalVar.sModelSeries == "3A")
                {
                    // With 3A only one IP field is used, so the second and third fields and all
                    // three unit checkboxes are hidden.
                    grpLAN.Visibility = System.Windows.Visibility.Visible;

                    lblIPaddressThree.Visibility = System.Windows.Visibility.Hidden;
                    lblIPaddressTwo.Visibility = System.Windows.Visibility.Hidden;
                    brdIpTxtThree.Visibility = System.Windows.Visibility.Hidden;
                    brdIpTxtTwo.Visibility = System.Windows.Visibility.Hidden;
                    chkLanUnitThree.Visibility = System.Windows.Visibility.Hidden;
                    chkLanUnitTwo.Visibility = System.Windows.Visibility.Hidden;
                    chkLanUnitOne.Visibility = System.Windows.Visibility.Hidden;

                    chkMultiPhase3A.Visibility = System.Windows.Visibility.Visible;
                    chkMultiPhase3B.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    // For 3B on LAN the unit 1 GPIB lists are also restored from the stored
                    // values, although their group stays hidden.
                    grpLAN.Visibility = System.Windows.Visibility.Visible;
                    comboBoxID3B1.SelectedIndex = Int32.Parse(globalVar.sGpibDevice);
                    comboBoxPA3B1.SelectedIndex = Int32.Parse(globalVar.sGpibPaddress3B1) - 1;
                    comboBoxSA3B1.SelectedIndex = (globalVar.sGpibSaddress == "0") ? 0 : Int32.Parse(globalVar.sGpibSaddress) - 95;

                    chkMultiPhase3B.Visibility = System.Windows.Visibility.Visible;
                    chkMultiPhase3A.Visibility = System.Windows.Visibility.Hidden;
                }

                grpGPIB3A.Visibility = System.Windows.Visibility.Hidden;
                grpGPIB3B.Visibility = System.Windows.Visibility.Hidden;
                grpRS232.Visibility = System.Windows.Visibility.Hidden;
                grpSim3A.Visibility = System.Windows.Visibility.Hidden;
                grpSim3B.Visibility = System.Windows.Visibility.Hidden;

                interface3.IsChecked = true;
                ConnectInterface.Content = "Connect...";
                globalVar.iRegInterfaceBus = 3;
              
            }

            // A flag of exactly 1 checks the box; any other value leaves it unchecked.
            chkMultiPhase3A.IsChecked = globalVar.iAseriesCoupledAll == 1;
            chkMultiPhase3B.IsChecked = globalVar.iBseriesCoupledAll == 1;

            // The series radio buttons follow globalVar.sModelSeries, which any text but "3A" maps
            // to 3B.
            if (globalVar.sModelSeries == "3A")
            {
                modelSeries3A.IsChecked = true;
                modelSeries3B.IsChecked = false;
                if (chkMultiPhase3A.IsChecked == true)
                {
                    lblM1.Content = "Phs A";
                    lblM2.Content = "Phs B";
                    lblM3.Content = "Phs C";
                }
                else
                {
                    lblM1.Content = "Module #1";
                    lblM2.Content = "Module #2";
                    lblM3.Content = "Module #3";
                }
                // For 3A the unit checkboxes read "#2" and "#3" here whatever the coupling state.
                GpibUnitTwo.Content = "#2";
                GpibUnitThree.Content = "#3";
            }
            else
            {
                modelSeries3A.IsChecked = false;
                modelSeries3B.IsChecked = true;
                if (chkMultiPhase3B.IsChecked == true)
                {
                    lblC1.Content = "Phs A";
                    lblC2.Content = "Phs B";
                    lblC3.Content = "Phs C";
                }
                else
                {
                    lblC1.Content = "Unit #1";
                    lblC2.Content = "Unit #2";
                    lblC3.Content = "Unit #3";
                }
                // For 3B they read "Phs B" and "Phs C" here even when coupling is off.
                GpibUnitTwo.Content = "Phs B";
                GpibUnitThree.Content = "Phs C";
            }
        }

        private void selectInterface_Click(object sender, RoutedEventArgs e)
        {
            // A new helper is made on each click and kept in dmCmd.
            dmCmd = new DisplayClass.displayMethods();

            int iBus;
            string strID;

            String radioButtonName = ((RadioButton)sender).Name;
            // The bus number comes from dmCmd.QueryChannel, given the Name of the clicked radio
            // button; strID is not used here.
            dmCmd.QueryChannel(radioButtonName, out iBus, out strID);

            // Reusing SelectInterface keeps the click and the start-up paths laying out the window
            // the same way.
            SelectInterface(iBus);
        }

        /// <summary>
        /// Starts the program at the relative path below, which resolves against the current
        /// directory; if it cannot be started, Start throws and nothing here catches it.
        /// </summary>
        private void LocateIP_Click(object sender, RoutedEventArgs e)
        {
            string app = "DeviceInstaller\\DeviceInstaller.exe";

            Process locateIP = new Process();
            locateIP.StartInfo.FileName = app;
            locateIP.Start();
        }

        /// <summary>
        /// Re-applies the layout when the series radio changes, branching on the checked bus. On
        /// bus 0 it also records the new series and unchecks the other series' coupling box.
        /// Afterwards both coupling checkboxes are read in turn to set the labels and store
        /// iAseriesCoupledAll and iBseriesCoupledAll; the second block overwrites the GPIB unit
        /// captions only when chkMultiPhase3B is unchecked.
        /// </summary>
        private void modelSelect_Click(object sender, RoutedEventArgs e)
        {
            if (interface0.IsChecked == true)
            {
                if (modelSeries3A.IsChecked == true)
                {
                    grpGPIB3A.Visibility = System.Windows.Visibility.Hidden;
                    grpRS232.Visibility = System.Windows.Visibility.Hidden;
                    grpSim3A.Visibility = System.Windows.Visibility.Visible;
                    grpSim3B.Visibility = System.Windows.Visibility.Hidden;
                    grpLAN.Visibility = System.Windows.Visibility.Hidden;

                    interface0.IsChecked = true;
                    ConnectInterface.Content = "Start...";
                    globalVar.iRegInterfaceBus = 0;

                    comboBoxM1.SelectedIndex = globalVar.iRegSimModule[1];
                    comboBoxM2.SelectedIndex = globalVar.iRegSimModule[2];
                    comboBoxM3.SelectedIndex = globalVar.iRegSimModule[3];
                    comboBoxM4.SelectedIndex = globalVar.iRegSimModule[4];

                    // Only the simulation branch writes the series into globalVar; on other buses
                    // ConnectInterface_Click reads it from the radio buttons.
                    globalVar.sModelSeries = "3A";
                    chkMultiPhase3B.IsChecked = false;

                    chkMultiPhase3A.Visibility = System.Windows.Visibility.Visible;
                    chkMultiPhase3B.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    grpGPIB3B.Visibility = System.Windows.Visibility.Hidden;
                    grpRS232.Visibility = System.Windows.Visibility.Hidden;
                    grpSim3B.Visibility = System.Windows.Visibility.Visible;
                    grpSim3A.Visibility = System.Windows.Visibility.Hidden;
                    grpLAN.Visibility = System.Windows.Visibility.Hidden;

                    interface0.IsChecked = true;
                    ConnectInterface.Content = "Start...";
                    globalVar.iRegInterfaceBus = 0;

                    globalVar.sModelSeries = "3B";
                    chkMultiPhase3A.IsChecked = false;

                    chkMultiPhase3B.Visibility = System.Windows.Visibility.Visible;
                    chkMultiPhase3A.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else if (interface1.IsChecked == true)
            {
                if (modelSeries3A.IsChecked == true)
                {
                    chkMultiPhase3A.Visibility = System.Windows.Visibility.Visible;
                    chkMultiPhase3B.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    chkMultiPhase3B.Visibility = System.Windows.Visibility.Hidden;
                    chkMultiPhase3A.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else if (interface2.IsChecked == true)
            {
                if (modelSeries3A.IsChecked == true)
                {
                    grpGPIB3A.Visibility = System.Windows.Visibility.Visible;
                    grpGPIB3B.Visibility = System.Windows.Visibility.Hidden;
                    chkMultiPhase3A.Visibility = System.Windows.Visibility.Visible;
                    chkMultiPhase3B.Visibility = System.Windows.Visibility.Hidden;
                    // Restores the stored primary address by the same minus-one mapping
                    // SelectInterface uses.
                    comboBoxPA3A.SelectedIndex = Int32.Parse(globalVar.sGpibPaddress3A) - 1;
                }
                else
                {
                    grpGPIB3B.Visibility = System.Windows.Visibility.Visible;
                    grpGPIB3A.Visibility = System.Windows.Visibility.Hidden;
                    chkMultiPhase3B.Visibility = System.Windows.Visibility.Hidden;
                    chkMultiPhase3A.Visibility = System.Windows.Visibility.Hidden;
                    // All three unit addresses are restored when switching to 3B on GPIB.
                    comboBoxPA3B1.SelectedIndex = Int32.Parse(globalVar.sGpibPaddress3B1) - 1;
                    comboBoxPA3B2.SelectedIndex = Int32.Parse(globalVar.sGpibPaddress3B2) - 1;
                    comboBoxPA3B3.SelectedIndex = Int32.Parse(globalVar.sGpibPaddress3B3) - 1;
                }
            }
            else if (interface3.IsChecked == true)
            {
                if (modelSeries3A.IsChecked == true)
                {
                    // 3A on LAN uses one address, so the second and third fields and the unit
                    // checkboxes are hidden.
                    lblIPaddressThree.Visibility = System.Windows.Visibility.Hidden;
                    lblIPaddressTwo.Visibility = System.Windows.Visibility.Hidden;
                    brdIpTxtThree.Visibility = System.Windows.Visibility.Hidden;
                    brdIpTxtTwo.Visibility = System.Windows.Visibility.Hidden;
                    chkLanUnitThree.Visibility = System.Windows.Visibility.Hidden;
                    chkLanUnitTwo.Visibility = System.Windows.Visibility.Hidden;
                    chkLanUnitOne.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    // 3B on LAN shows fields and checkboxes for three units.
                    lblIPaddressThree.Visibility = System.Windows.Visibility.Visible;
                    lblIPaddressTwo.Visibility = System.Windows.Visibility.Visible;
                    brdIpTxtThree.Visibility = System.Windows.Visibility.Visible;
                    brdIpTxtTwo.Visibility = System.Windows.Visibility.Visible;
                    chkLanUnitThree.Visibility = System.Windows.Visibility.Visible;
                    chkLanUnitTwo.Visibility = System.Windows.Visibility.Visible;
                    chkLanUnitOne.Visibility = System.Windows.Visibility.Visible;

                    chkMultiPhase3B.Visibility = System.Windows.Visibility.Hidden;
                    chkMultiPhase3A.Visibility = System.Windows.Visibility.Hidden;
                }
            }

            // Runs for every bus, so the stored coupling flags follow the checkboxes after each
            // series change.
            if (chkMultiPhase3A.IsChecked == true)
            {
                GpibUnitTwo.Content = "Phs B";
                GpibUnitThree.Content = "Phs C";
                lblM1.Content = "Phs A";
                lblM2.Content = "Phs B";
                lblM3.Content = "Phs C";

                globalVar.iAseriesCoupledAll = 1;
            }
            else
            {
                GpibUnitTwo.Content = "#2";
                GpibUnitThree.Content = "#3";
                lblM1.Content = "Module #1";
                lblM2.Content = "Module #2";
                lblM3.Content = "Module #3";

                globalVar.iAseriesCoupledAll = 0;
            }

            // Also relabels the LAN unit checkboxes, which the 3A block leaves alone.
            if (chkMultiPhase3B.IsChecked == true)
            {
                lblC1.Content = "Phs A";
                lblC2.Content = "Phs B";
                lblC3.Content = "Phs C";

                chkLanUnitOne.Content = "Phs A";
                chkLanUnitTwo.Content = "Phs B";
                chkLanUnitThree.Content = "Phs C";

                globalVar.iBseriesCoupledAll = 1;
            }
            else
            {
                GpibUnitTwo.Content = "#2";
                GpibUnitThree.Content = "#3";
                lblC1.Content = "Unit #1";
                lblC2.Content = "Unit #2";
                lblC3.Content = "Unit #3";

                chkLanUnitOne.Content = "Unit #1";
                chkLanUnitTwo.Content = "Unit #2";
                chkLanUnitThree.Content = "Unit #3";

                globalVar.iBseriesCoupledAll = 0;
            }
        }

        /// <summary>
        /// Runs GenerateSLCode.exe, waits a fixed 1.5 seconds, reads the first line of slcode.dat
        /// from the base directory and shows it in the Register dialog. If the read throws, the
        /// message is shown and "SL" stays as the code; an empty file gives null, so the label
        /// shows only its prefix. A missing file throws when the stream is opened, outside the try.
        /// </summary>
        private void Register_Click(object sender, RoutedEventArgs e)
        {
            String licenseString = "SL";
            Register registerCmd = new Register();

            gmCmd = new GeneralClass.generalMethods();

            // The pause is fixed rather than a wait for exit, so the file is read 1.5 seconds
            // after the start whether or not the program has finished.
            Process.Start("GenerateSLCode.exe");

            Thread.Sleep(1500);

            FileStream licenseFile = null;
            StreamReader sr = null;
            string file = AppDomain.CurrentDomain.BaseDirectory + "slcode.dat";
            licenseFile = new FileStream(file, FileMode.Open);
            sr = new StreamReader(licenseFile);

            try
            {
                licenseString = sr.ReadLine();     //Read one line
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Reading File Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                if (sr != null)
                    sr.Close();

                if (licenseFile != null)
                    licenseFile.Close();
            }

            // The code is joined after a fixed label and run of spaces, forming one string for the
            // label.
            registerCmd.lblCpuID.Content = "PC Unique Code :                      " + licenseString;
            // Focus is set before ShowDialog so the text box has it when the dialog opens.
            registerCmd.txtCpuID.Focus();
            registerCmd.ShowDialog();
        }

        private void AboutGui_Click(object sender, RoutedEventArgs e)
        {
            AboutGui aboutCmd = new AboutGui();
            aboutCmd.ShowDialog();
        }

        private void GotoHomePage_Click(object sender, RoutedEventArgs e)
        {
            LaunchHomePage();
        }

        private void LaunchHomePage()
        {
            // Passing an address to Process.Start opens it with the shell's default handler.
            Process.Start("http://www.vendor.example/English/Home.aspx");
        }

        /// <summary>
        /// Unit 2's address lists are usable only while its checkbox is checked, matching
        /// ConnectInterface_Click, which opens unit 2 only in that case.
        /// </summary>
        private void GpibUnitTwo_Click(object sender, RoutedEventArgs e)
        {
            if (GpibUnitTwo.IsChecked == true)
            {
                comboBoxPA3B2.IsEnabled = true;
                comboBoxSA3B2.IsEnabled = true;
            }
            else
            {
                comboBoxPA3B2.IsEnabled = false;
                comboBoxSA3B2.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same rule for unit 3.
        /// </summary>
        private void GpibUnitThree_Click(object sender, RoutedEventArgs e)
        {
            if (GpibUnitThree.IsChecked == true)
            {
                comboBoxPA3B3.IsEnabled = true;
                comboBoxSA3B3.IsEnabled = true;
            }
            else
            {
                comboBoxPA3B3.IsEnabled = false;
                comboBoxSA3B3.IsEnabled = false;
            }
        }

        /// <summary>
        /// Coupling for 3B is allowed only when all three chassis lists hold a model, index 0 being
        /// NONE. With chassis 2 at NONE, a click on the checkbox unchecks it again, restores the
        /// unit labels and stores 0 in iBseriesCoupledAll.
        /// </summary>
        private void MultiPhase3B_Click(object sender, RoutedEventArgs e)
        {
            if (comboBoxC1.SelectedIndex != 0 && comboBoxC2.SelectedIndex != 0 && comboBoxC3.SelectedIndex != 0)               
            {
                if (chkMultiPhase3B.IsChecked == true)
                {
                    // Makes sure the second and third chassis lists are visible before they are
                    // labelled as phases.
                    lblC2.Visibility = System.Windows.Visibility.Visible;
                    comboBoxC2.Visibility = System.Windows.Visibility.Visible;
                    lblC3.Visibility = System.Windows.Visibility.Visible;
                    comboBoxC3.Visibility = System.Windows.Visibility.Visible;

                    GpibUnitTwo.Content = "Phs B";
                    GpibUnitThree.Content = "Phs C";
                    lblC1.Content = "Phs A";
                    lblC2.Content = "Phs B";
                    lblC3.Content = "Phs C";

                    chkLanUnitOne.Content = "Phs A";
                    chkLanUnitTwo.Content = "Phs B";
                    chkLanUnitThree.Content = "Phs C";

                    // Stored for the next start, where SelectInterface turns 1 back into a checked
                    // box.
                    globalVar.iBseriesCoupledAll = 1;
                }
                else
                {
                    GpibUnitTwo.Content = "#2";
                    GpibUnitThree.Content = "#3";
                    lblC1.Content = "Unit #1";
                    lblC2.Content = "Unit #2";
                    lblC3.Content = "Unit #3";

                    chkLanUnitOne.Content = "Unit #1";
                    chkLanUnitTwo.Content = "Unit #2";
                    chkLanUnitThree.Content = "Unit #3";

                    globalVar.iBseriesCoupledAll = 0;
                }
            }
            else
            {
                chkMultiPhase3B.IsChecked = false;

                GpibUnitTwo.Content = "#2";
                GpibUnitThree.Content = "#3";
                lblC1.Content = "Unit #1";
                lblC2.Content = "Unit #2";
                lblC3.Content = "Unit #3";
                chkLanUnitOne.Content = "Unit #1";
                chkLanUnitTwo.Content = "Unit #2";
                chkLanUnitThree.Content = "Unit #3";

                globalVar.iBseriesCoupledAll = 0;
            }
        }

        /// <summary>
        /// Unlike the 3B handler, 3A coupling has no check on the selected modules. Unchecking also
        /// hides the second and third IP fields and unit checkboxes, while the first unit checkbox
        /// is left as it is.
        /// </summary>
        private void MultiPhase3A_Click(object sender, RoutedEventArgs e)
        {
            if (chkMultiPhase3A.IsChecked == true)
            {
                GpibUnitTwo.Content = "Phs B";
                GpibUnitThree.Content = "Phs C";
                lblM1.Content = "Phs A";
                lblM2.Content = "Phs B";
                lblM3.Content = "Phs C";

                // Stored for the next start, where SelectInterface compares it with 1.
                globalVar.iAseriesCoupledAll = 1;
            }
            else
            {
                GpibUnitTwo.Content = "#2";
                GpibUnitThree.Content = "#3";
                lblM1.Content = "Module #1";
                lblM2.Content = "Module #2";
                lblM3.Content = "Module #3";
                lblIPaddressThree.Visibility = System.Windows.Visibility.Hidden;
                lblIPaddressTwo.Visibility = System.Windows.Visibility.Hidden;
                brdIpTxtThree.Visibility = System.Windows.Visibility.Hidden;
                brdIpTxtTwo.Visibility = System.Windows.Visibility.Hidden;
                chkLanUnitThree.Visibility = System.Windows.Visibility.Hidden;
                chkLanUnitTwo.Visibility = System.Windows.Visibility.Hidden;

                globalVar.iAseriesCoupledAll = 0;
            }
        }

        private void LanUnitTwo_Click(object sender, RoutedEventArgs e)
        {
        }

        private void LanUnitThree_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Opens the help file through its shell association, at a path relative to the current
        /// directory.
        /// </summary>
        private void HelpContents_Click(object sender, RoutedEventArgs e)
        {
            String app = "HelpFiles\\GARMENIX ACDC Load Gui Help.chm";
            Process helpProcess = new Process();
            helpProcess.StartInfo.FileName = app;
            helpProcess.Start();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Replaced on each connect click; every open, write, query and close call in this window
        /// goes through it.
        /// </summary>
        private CommClass.procCommands wrCommand { get; set; }

        /// <summary>
        /// Created on each click of a bus radio button, just before it is used.
        /// </summary>
        private DisplayClass.displayMethods dmCmd { get; set; }

        /// <summary>
        /// Assigned in ConnectInterface_Click and Register_Click, each time as a new instance.
        /// </summary>
        private GeneralClass.generalMethods gmCmd { get; set; }

        #endregion
    }
}
