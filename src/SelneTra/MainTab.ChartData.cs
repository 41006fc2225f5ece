/*
 * Timer tick handlers that turn the latest text readings for channels 3 and 4 into timestamped
 * chart points. Each handler checks globalVar.iInterfaceBus. Above zero, it parses the live
 * reading from the matching sMeas array. Otherwise it parses the matching sSimMeas array. The
 * value is appended with DateTime.Now to that channel's point collection. The collections, timers,
 * log writers and drawn traces are fields shared across the partial class, so each collection must
 * exist before its timer ticks. Any parse or add failure is caught within that tick and passed to
 * ShowCollectionError.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.IO;
using System.IO.Ports;
using Microsoft.Win32;
using Microsoft.Research.DynamicDataDisplay;
using SelneTra.DataViewModel;

namespace SelneTra
{
    /// <summary>
    /// Interaction logic for the main window, which MainTab.Layout.cs builds in code
    /// </summary>
    public partial class MainTab : Window
    {
        /// <summary>
        /// Counts points taken from simulated readings. Every handler's simulated branch bumps this
        /// one counter, so it spans all channels and quantities rather than a single trace.
        /// </summary>
        private int iSimPointCount = 0;

        #region Timers, log writers and chart data
        /// <summary>
        /// DispatcherTimer raises Tick on the UI thread, so the handlers below can add to
        /// chart-bound collections without marshalling to another thread.
        /// </summary>
        private DispatcherTimer measurementTimer, blinkSimLabel,
            blinkingDisplay1, blinkingDisplay2, blinkingDisplay3, blinkingDisplay4,
            logToFile1, logToFile2, logToFile3, logToFile4,
            logToFile1A, logToFile2A, logToFile3A, logToFile4A,
            logToFile1B, logToFile2B, logToFile3B, logToFile4B,
            loopCommandMacroTimer1, loopCommandMacroTimer2, loopCommandMacroTimer3, loopCommandMacroTimer4,
            updateVoltCollectionTimer1, updateVoltCollectionTimer2, updateVoltCollectionTimer3, updateVoltCollectionTimer4,
            updateCurrCollectionTimer1, updateCurrCollectionTimer2, updateCurrCollectionTimer3, updateCurrCollectionTimer4,
            updateVaCollectionTimer1, updateVaCollectionTimer2, updateVaCollectionTimer3, updateVaCollectionTimer4,
            updatePowerCollectionTimer1, updatePowerCollectionTimer2, updatePowerCollectionTimer3, updatePowerCollectionTimer4;

        private StreamWriter fileWriteObj1, fileWriteObj2, fileWriteObj3, fileWriteObj4,
            fileWriteObj1A, fileWriteObj2A, fileWriteObj3A, fileWriteObj4A,
            fileWriteObj1B, fileWriteObj2B, fileWriteObj3B, fileWriteObj4B;

        private int _maxVoltage, _minVoltage, _maxCurrent, _minCurrent;

        /// <summary>
        /// One collection per channel and quantity. A handler whose collection is still null throws
        /// on Add, and its catch reports the error instead of letting the exception leave the tick.
        /// </summary>
        public VoltagePointCollection voltagePointCollection1, voltagePointCollection2, voltagePointCollection3;
        public CurrentPointCollection currentPointCollection1, currentPointCollection2;
        public PowerPointCollection powerPointCollection1, powerPointCollection2;
        public VaPointCollection vaPointCollection1, vaPointCollection2;

        // Each channel's traces as drawn, so a new colour replaces a trace instead of adding one
        private LineGraph[] voltageGraph = new LineGraph[5], currentGraph = new LineGraph[5],
            vaGraph = new LineGraph[5], powerGraph = new LineGraph[5];
        #endregion

        /// <summary>
        /// Channel 4 voltage and the channel 3 and 4 current, power and VA collections, filled by
        /// the handlers below.
        /// </summary>
        public VoltagePointCollection voltagePointCollection4;

        public CurrentPointCollection currentPointCollection3;
        public CurrentPointCollection currentPointCollection4;

        public PowerPointCollection powerPointCollection3;
        public PowerPointCollection powerPointCollection4;

        public VaPointCollection vaPointCollection3;
        public VaPointCollection vaPointCollection4;

        /// <summary>
        /// Adds a channel 3 current point on each tick.
        /// </summary>
        private void updateCurrCollectionTimer3_Tick(object sender, EventArgs e)
        {
            try
            {
                // A value of zero or below selects the simulated readings.
                if (globalVar.iInterfaceBus > 0)
                {
                    // There is no null check on this reading, so a missing value makes
                    // double.Parse throw and lands in the catch. The text parses with the current
                    // culture, so "1.5" gives 1.5 only where the period is the decimal separator.
                    currentPointCollection3.Add(new CurrentPoint(double.Parse(globalVar.sMeasCurr[3]), DateTime.Now));
                }
                else  // ran from demo program
                {
                    // Incremented before parsing, so the count rises even when the following Parse
                    // or Add fails.
                    iSimPointCount++;
                    currentPointCollection3.Add(new CurrentPoint(double.Parse(globalVar.sSimMeasCurr[3]), DateTime.Now));
                }
            }
            catch (Exception error)
            {
                // The exception stops here, so the timer keeps ticking and the next tick tries
                // again with whatever reading is then stored.
                ShowCollectionError(error);
            }
        }

        /// <summary>
        /// Adds a channel 3 VA point on each tick.
        /// </summary>
        private void updateVaCollectionTimer3_Tick(object sender, EventArgs e)
        {
            try
            {
                if (globalVar.iInterfaceBus > 0)
                {
                    // A null live reading skips the tick silently: no point is added and no error
                    // is shown.
                    if (globalVar.sMeasVA[3] != null)
                    {
                        vaPointCollection3.Add(new VaPoint(double.Parse(globalVar.sMeasVA[3]), DateTime.Now));
                    }
                }
                else  // ran from demo program
                {
                    iSimPointCount++;
                    vaPointCollection3.Add(new VaPoint(double.Parse(globalVar.sSimMeasVA[3]), DateTime.Now));
                }
            }
            catch (Exception error)
            {
                ShowCollectionError(error);
            }
        }

        /// <summary>
        /// Adds a channel 3 power point. Like the VA handler, it skips a null live reading, but the
        /// simulated branch parses without that check.
        /// </summary>
        private void updatePowerCollectionTimer3_Tick(object sender, EventArgs e)
        {
            try
            {
                if (globalVar.iInterfaceBus > 0)
                {
                    if (globalVar.sMeasPower[3] != null)
                    {
                        powerPointCollection3.Add(new PowerPoint(double.Parse(globalVar.sMeasPower[3]), DateTime.Now));
                    }
                }
                else  // ran from demo program
                {
                    iSimPointCount++;
                    powerPointCollection3.Add(new PowerPoint(double.Parse(globalVar.sSimMeasPower[3]), DateTime.Now));
                }
            }
            catch (Exception error)
            {
                ShowCollectionError(error);
            }
        }

        /// <summary>
        /// Adds a channel 4 voltage point. The reading arrays are indexed by channel number, so
        /// index 4 needs arrays of at least five elements.
        /// </summary>
        private void updateVoltCollectionTimer4_Tick(object sender, EventArgs e)
        {
            try
            {
                if (globalVar.iInterfaceBus > 0)
                {
                    voltagePointCollection4.Add(new VoltagePoint(double.Parse(globalVar.sMeasVolt[4]), DateTime.Now));
                }
                else  // ran from demo program
                {
                    iSimPointCount++;
                    voltagePointCollection4.Add(new VoltagePoint(double.Parse(globalVar.sSimMeasVolt[4]), DateTime.Now));
                }
            }
            catch (Exception error)
            {
                ShowCollectionError(error);
            }
        }

        /// <summary>
        /// Channel 4 current, following the channel 3 pattern: the live reading is parsed without a
        /// null check.
        /// </summary>
        private void updateCurrCollectionTimer4_Tick(object sender, EventArgs e)
        {
            try
            {
                if (globalVar.iInterfaceBus > 0)
                {
                    currentPointCollection4.Add(new CurrentPoint(double.Parse(globalVar.sMeasCurr[4]), DateTime.Now));
                }
                else  // ran from demo program
                {
                    iSimPointCount++;
                    currentPointCollection4.Add(new CurrentPoint(double.Parse(globalVar.sSimMeasCurr[4]), DateTime.Now));
                }
            }
            catch (Exception error)
            {
                ShowCollectionError(error);
            }
        }

        /// <summary>
        /// Channel 4 VA point; null live readings are skipped, as on channel 3.
        /// </summary>
        private void updateVaCollectionTimer4_Tick(object sender, EventArgs e)
        {
            try
            {
                if (globalVar.iInterfaceBus > 0)
                {
                    if (globalVar.sMeasVA[4] != null)
                    {
                        vaPointCollection4.Add(new VaPoint(double.Parse(globalVar.sMeasVA[4]), DateTime.Now));
                    }
                }
                else  // ran from demo program
                {
                    iSimPointCount++;
                    vaPointCollection4.Add(new VaPoint(double.Parse(globalVar.sSimMeasVA[4]), DateTime.Now));
                }
            }
            catch (Exception error)
            {
                ShowCollectionError(error);
            }
        }

        /// <summary>
        /// Channel 4 power point, the same flow as the channel 3 power handler with index 4.
        /// </summary>
        private void updatePowerCollectionTimer4_Tick(object sender, EventArgs e)
        {
            try
            {
                if (globalVar.iInterfaceBus > 0)
                {
                    if (globalVar.sMeasPower[4] != null)
                    {
                        powerPointCollection4.Add(new PowerPoint(double.Parse(globalVar.sMeasPower[4]), DateTime.Now));
                    }
                }
                else  // ran from demo program
                {
                    iSimPointCount++;
                    powerPointCollection4.Add(new PowerPoint(double.Parse(globalVar.sSimMeasPower[4]), DateTime.Now));
                }
            }
            catch (Exception error)
            {
                ShowCollectionError(error);
            }
        }
    }
}
