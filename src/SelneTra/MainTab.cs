/*
 * Builds the main window for whatever modules globalVar lists in slots 1 to 4. LoadModules creates
 * its timers, labels the interface bus, then walks the slots. It matches each model to a "volts
 * V/amps A-power VA" description, stores the derived limits in globalVar and shows that slot's
 * controls. Afterwards it keeps one of three measurement tabs by module count, repoints the
 * Measurement 3 fields through UseMeasurementTab, and builds four traces per slot with
 * AddMeasurementLine, which reads the tab visibility just set. An unmatched model ends the slot
 * walk, and the method returns before tabs, charts and the measurement timer are set up.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;

namespace SelneTra
{
    public partial class MainTab : Window
    {
        #region Methods: Module loading

        public void LoadModules()
        {
            // Counts installed slots in slot order; when it equals globalVar.iModuleCount, the
            // current slot is taken as the last one.
            int moduleNum = 0;
            // Becomes true at the slot that brings moduleNum up to iModuleCount, and is never
            // reset afterwards.
            bool lastModule = false;
            string numFormat;
            // Command strings that every installed slot offers in its command-line combo, in this
            // order; 3A slots get "CHAN?" ahead of them.
            string[] cmdItems = { "NAME?", "MODE?", "PROT?", "CLR", "ERR?", "*IDN?", "*ESE?", "*ESR?", "*OPC?", "*STB?", "*RST", "*SRE" };

            // "NULL" is the no-match marker. If no slot is installed it is never replaced, so the
            // check after the loop returns before any tab, chart or timer start.
            globalVar.sModuleDesc = "NULL";
            // Used below only for QueryNumberFormat on the simulated set values.
            dmCmd = new DisplayClass.displayMethods();

            //--- Measurement timer
            measurementTimer = new DispatcherTimer(DispatcherPriority.Render);
            // Created at Render priority, but started only at the very end of this method.
            measurementTimer.Tick += new EventHandler(measurementTimer_Tick);
            // Any real bus polls every 12 seconds; simulation ticks every second.
            if (globalVar.iInterfaceBus > 0)
            {
                measurementTimer.Interval = new TimeSpan(0, 0, 12);
            }
            else
            {
                measurementTimer.Interval = new TimeSpan(0, 0, 1);
            }

            //--- Loop command macro timers
            loopCommandMacroTimer1 = new DispatcherTimer(DispatcherPriority.Render);
            loopCommandMacroTimer1.Tick += new EventHandler(loopCommandMacroTimer1_Tick);
            // All four macro timers share a 5 second period and are only created here, not
            // started.
            loopCommandMacroTimer1.Interval = TimeSpan.FromMilliseconds(5000);
            loopCommandMacroTimer2 = new DispatcherTimer(DispatcherPriority.Render);
            loopCommandMacroTimer2.Tick += new EventHandler(loopCommandMacroTimer2_Tick);
            loopCommandMacroTimer2.Interval = TimeSpan.FromMilliseconds(5000);
            loopCommandMacroTimer3 = new DispatcherTimer(DispatcherPriority.Render);
            loopCommandMacroTimer3.Tick += new EventHandler(loopCommandMacroTimer3_Tick);
            loopCommandMacroTimer3.Interval = TimeSpan.FromMilliseconds(5000);
            loopCommandMacroTimer4 = new DispatcherTimer(DispatcherPriority.Render);
            loopCommandMacroTimer4.Tick += new EventHandler(loopCommandMacroTimer4_Tick);
            loopCommandMacroTimer4.Interval = TimeSpan.FromMilliseconds(5000);

            //--- Data logging timers
            logToFile1 = new DispatcherTimer();
            // The logging timers are wired to their handlers but are given no interval and are not
            // started here.
            logToFile1.Tick += new EventHandler(logToFile1_Tick);
            logToFile2 = new DispatcherTimer();
            logToFile2.Tick += new EventHandler(logToFile2_Tick);
            logToFile3 = new DispatcherTimer();
            logToFile3.Tick += new EventHandler(logToFile3_Tick);
            logToFile4 = new DispatcherTimer();
            logToFile4.Tick += new EventHandler(logToFile4_Tick);
            logToFile1A = new DispatcherTimer();
            logToFile1A.Tick += new EventHandler(logToFile1A_Tick);
            logToFile1B = new DispatcherTimer();
            logToFile1B.Tick += new EventHandler(logToFile1B_Tick);
            logToFile2A = new DispatcherTimer();
            logToFile2A.Tick += new EventHandler(logToFile2A_Tick);
            logToFile2B = new DispatcherTimer();
            logToFile2B.Tick += new EventHandler(logToFile2B_Tick);
            logToFile3A = new DispatcherTimer();
            logToFile3A.Tick += new EventHandler(logToFile3A_Tick);
            logToFile3B = new DispatcherTimer();
            logToFile3B.Tick += new EventHandler(logToFile3B_Tick);
            logToFile4A = new DispatcherTimer();
            logToFile4A.Tick += new EventHandler(logToFile4A_Tick);
            logToFile4B = new DispatcherTimer();
            logToFile4B.Tick += new EventHandler(logToFile4B_Tick);

            //--- Blinking display timers
            blinkingDisplay1 = new DispatcherTimer();
            blinkingDisplay1.Tick += new EventHandler(blinkingDisplay1_Tick);
            // Each slot's blink timer has a quarter-second period; none is started here.
            blinkingDisplay1.Interval = TimeSpan.FromMilliseconds(250);
            blinkingDisplay2 = new DispatcherTimer();
            blinkingDisplay2.Tick += new EventHandler(blinkingDisplay2_Tick);
            blinkingDisplay2.Interval = TimeSpan.FromMilliseconds(250);
            blinkingDisplay3 = new DispatcherTimer();
            blinkingDisplay3.Tick += new EventHandler(blinkingDisplay3_Tick);
            blinkingDisplay3.Interval = TimeSpan.FromMilliseconds(250);
            blinkingDisplay4 = new DispatcherTimer();
            blinkingDisplay4.Tick += new EventHandler(blinkingDisplay4_Tick);
            blinkingDisplay4.Interval = TimeSpan.FromMilliseconds(250);

            //--- Interface label
            if (globalVar.iInterfaceBus == 0)
            {
                // Only simulation mode gets a blink timer for the interface label, and it starts
                // at once with a 400 ms period.
                blinkSimLabel = new DispatcherTimer();
                blinkSimLabel.Tick += new EventHandler(blinkSimLabel_Tick);
                blinkSimLabel.Interval = TimeSpan.FromMilliseconds(400);
                blinkSimLabel.Start();
                // Simulation gets a larger bold Arial label; the bus labels only change their text
                // and colour.
                txtInterface.Text = "Simulation Mode";
                txtInterface.FontSize = 20;
                txtInterface.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
                txtInterface.FontWeight = FontWeights.Bold;
                txtInterface.FontFamily = new FontFamily("Arial");
            }
            else if (globalVar.iInterfaceBus == 1)
            {
                // Bus codes shown here are 1 USB, 2 GPIB and 3 LAN; any other non-zero value
                // leaves the label text as it was.
                txtInterface.Text = "USB Connection";
                txtInterface.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            }
            else if (globalVar.iInterfaceBus == 2)
            {
                txtInterface.Text = "GPIB Connection";
                txtInterface.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            }
            else if (globalVar.iInterfaceBus == 3)
            {
                txtInterface.Text = "LAN Connection";
                txtInterface.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            }

            //--- Set up each installed module
            for (int chan = 1; chan < 5; chan++)
            {
                // Slots run from 1 to 4; index 0 of sModelStr is not read by this loop.
                string model = globalVar.sModelStr[chan];
                // An empty, "NULL" or "NONE" model marks an empty slot; it is skipped without
                // counting toward moduleNum.
                if (model == "NULL" || model == "NONE" || model == "")
                {
                    continue;
                }

                // Counted before matching, so a slot whose model then fails to match still counts
                // toward iModuleCount.
                moduleNum++;
                // Each slot is matched on its own, so a slot no switch knows is reported
                globalVar.sModuleDesc = "NULL";
                // Example: models in slots 1 and 3 with iModuleCount 2. Slot 1 makes moduleNum 1
                // and slot 3 makes it 2, so only slot 3 first sees lastModule true.
                if (moduleNum == globalVar.iModuleCount)
                {
                    lastModule = true;
                }

                // Any series other than "3A" is handled as the 3B layout, and INIT is enabled only
                // for 3A.
                if (globalVar.sModelSeries == "3A")
                {
                    INIT.IsEnabled = true;
                    // Only these three 3A models are known; any other model leaves sModuleDesc at
                    // "NULL".
                    switch (model)
                    {
                        case "3A060-20": globalVar.sModuleDesc = "60V/20A-300VA"; break;
                        case "3A150-08": globalVar.sModuleDesc = "150V/8A-300VA"; break;
                        case "3A300-04": globalVar.sModuleDesc = "300V/4A-300VA"; break;
                    }
                }
                else
                {
                    INIT.IsEnabled = false;
                    // Each description has the "volts V/amps A-power VA" shape that the parsing
                    // below depends on.
                    switch (model)
                    {
                        case "3B012-12": globalVar.sModuleDesc = "300V/12A-1200VA"; break;
                        case "3B018-18": globalVar.sModuleDesc = "300V/18A-1800VA"; break;
                        case "3B024-24": globalVar.sModuleDesc = "300V/24A-2400VA"; break;
                        case "3B036-36": globalVar.sModuleDesc = "300V/36A-3600VA"; break;
                        case "3B054-54": globalVar.sModuleDesc = "300V/54A-5400VA"; break;
                        case "3B072-72": globalVar.sModuleDesc = "300V/72A-7200VA"; break;
                        case "3B090-90": globalVar.sModuleDesc = "300V/90A-9000VA"; break;
                        case "3B108-108": globalVar.sModuleDesc = "300V/108A-10800VA"; break;
                        case "3B126-126": globalVar.sModuleDesc = "300V/126A-12600VA"; break;
                    }
                }

                // Stops the loop at the first slot whose model has not matched, so later slots
                // stay hidden. The check after the loop then returns before charts and the
                // measurement timer.
                if (globalVar.sModuleDesc == "NULL")
                {
                    MessageBox.Show("Model name is not supported, please verify model selection", "Querying Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    break;
                }

                //--- Split description "V/A-VA" into ratings
                string[] voltParts = globalVar.sModuleDesc.Split('V');
                string volt = voltParts[0];
                // Substring(1) drops the '/' that follows the volts, so the split starts at the
                // current digits.
                string[] currParts = voltParts[1].Substring(1).Split('A');
                string curr = currParts[0];
                // Substring(1) drops the '-'; the 'V' and final 'A' of "VA" were already removed
                // by the earlier splits.
                string power = currParts[1].Substring(1).Split('W')[0];

                // The voltage limit is 10 percent above the rating, so 60 gives 66 and 300 gives
                // 330; the current and power limits equal their ratings.
                globalVar.dVoltMaxLimit[chan] = double.Parse(volt) * 1.1;
                globalVar.dCurrMaxLimit[chan] = double.Parse(curr);
                globalVar.dPowerMaxLimit[chan] = double.Parse(power);
                // Simulated CV set voltages start at the rated voltage, and simulated CR settings
                // start at 60000 ohms for both ranges.
                globalVar.sSimCVSetVoltLr[chan] = volt;
                globalVar.sSimCVSetVoltHr[chan] = volt;
                globalVar.sSimCRSetOhmsLr[chan] = "60000";
                globalVar.sSimCRSetOhmsHr[chan] = "60000";

                // Slot 1 is the only slot that fills scomboCmdLine1 and sets up the 3B multi-phase
                // layout.
                if (chan == 1)
                {
                    if (globalVar.sModelSeries == "3A")
                    {
                        grdModule1.Visibility = Visibility.Visible;
                        // A 3A module gets its own module tab, headed by the model code.
                        tabModule1.Header = model;
                        tabModule1.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Visibility phaseVis;
                        // The multi-phase view is used only when every 3B module is coupled and
                        // the bus is simulation. Then the phase 2 and 3 readouts and phase labels
                        // are shown; otherwise they are hidden and the tab shows this slot's
                        // model.
                        if (globalVar.iBseriesCoupledAll == 1 && globalVar.iInterfaceBus == 0)
                        {
                            wTabChassis1.Header = "Load Control/Status";
                            wChassisModel1.Content = "AC/DC ELECTRONIC LOAD  - Multi-phase Configuration";
                            phaseVis = Visibility.Visible;
                        }
                        else
                        {
                            wTabChassis1.Header = model;
                            wChassisModel1.Content = "AC/DC ELECTRONIC LOAD  " + globalVar.sModuleDesc + "   " + model;
                            phaseVis = Visibility.Hidden;
                        }
                        wTabChassis1.Visibility = Visibility.Visible;
                        xUnitNumTwoV2.Visibility = phaseVis;
                        xUitNumTwoI2.Visibility = phaseVis;
                        xUnitNumTwoP2.Visibility = phaseVis;
                        yUnitNumThreeV3.Visibility = phaseVis;
                        yUnitNumThreeI3.Visibility = phaseVis;
                        yUnitNumThreeP3.Visibility = phaseVis;
                        wLblPhs1.Visibility = phaseVis;
                        wLblPhs2.Visibility = phaseVis;
                        wLblPhs3.Visibility = phaseVis;
                    }
                    // Per-slot display shared by both series: its summary grid, model label, the
                    // single-module power-source grid with the D grid hidden, and its chart.
                    grdDisplayS1.Visibility = Visibility.Visible;
                    lblModelS1.FontSize = 13;
                    lblModelS1.Content = globalVar.sModuleDesc + "  " + model;
                    PsgrdDisplayS1.Visibility = Visibility.Visible;
                    PsgrdDisplayD1.Visibility = Visibility.Hidden;
                    PsModuleS1.Visibility = Visibility.Visible;
                    SgrdDisplayS1.Visibility = Visibility.Visible;
                    // In simulation, the power-source set values keep the decimal places they were
                    // stored with, so "120.5" is formatted with "0.0" as "120.5". double.Parse
                    // throws if the stored string is null or not a number. These values are read
                    // before LoadSimModSettings runs further down.
                    if (globalVar.iInterfaceBus == 0)
                    {
                        dmCmd.QueryNumberFormat(globalVar.sSimSetPsVolt[chan], out numFormat);
                        pStxtVoltS1.Text = double.Parse(globalVar.sSimSetPsVolt[chan]).ToString(numFormat);
                        dmCmd.QueryNumberFormat(globalVar.sSimSetPsCurr[chan], out numFormat);
                        pStxtCurrS1.Text = double.Parse(globalVar.sSimSetPsCurr[chan]).ToString(numFormat);
                    }
                    PsgrdModule1.Visibility = Visibility.Visible;
                    chartDisplay1.Visibility = Visibility.Visible;
                    // Slots 1 and 3 take the right-edge tab style only when they hold the last
                    // module and it is a 3A module.
                    if (lastModule && globalVar.sModelSeries == "3A")
                    {
                        tabModule1.Style = this.Resources["styleTabItemRight"] as Style;
                    }
                    // "CHAN?" is offered only for 3A modules, and it goes first in the list.
                    if (globalVar.sModelSeries == "3A")
                    {
                        comboCmdLine1.Items.Add("CHAN?");
                    }
                    // The same list goes into both the slot 1 command combo and scomboCmdLine1,
                    // but "CHAN?" goes only into the first.
                    foreach (string cmd in cmdItems)
                    {
                        comboCmdLine1.Items.Add(cmd);
                    }
                    foreach (string cmd in cmdItems)
                    {
                        scomboCmdLine1.Items.Add(cmd);
                    }
                }
                else if (chan == 2)
                {
                    if (globalVar.sModelSeries == "3A")
                    {
                        grdModule2.Visibility = Visibility.Visible;
                        tabModule2.Header = model;
                        tabModule2.Visibility = Visibility.Visible;
                    }
                    else if (globalVar.iBseriesCoupledAll == 0)
                    {
                        wTabChassis2.Header = model;
                        wTabChassis2.Visibility = Visibility.Visible;
                        wChassisModel2.Content = "AC/DC ELECTRONIC LOAD  " + globalVar.sModuleDesc + "   " + model;
                    }
                    grdDisplayS2.Visibility = Visibility.Visible;
                    lblModelS2.FontSize = 13;
                    lblModelS2.Content = globalVar.sModuleDesc + "  " + model;
                    PsgrdDisplayS2.Visibility = Visibility.Visible;
                    PsgrdDisplayD2.Visibility = Visibility.Hidden;
                    PsModuleS2.Visibility = Visibility.Visible;
                    SgrdDisplayS2.Visibility = Visibility.Visible;
                    if (globalVar.iInterfaceBus == 0)
                    {
                        dmCmd.QueryNumberFormat(globalVar.sSimSetPsVolt[chan], out numFormat);
                        pStxtVoltS2.Text = double.Parse(globalVar.sSimSetPsVolt[chan]).ToString(numFormat);
                        dmCmd.QueryNumberFormat(globalVar.sSimSetPsCurr[chan], out numFormat);
                        pStxtCurrS2.Text = double.Parse(globalVar.sSimSetPsCurr[chan]).ToString(numFormat);
                    }
                    PsgrdModule2.Visibility = Visibility.Visible;
                    chartDisplay2.Visibility = Visibility.Visible;
                    // Slots 2 and 4 take the right-edge style whenever they hold the last module,
                    // whatever the series.
                    if (lastModule)
                    {
                        tabModule2.Style = this.Resources["styleTabItemRight"] as Style;
                    }
                    if (globalVar.sModelSeries == "3A")
                    {
                        comboCmdLine2.Items.Add("CHAN?");
                    }
                    foreach (string cmd in cmdItems)
                    {
                        comboCmdLine2.Items.Add(cmd);
                    }
                }
                else if (chan == 3)
                {
                    if (globalVar.sModelSeries == "3A")
                    {
                        grdModule3.Visibility = Visibility.Visible;
                        tabModule3.Header = model;
                        tabModule3.Visibility = Visibility.Visible;
                    }
                    else if (globalVar.iBseriesCoupledAll == 0)
                    {
                        wTabChassis3.Header = model;
                        wTabChassis3.Visibility = Visibility.Visible;
                        wChassisModel3.Content = "AC/DC ELECTRONIC LOAD  " + globalVar.sModuleDesc + "   " + model;
                    }
                    grdDisplayS3.Visibility = Visibility.Visible;
                    lblModelS3.FontSize = 13;
                    lblModelS3.Content = globalVar.sModuleDesc + "  " + model;
                    PsgrdDisplayS3.Visibility = Visibility.Visible;
                    PsgrdDisplayD3.Visibility = Visibility.Hidden;
                    PsModuleS3.Visibility = Visibility.Visible;
                    SgrdDisplayS3.Visibility = Visibility.Visible;
                    if (globalVar.iInterfaceBus == 0)
                    {
                        dmCmd.QueryNumberFormat(globalVar.sSimSetPsVolt[chan], out numFormat);
                        pStxtVoltS3.Text = double.Parse(globalVar.sSimSetPsVolt[chan]).ToString(numFormat);
                        dmCmd.QueryNumberFormat(globalVar.sSimSetPsCurr[chan], out numFormat);
                        pStxtCurrS3.Text = double.Parse(globalVar.sSimSetPsCurr[chan]).ToString(numFormat);
                    }
                    PsgrdModule3.Visibility = Visibility.Visible;
                    chartDisplay3.Visibility = Visibility.Visible;
                    if (lastModule && globalVar.sModelSeries == "3A")
                    {
                        tabModule3.Style = this.Resources["styleTabItemRight"] as Style;
                    }
                    if (globalVar.sModelSeries == "3A")
                    {
                        comboCmdLine3.Items.Add("CHAN?");
                    }
                    foreach (string cmd in cmdItems)
                    {
                        comboCmdLine3.Items.Add(cmd);
                    }
                }
                else if (chan == 4)
                {
                    if (globalVar.sModelSeries == "3A")
                    {
                        grdModule4.Visibility = Visibility.Visible;
                        tabModule4.Header = model;
                        tabModule4.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // A 3B module in slot 4 writes into chassis tab 1's controls, so if slot 1
                        // is also installed, its header and text are replaced by slot 4's.
                        wTabChassis1.Header = model;
                        wTabChassis1.Visibility = Visibility.Visible;
                        wChassisModel1.Content = "AC/DC ELECTRONIC LOAD  " + globalVar.sModuleDesc + "   " + model;
                    }
                    grdDisplayS4.Visibility = Visibility.Visible;
                    lblModelS4.FontSize = 13;
                    lblModelS4.Content = globalVar.sModuleDesc + "  " + model;
                    PsgrdDisplayS4.Visibility = Visibility.Visible;
                    PsgrdDisplayD4.Visibility = Visibility.Hidden;
                    PsModuleS4.Visibility = Visibility.Visible;
                    SgrdDisplayS4.Visibility = Visibility.Visible;
                    if (globalVar.iInterfaceBus == 0)
                    {
                        dmCmd.QueryNumberFormat(globalVar.sSimSetPsVolt[chan], out numFormat);
                        pStxtVoltS4.Text = double.Parse(globalVar.sSimSetPsVolt[chan]).ToString(numFormat);
                        dmCmd.QueryNumberFormat(globalVar.sSimSetPsCurr[chan], out numFormat);
                        pStxtCurrS4.Text = double.Parse(globalVar.sSimSetPsCurr[chan]).ToString(numFormat);
                    }
                    PsgrdModule4.Visibility = Visibility.Visible;
                    chartDisplay4.Visibility = Visibility.Visible;
                    if (lastModule)
                    {
                        tabModule4.Style = this.Resources["styleTabItemRight"] as Style;
                    }
                    if (globalVar.sModelSeries == "3A")
                    {
                        comboCmdLine4.Items.Add("CHAN?");
                    }
                    foreach (string cmd in cmdItems)
                    {
                        comboCmdLine4.Items.Add(cmd);
                    }
                }

                // Runs for each slot that matched; a slot that breaks out of the loop above never
                // reaches it.
                QueryInitState(chan);
            }

            //--- Lowest current rating among installed modules, whichever slots they are in
            globalVar.dCapCurrMaxLimit = 0;
            for (int i = 1; i < globalVar.dCurrMaxLimit.Length; i++)
            {
                if (IsInstalled(i) && globalVar.dCurrMaxLimit[i] > 0 &&
                    (globalVar.dCapCurrMaxLimit == 0 || globalVar.dCurrMaxLimit[i] < globalVar.dCapCurrMaxLimit))
                {
                    globalVar.dCapCurrMaxLimit = globalVar.dCurrMaxLimit[i];
                }
            }

            // A slot no switch matched: the tabs, charts, combos and measurement timer are all
            // skipped.
            if (globalVar.sModuleDesc == "NULL")
            {
                return;
            }

            //--- Measurement data tabs
            if (globalVar.iModuleCount == 1)
            {
                // Only one measurement tab stays visible and the other two are collapsed;
                // AddMeasurementLine later relies on this.
                tabMeasData1.Visibility = Visibility.Visible;
                tabMeasData2.Visibility = Visibility.Collapsed;
                tabMeasData3.Visibility = Visibility.Collapsed;
                // Must run before AddMeasurementLine and the logging handlers use the Measurement
                // 3 fields, so that they reach the "o" controls.
                UseMeasurementTab("o");
                for (int i = 1; i < 5; i++)
                {
                    // IsInstalled decides which slots get a chart and log grid on this tab.
                    if (!IsInstalled(i)) continue;

                    if (i == 1)
                    {
                        ochartDisplay1.Visibility = Visibility.Visible;
                        odataLogGridS1.Visibility = Visibility.Visible;
                    }
                    else if (i == 2)
                    {
                        ochartDisplay2.Visibility = Visibility.Visible;
                        odataLogGridS2.Visibility = Visibility.Visible;
                    }
                    else if (i == 3)
                    {
                        ochartDisplay3.Visibility = Visibility.Visible;
                        odataLogGridS3.Visibility = Visibility.Visible;
                    }
                    else if (i == 4)
                    {
                        ochartDisplay4.Visibility = Visibility.Visible;
                        odataLogGridS4.Visibility = Visibility.Visible;
                    }
                }
            }
            else if (globalVar.iModuleCount == 2)
            {
                tabMeasData2.Visibility = Visibility.Visible;
                tabMeasData1.Visibility = Visibility.Collapsed;
                tabMeasData3.Visibility = Visibility.Collapsed;
                UseMeasurementTab("t");
                for (int i = 1; i < 5; i++)
                {
                    if (!IsInstalled(i)) continue;

                    if (i == 1)
                    {
                        tchartDisplay1.Visibility = Visibility.Visible;
                        tdataLogGridS1.Visibility = Visibility.Visible;
                    }
                    else if (i == 2)
                    {
                        tchartDisplay2.Visibility = Visibility.Visible;
                        tdataLogGridS2.Visibility = Visibility.Visible;
                        // Measurement 2 has two chart/log row pairs. Slot 2 goes to rows 2 and 3
                        // when slot 1's chart is already visible, and to rows 0 and 1 otherwise.
                        // Example: with slots 2 and 3 installed, slot 2 gets rows 0 and 1.
                        if (tchartDisplay1.Visibility == Visibility.Visible)
                        {
                            Grid.SetRow(tchartDisplay2, 2);
                            Grid.SetRow(tdataLogGridS2, 3);
                        }
                        else
                        {
                            Grid.SetRow(tchartDisplay2, 0);
                            Grid.SetRow(tdataLogGridS2, 1);
                        }
                    }
                    else if (i == 3)
                    {
                        tchartDisplay3.Visibility = Visibility.Visible;
                        tdataLogGridS3.Visibility = Visibility.Visible;
                        // Slot 3 drops to the lower rows if slot 1 or slot 2 is shown. With slots
                        // 2 and 3 installed, this gives slot 3 rows 2 and 3.
                        if (tchartDisplay1.Visibility == Visibility.Visible || tchartDisplay2.Visibility == Visibility.Visible)
                        {
                            Grid.SetRow(tchartDisplay3, 2);
                            Grid.SetRow(tdataLogGridS3, 3);
                        }
                        else
                        {
                            Grid.SetRow(tchartDisplay3, 0);
                            Grid.SetRow(tdataLogGridS3, 1);
                        }
                    }
                    else if (i == 4)
                    {
                        // Slot 4 keeps whatever row its chart and log grid already have.
                        tchartDisplay4.Visibility = Visibility.Visible;
                        tdataLogGridS4.Visibility = Visibility.Visible;
                    }
                }
            }
            else
            {
                tabMeasData3.Visibility = Visibility.Visible;
                tabMeasData2.Visibility = Visibility.Collapsed;
                tabMeasData1.Visibility = Visibility.Collapsed;
                for (int i = 1; i < 5; i++)
                {
                    if (!IsInstalled(i)) continue;

                    if (i == 1)
                    {
                        chartDisplay1.Visibility = Visibility.Visible;
                        dataLogGridS1.Visibility = Visibility.Visible;
                    }
                    else if (i == 2)
                    {
                        chartDisplay2.Visibility = Visibility.Visible;
                        dataLogGridS2.Visibility = Visibility.Visible;
                    }
                    else if (i == 3)
                    {
                        chartDisplay3.Visibility = Visibility.Visible;
                        dataLogGridS3.Visibility = Visibility.Visible;
                    }
                    else if (i == 4)
                    {
                        chartDisplay4.Visibility = Visibility.Visible;
                        dataLogGridS4.Visibility = Visibility.Visible;
                    }
                }
            }

            //--- Select the start tab
            if (globalVar.iModuleCount > 0)
            {
                if (globalVar.sModelSeries == "3A")
                {
                    tabMainFrame.Visibility = Visibility.Visible;
                    MainTabControl.SelectedIndex = 0;
                }
                else
                {
                    if (globalVar.iInterfaceBus > 0)
                    {
                        tabMeasData1.Style = this.Resources["styleTabItemRight"] as Style;
                    }
                    else
                    {
                        tabMainFrame.Visibility = Visibility.Collapsed;
                        acPowerSource.Style = this.Resources["styleTabItemRight"] as Style;
                    }
                    MainTabControl.SelectedIndex = 1;
                }
            }

            //--- Chart data sources, module 1
            voltagePointCollection1 = new DataViewModel.VoltagePointCollection();
            updateVoltCollectionTimer1 = new DispatcherTimer();
            updateVoltCollectionTimer1.Interval = TimeSpan.FromMilliseconds(50);
            updateVoltCollectionTimer1.Tick += new EventHandler(updateVoltCollectionTimer1_Tick);
            EnumerableDataSource<DataViewModel.VoltagePoint> voltSource1 = new EnumerableDataSource<DataViewModel.VoltagePoint>(voltagePointCollection1);
            // The point's Date is converted to a double by this slot's date axis, so the data and
            // the axis share one scale.
            voltSource1.SetXMapping(x => dateAxis1.ConvertToDouble(x.Date));
            voltSource1.SetYMapping(y => y.Voltage);
            // AddMeasurementLine reads the tab visibility settled above; if no measurement tab is
            // visible it returns null, and null is stored here.
            voltageGraph[1] = AddMeasurementLine(voltSource1, oplotter1, tplotter1, plotter1, Colors.Cyan, "Voltage");

            currentPointCollection1 = new DataViewModel.CurrentPointCollection();
            updateCurrCollectionTimer1 = new DispatcherTimer();
            updateCurrCollectionTimer1.Interval = TimeSpan.FromMilliseconds(50);
            updateCurrCollectionTimer1.Tick += new EventHandler(updateCurrCollectionTimer1_Tick);
            EnumerableDataSource<DataViewModel.CurrentPoint> currSource1 = new EnumerableDataSource<DataViewModel.CurrentPoint>(currentPointCollection1);
            currSource1.SetXMapping(x => dateAxis1.ConvertToDouble(x.Date));
            currSource1.SetYMapping(y => y.Current);
            currentGraph[1] = AddMeasurementLine(currSource1, oplotter1, tplotter1, plotter1, Colors.Magenta, "Current");

            vaPointCollection1 = new DataViewModel.VaPointCollection();
            updateVaCollectionTimer1 = new DispatcherTimer();
            updateVaCollectionTimer1.Interval = TimeSpan.FromMilliseconds(50);
            updateVaCollectionTimer1.Tick += new EventHandler(updateVaCollectionTimer1_Tick);
            EnumerableDataSource<DataViewModel.VaPoint> vaSource1 = new EnumerableDataSource<DataViewModel.VaPoint>(vaPointCollection1);
            vaSource1.SetXMapping(x => dateAxis1.ConvertToDouble(x.Date));
            vaSource1.SetYMapping(y => y.Va);
            vaGraph[1] = AddMeasurementLine(vaSource1, oplotter1, tplotter1, plotter1, Colors.Blue, "App Power");

            powerPointCollection1 = new DataViewModel.PowerPointCollection();
            updatePowerCollectionTimer1 = new DispatcherTimer();
            updatePowerCollectionTimer1.Interval = TimeSpan.FromMilliseconds(50);
            updatePowerCollectionTimer1.Tick += new EventHandler(updatePowerCollectionTimer1_Tick);
            EnumerableDataSource<DataViewModel.PowerPoint> powerSource1 = new EnumerableDataSource<DataViewModel.PowerPoint>(powerPointCollection1);
            powerSource1.SetXMapping(x => dateAxis1.ConvertToDouble(x.Date));
            powerSource1.SetYMapping(y => y.Power);
            powerGraph[1] = AddMeasurementLine(powerSource1, oplotter1, tplotter1, plotter1, Colors.Yellow, "Power");

            //--- Chart data sources, module 2
            voltagePointCollection2 = new DataViewModel.VoltagePointCollection();
            // Slot 2 repeats the same four traces on its own collections, dateAxis2 and its three
            // plotters.
            updateVoltCollectionTimer2 = new DispatcherTimer();
            updateVoltCollectionTimer2.Interval = TimeSpan.FromMilliseconds(50);
            updateVoltCollectionTimer2.Tick += new EventHandler(updateVoltCollectionTimer2_Tick);
            EnumerableDataSource<DataViewModel.VoltagePoint> voltSource2 = new EnumerableDataSource<DataViewModel.VoltagePoint>(voltagePointCollection2);
            voltSource2.SetXMapping(x => dateAxis2.ConvertToDouble(x.Date));
            voltSource2.SetYMapping(y => y.Voltage);
            voltageGraph[2] = AddMeasurementLine(voltSource2, oplotter2, tplotter2, plotter2, Colors.Cyan, "Voltage");

            currentPointCollection2 = new DataViewModel.CurrentPointCollection();
            updateCurrCollectionTimer2 = new DispatcherTimer();
            updateCurrCollectionTimer2.Interval = TimeSpan.FromMilliseconds(50);
            updateCurrCollectionTimer2.Tick += new EventHandler(updateCurrCollectionTimer2_Tick);
            EnumerableDataSource<DataViewModel.CurrentPoint> currSource2 = new EnumerableDataSource<DataViewModel.CurrentPoint>(currentPointCollection2);
            currSource2.SetXMapping(x => dateAxis2.ConvertToDouble(x.Date));
            currSource2.SetYMapping(y => y.Current);
            currentGraph[2] = AddMeasurementLine(currSource2, oplotter2, tplotter2, plotter2, Colors.Magenta, "Current");

            vaPointCollection2 = new DataViewModel.VaPointCollection();
            updateVaCollectionTimer2 = new DispatcherTimer();
            updateVaCollectionTimer2.Interval = TimeSpan.FromMilliseconds(50);
            updateVaCollectionTimer2.Tick += new EventHandler(updateVaCollectionTimer2_Tick);
            EnumerableDataSource<DataViewModel.VaPoint> vaSource2 = new EnumerableDataSource<DataViewModel.VaPoint>(vaPointCollection2);
            vaSource2.SetXMapping(x => dateAxis2.ConvertToDouble(x.Date));
            vaSource2.SetYMapping(y => y.Va);
            vaGraph[2] = AddMeasurementLine(vaSource2, oplotter2, tplotter2, plotter2, Colors.Blue, "App Power");

            powerPointCollection2 = new DataViewModel.PowerPointCollection();
            updatePowerCollectionTimer2 = new DispatcherTimer();
            updatePowerCollectionTimer2.Interval = TimeSpan.FromMilliseconds(50);
            updatePowerCollectionTimer2.Tick += new EventHandler(updatePowerCollectionTimer2_Tick);
            EnumerableDataSource<DataViewModel.PowerPoint> powerSource2 = new EnumerableDataSource<DataViewModel.PowerPoint>(powerPointCollection2);
            powerSource2.SetXMapping(x => dateAxis2.ConvertToDouble(x.Date));
            powerSource2.SetYMapping(y => y.Power);
            powerGraph[2] = AddMeasurementLine(powerSource2, oplotter2, tplotter2, plotter2, Colors.Yellow, "Power");

            //--- Chart data sources, module 3
            voltagePointCollection3 = new DataViewModel.VoltagePointCollection();
            // Slot 3 repeats the four traces on dateAxis3 and its three plotters.
            updateVoltCollectionTimer3 = new DispatcherTimer();
            updateVoltCollectionTimer3.Interval = TimeSpan.FromMilliseconds(50);
            updateVoltCollectionTimer3.Tick += new EventHandler(updateVoltCollectionTimer3_Tick);
            EnumerableDataSource<DataViewModel.VoltagePoint> voltSource3 = new EnumerableDataSource<DataViewModel.VoltagePoint>(voltagePointCollection3);
            voltSource3.SetXMapping(x => dateAxis3.ConvertToDouble(x.Date));
            voltSource3.SetYMapping(y => y.Voltage);
            voltageGraph[3] = AddMeasurementLine(voltSource3, oplotter3, tplotter3, plotter3, Colors.Cyan, "Voltage");

            currentPointCollection3 = new DataViewModel.CurrentPointCollection();
            updateCurrCollectionTimer3 = new DispatcherTimer();
            updateCurrCollectionTimer3.Interval = TimeSpan.FromMilliseconds(50);
            updateCurrCollectionTimer3.Tick += new EventHandler(updateCurrCollectionTimer3_Tick);
            EnumerableDataSource<DataViewModel.CurrentPoint> currSource3 = new EnumerableDataSource<DataViewModel.CurrentPoint>(currentPointCollection3);
            currSource3.SetXMapping(x => dateAxis3.ConvertToDouble(x.Date));
            currSource3.SetYMapping(y => y.Current);
            currentGraph[3] = AddMeasurementLine(currSource3, oplotter3, tplotter3, plotter3, Colors.Magenta, "Current");

            vaPointCollection3 = new DataViewModel.VaPointCollection();
            updateVaCollectionTimer3 = new DispatcherTimer();
            updateVaCollectionTimer3.Interval = TimeSpan.FromMilliseconds(50);
            updateVaCollectionTimer3.Tick += new EventHandler(updateVaCollectionTimer3_Tick);
            EnumerableDataSource<DataViewModel.VaPoint> vaSource3 = new EnumerableDataSource<DataViewModel.VaPoint>(vaPointCollection3);
            vaSource3.SetXMapping(x => dateAxis3.ConvertToDouble(x.Date));
            vaSource3.SetYMapping(y => y.Va);
            vaGraph[3] = AddMeasurementLine(vaSource3, oplotter3, tplotter3, plotter3, Colors.Blue, "App Power");

            powerPointCollection3 = new DataViewModel.PowerPointCollection();
            updatePowerCollectionTimer3 = new DispatcherTimer();
            updatePowerCollectionTimer3.Interval = TimeSpan.FromMilliseconds(50);
            updatePowerCollectionTimer3.Tick += new EventHandler(updatePowerCollectionTimer3_Tick);
            EnumerableDataSource<DataViewModel.PowerPoint> powerSource3 = new EnumerableDataSource<DataViewModel.PowerPoint>(powerPointCollection3);
            powerSource3.SetXMapping(x => dateAxis3.ConvertToDouble(x.Date));
            powerSource3.SetYMapping(y => y.Power);
            powerGraph[3] = AddMeasurementLine(powerSource3, oplotter3, tplotter3, plotter3, Colors.Yellow, "Power");

            //--- Chart data sources, module 4
            voltagePointCollection4 = new DataViewModel.VoltagePointCollection();
            // Slot 4 repeats the four traces on dateAxis4 and its three plotters.
            updateVoltCollectionTimer4 = new DispatcherTimer();
            updateVoltCollectionTimer4.Interval = TimeSpan.FromMilliseconds(50);
            updateVoltCollectionTimer4.Tick += new EventHandler(updateVoltCollectionTimer4_Tick);
            EnumerableDataSource<DataViewModel.VoltagePoint> voltSource4 = new EnumerableDataSource<DataViewModel.VoltagePoint>(voltagePointCollection4);
            voltSource4.SetXMapping(x => dateAxis4.ConvertToDouble(x.Date));
            voltSource4.SetYMapping(y => y.Voltage);
            voltageGraph[4] = AddMeasurementLine(voltSource4, oplotter4, tplotter4, plotter4, Colors.Cyan, "Voltage");

            currentPointCollection4 = new DataViewModel.CurrentPointCollection();
            updateCurrCollectionTimer4 = new DispatcherTimer();
            updateCurrCollectionTimer4.Interval = TimeSpan.FromMilliseconds(50);
            updateCurrCollectionTimer4.Tick += new EventHandler(updateCurrCollectionTimer4_Tick);
            EnumerableDataSource<DataViewModel.CurrentPoint> currSource4 = new EnumerableDataSource<DataViewModel.CurrentPoint>(currentPointCollection4);
            currSource4.SetXMapping(x => dateAxis4.ConvertToDouble(x.Date));
            currSource4.SetYMapping(y => y.Current);
            currentGraph[4] = AddMeasurementLine(currSource4, oplotter4, tplotter4, plotter4, Colors.Magenta, "Current");

            vaPointCollection4 = new DataViewModel.VaPointCollection();
            updateVaCollectionTimer4 = new DispatcherTimer();
            updateVaCollectionTimer4.Interval = TimeSpan.FromMilliseconds(50);
            updateVaCollectionTimer4.Tick += new EventHandler(updateVaCollectionTimer4_Tick);
            EnumerableDataSource<DataViewModel.VaPoint> vaSource4 = new EnumerableDataSource<DataViewModel.VaPoint>(vaPointCollection4);
            vaSource4.SetXMapping(x => dateAxis4.ConvertToDouble(x.Date));
            vaSource4.SetYMapping(y => y.Va);
            vaGraph[4] = AddMeasurementLine(vaSource4, oplotter4, tplotter4, plotter4, Colors.Blue, "App Power");

            powerPointCollection4 = new DataViewModel.PowerPointCollection();
            updatePowerCollectionTimer4 = new DispatcherTimer();
            updatePowerCollectionTimer4.Interval = TimeSpan.FromMilliseconds(50);
            updatePowerCollectionTimer4.Tick += new EventHandler(updatePowerCollectionTimer4_Tick);
            EnumerableDataSource<DataViewModel.PowerPoint> powerSource4 = new EnumerableDataSource<DataViewModel.PowerPoint>(powerPointCollection4);
            powerSource4.SetXMapping(x => dateAxis4.ConvertToDouble(x.Date));
            powerSource4.SetYMapping(y => y.Power);
            powerGraph[4] = AddMeasurementLine(powerSource4, oplotter4, tplotter4, plotter4, Colors.Yellow, "Power");

            // Colour combos are loaded for the plain, "o" and "t" control sets alike, whichever
            // tab is visible.
            LoadAllComboChans();
            LoadAllComboColors();
            oLoadAllComboColors();
            tLoadAllComboColors();
            // Simulation loads its stored module settings only after the charts and combos exist.
            if (globalVar.iInterfaceBus == 0)
            {
                LoadSimModSettings();
                // QueryInitState ran before the simulated set values were loaded, and the charts
                // read the simulated readings from the first LOAD ON
                for (int chan = 1; chan < 5; chan++)
                {
                    if (IsInstalled(chan))
                    {
                        UpdateMainFrame(chan);
                        SimulateReadings(chan);
                    }
                }
            }
            else
            {
                // With a real bus, the AC power source tab is collapsed.
                acPowerSource.Visibility = Visibility.Collapsed;
            }
            // A load that is on when the window opens is charted from the start
            for (int chan = 1; chan < 5; chan++)
            {
                if (IsInstalled(chan) && globalVar.bLdIsButtonPressed[chan])
                {
                    SetChartingState(chan, true);
                }
            }
            // Started only after every timer, trace and limit above exists; the early return for
            // an unmatched model or an empty chassis leaves it stopped.
            measurementTimer.Start();
        }

        /// <summary>
        /// The logging and chart colour handlers use the Measurement 3 fields. With one or two
        /// modules Measurement 1 ("o") or 2 ("t") is the tab shown, so those fields are pointed at
        /// its controls and the handlers act on the tab the user sees.
        /// </summary>
        private void UseMeasurementTab(string sPrefix)
        {
            // Prefixes of the Measurement 3 field names that are redirected; each must match the
            // start of the field names exactly as spelled.
            string[] sNames = { "chkLogDataFile", "txtInterval", "txtPathFileName", "plotter", "headerTitile",
                "voltageLegend", "currentLegend", "vaLegend", "powerLegend", "hAxisContent" };
            // Named XAML elements are non-public instance fields, so they are found here. A field
            // starting with a listed prefix, such as "plotter2", is set to the element named
            // sPrefix plus that name, such as "oplotter2". If no element has that name, the field
            // becomes null.
            foreach (FieldInfo field in typeof(MainTab).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                // Fields that already carry the prefix, such as "oplotter2", do not start with a
                // listed name and are left alone. SetValue throws if the element found does not
                // fit the field's type.
                if (Array.Exists(sNames, sName => field.Name.StartsWith(sName)))
                    field.SetValue(this, FindName(sPrefix + field.Name));
            }
        }

        //--- Add a line graph to the plotter of the visible measurement tab
        private LineGraph AddMeasurementLine(IPointDataSource source, Plotter2D oPlotter, Plotter2D tPlotter, Plotter2D plotter, Color color, string description)
        {
            // Tabs are checked in the order 1, 2, 3 and the first visible one wins; the line is
            // added with thickness 2 and the given colour and description.
            if (tabMeasData1.Visibility == Visibility.Visible)
            {
                return oPlotter.AddLineGraph(source, color, 2, description);
            }
            else if (tabMeasData2.Visibility == Visibility.Visible)
            {
                return tPlotter.AddLineGraph(source, color, 2, description);
            }
            else if (tabMeasData3.Visibility == Visibility.Visible)
            {
                return plotter.AddLineGraph(source, color, 2, description);
            }
            // Reached only when no measurement tab is visible; callers store the null as that
            // slot's graph.
            return null;
        }

        /// <summary>
        /// Takes a channel's earlier trace off whichever of its plotters holds it, so the trace
        /// drawn again in a new colour replaces it.
        /// </summary>
        private void RemoveLineGraph(LineGraph graph, Plotter2D oPlotter, Plotter2D tPlotter, Plotter2D plotter)
        {
            oPlotter.Children.Remove(graph);
            tPlotter.Children.Remove(graph);
            plotter.Children.Remove(graph);
        }

        #endregion
    }
}
