/*
 * Resets one instrument's chart to a fixed colour scheme and rebuilds its voltage, current and
 * power traces. The instrument number from QueryChannel selects one of four parallel sets of
 * fields. Each set has its own point collections, date axis, legend and title elements, three
 * plotters, and a slot in the voltageGraph, currentGraph and powerGraph arrays. Those arrays are
 * the state shared between calls: each slot keeps the graph last drawn, so the next call can take
 * it off before drawing a new one. The three measurement tabs are shared by all instruments and
 * decide which of the instrument's plotters gets the new traces.
 */
using System.Windows;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using SelneTra.DataViewModel;

namespace SelneTra {
    public partial class MainTab : Window {
        /// <summary>
        /// Builds voltage, current and power sources for the instrument that QueryChannel resolves
        /// from name, colours that instrument's chart, and draws its three line graphs again, in
        /// place of the earlier ones, on the plotter of the measurement tab that is open. If inst
        /// is not 1 to 4, nothing is changed.
        /// </summary>
        private void DefaultColor(string name) {
            // A new displayMethods is stored in the shared dmCmd field on every call, so any other
            // code that reads dmCmd afterwards sees this instance.
            dmCmd = new DisplayClass.displayMethods();
            int inst;
            string dev;
            // The branches below test only inst, which QueryChannel fills from name.
            dmCmd.QueryChannel(name, out inst, out dev);
            if (inst == 1) {
                // Each data source wraps a point collection and turns every point into a plotter
                // coordinate through two mappings. X converts the point's Date to the numeric
                // scale of dateAxis1, and Y takes the measured value as it is. The lambdas read
                // the dateAxis1 field each time they run, not when the source is built.
                EnumerableDataSource<VoltagePoint> vds = new EnumerableDataSource<VoltagePoint>(voltagePointCollection1);
                vds.SetXMapping(x => dateAxis1.ConvertToDouble(x.Date));
                vds.SetYMapping(y => y.Voltage);

                EnumerableDataSource<CurrentPoint> cds = new EnumerableDataSource<CurrentPoint>(currentPointCollection1);
                // The current source uses the same X mapping as the voltage source, so the three
                // traces share one time scale.
                cds.SetXMapping(x => dateAxis1.ConvertToDouble(x.Date));
                cds.SetYMapping(y => y.Current);

                // Power has its own collection; it is not computed here from the voltage and
                // current points.
                EnumerableDataSource<PowerPoint> pds = new EnumerableDataSource<PowerPoint>(powerPointCollection1);
                pds.SetXMapping(x => dateAxis1.ConvertToDouble(x.Date));
                pds.SetYMapping(y => y.Power);
        
                //Color Plotter
                plotter1.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#b2b2b2"));
                // ConvertFromString returns an object, so each result is cast to Color before it
                // is wrapped in a brush.
                voltageLegend1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Cyan"));
                currentLegend1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Magenta"));
                powerLegend1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Yellow"));
                headerTitile1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Black"));
                hAxisContent1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Black"));
                // The old graph is passed together with all three of the instrument's plotters,
                // because the slot does not record which plotter it was added to. This has to run
                // before the assignments below, which overwrite slot 1 and drop this method's only
                // reference to the old graphs.
                RemoveLineGraph(voltageGraph[1], oplotter1, tplotter1, plotter1);
                RemoveLineGraph(currentGraph[1], oplotter1, tplotter1, plotter1);
                RemoveLineGraph(powerGraph[1], oplotter1, tplotter1, plotter1);

                // Only the first visible tab in the order 1, 2, 3 is used: tab 1 maps to
                // oplotter1, tab 2 to tplotter1 and tab 3 to plotter1. If none of them is visible,
                // the old graphs stay removed, nothing new is drawn, and slot 1 still holds the
                // removed graphs.
                if (tabMeasData1.Visibility == Visibility.Visible) {
                    // These line colours must match the legend foregrounds set above, so that each
                    // legend entry names its own trace; change both together. These three graphs
                    // replace the ones taken off above.
                    voltageGraph[1] = oplotter1.AddLineGraph(vds, Colors.Cyan, 2);
                    // The last argument, 2, is the line thickness; it is the same for every trace
                    // of every instrument.
                    currentGraph[1] = oplotter1.AddLineGraph(cds, Colors.Magenta, 2);
                    powerGraph[1] = oplotter1.AddLineGraph(pds, Colors.Yellow, 2);
                } else if (tabMeasData2.Visibility == Visibility.Visible) {
                    // The same three sources and colours go to tplotter1; only the target plotter
                    // differs from the branch above.
                    voltageGraph[1] = tplotter1.AddLineGraph(vds, Colors.Cyan, 2);
                    currentGraph[1] = tplotter1.AddLineGraph(cds, Colors.Magenta, 2);
                    powerGraph[1] = tplotter1.AddLineGraph(pds, Colors.Yellow, 2);
                } else if  (tabMeasData3.Visibility == Visibility.Visible) {
                    // Each graph returned by AddLineGraph is written back into slot 1, so the next
                    // call's RemoveLineGraph step can find it.
                    voltageGraph[1] = plotter1.AddLineGraph(vds, Colors.Cyan, 2);
                    currentGraph[1] = plotter1.AddLineGraph(cds, Colors.Magenta, 2);
                    powerGraph[1] = plotter1.AddLineGraph(pds, Colors.Yellow, 2);
                }
            } else if (inst == 2) {
                // Instrument 2 repeats instrument 1's steps with the fields ending in 2:
                // collections, dateAxis2, legend and title elements, the three plotters and slot 2
                // of each graph array. The tab tests still read the shared tabMeasData1 to 3.
                EnumerableDataSource<VoltagePoint> vds = new EnumerableDataSource<VoltagePoint>(voltagePointCollection2);
                vds.SetXMapping(x => dateAxis2.ConvertToDouble(x.Date));
                vds.SetYMapping(y => y.Voltage);

                EnumerableDataSource<CurrentPoint> cds = new EnumerableDataSource<CurrentPoint>(currentPointCollection2);
                cds.SetXMapping(x => dateAxis2.ConvertToDouble(x.Date));
                cds.SetYMapping(y => y.Current);

                EnumerableDataSource<PowerPoint> pds = new EnumerableDataSource<PowerPoint>(powerPointCollection2);
                pds.SetXMapping(x => dateAxis2.ConvertToDouble(x.Date));
                pds.SetYMapping(y => y.Power);

                //Color Plotter
                plotter2.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#b2b2b2"));
                voltageLegend2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Cyan"));
                currentLegend2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Magenta"));
                powerLegend2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Yellow"));
                headerTitile2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Black"));
                hAxisContent2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Black"));
                // Slot 2 is read here, before the branch below overwrites it with the new graphs.
                RemoveLineGraph(voltageGraph[2], oplotter2, tplotter2, plotter2);
                RemoveLineGraph(currentGraph[2], oplotter2, tplotter2, plotter2);
                RemoveLineGraph(powerGraph[2], oplotter2, tplotter2, plotter2);

                // The tab order is the same as for instrument 1: the first visible tab picks
                // oplotter2, tplotter2 or plotter2. With no tab visible, slot 2 keeps the graphs
                // just removed.
                if (tabMeasData1.Visibility == Visibility.Visible) {
                    voltageGraph[2] = oplotter2.AddLineGraph(vds, Colors.Cyan, 2);
                    currentGraph[2] = oplotter2.AddLineGraph(cds, Colors.Magenta, 2);
                    powerGraph[2] = oplotter2.AddLineGraph(pds, Colors.Yellow, 2);
                } else if (tabMeasData2.Visibility == Visibility.Visible) {
                    voltageGraph[2] = tplotter2.AddLineGraph(vds, Colors.Cyan, 2);
                    currentGraph[2] = tplotter2.AddLineGraph(cds, Colors.Magenta, 2);
                    powerGraph[2] = tplotter2.AddLineGraph(pds, Colors.Yellow, 2);
                } else if (tabMeasData3.Visibility == Visibility.Visible) {
                    voltageGraph[2] = plotter2.AddLineGraph(vds, Colors.Cyan, 2);
                    currentGraph[2] = plotter2.AddLineGraph(cds, Colors.Magenta, 2);
                    powerGraph[2] = plotter2.AddLineGraph(pds, Colors.Yellow, 2);
                }
            } else if (inst == 3) {
                // Instrument 3 follows the same steps on the fields ending in 3; its X mapping
                // uses dateAxis3, so its traces are placed on instrument 3's own time scale.
                EnumerableDataSource<VoltagePoint> vds = new EnumerableDataSource<VoltagePoint>(voltagePointCollection3);
                vds.SetXMapping(x => dateAxis3.ConvertToDouble(x.Date));
                vds.SetYMapping(y => y.Voltage);

                EnumerableDataSource<CurrentPoint> cds = new EnumerableDataSource<CurrentPoint>(currentPointCollection3);
                cds.SetXMapping(x => dateAxis3.ConvertToDouble(x.Date));
                cds.SetYMapping(y => y.Current);

                EnumerableDataSource<PowerPoint> pds = new EnumerableDataSource<PowerPoint>(powerPointCollection3);
                pds.SetXMapping(x => dateAxis3.ConvertToDouble(x.Date));
                pds.SetYMapping(y => y.Power);

                //Color Plotter
                plotter3.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#b2b2b2"));
                voltageLegend3.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Cyan"));
                currentLegend3.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Magenta"));
                powerLegend3.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Yellow"));
                headerTitile3.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Black"));
                hAxisContent3.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Black"));
                // The removal has to come before the new graphs are added, otherwise the
                // overwritten slot 3 would leave the old traces on the plotter with nothing
                // referring to them.
                RemoveLineGraph(voltageGraph[3], oplotter3, tplotter3, plotter3);
                RemoveLineGraph(currentGraph[3], oplotter3, tplotter3, plotter3);
                RemoveLineGraph(powerGraph[3], oplotter3, tplotter3, plotter3);

                // Tab 1 sends instrument 3's traces to oplotter3, tab 2 to tplotter3 and tab 3 to
                // plotter3.
                if (tabMeasData1.Visibility == Visibility.Visible) {
                    voltageGraph[3] = oplotter3.AddLineGraph(vds, Colors.Cyan, 2);
                    currentGraph[3] = oplotter3.AddLineGraph(cds, Colors.Magenta, 2);
                    powerGraph[3] = oplotter3.AddLineGraph(pds, Colors.Yellow, 2);
                } else if (tabMeasData2.Visibility == Visibility.Visible) {
                    voltageGraph[3] = tplotter3.AddLineGraph(vds, Colors.Cyan, 2);
                    currentGraph[3] = tplotter3.AddLineGraph(cds, Colors.Magenta, 2);
                    powerGraph[3] = tplotter3.AddLineGraph(pds, Colors.Yellow, 2);
                } else if (tabMeasData3.Visibility == Visibility.Visible) {
                   voltageGraph[3] = plotter3.AddLineGraph(vds, Colors.Cyan, 2);
                   currentGraph[3] = plotter3.AddLineGraph(cds, Colors.Magenta, 2);
                   powerGraph[3] = plotter3.AddLineGraph(pds, Colors.Yellow, 2);
                }
            } else if (inst == 4) {
                // Slot 4 is the highest index this method uses, so each graph array must have at
                // least five elements; index 0 is never touched here.
                EnumerableDataSource<VoltagePoint> vds = new EnumerableDataSource<VoltagePoint>(voltagePointCollection4);
                vds.SetXMapping(x => dateAxis4.ConvertToDouble(x.Date));
                vds.SetYMapping(y => y.Voltage);

                EnumerableDataSource<CurrentPoint> cds = new EnumerableDataSource<CurrentPoint>(currentPointCollection4);
                cds.SetXMapping(x => dateAxis4.ConvertToDouble(x.Date));
                cds.SetYMapping(y => y.Current);

                EnumerableDataSource<PowerPoint> pds = new EnumerableDataSource<PowerPoint>(powerPointCollection4);
                pds.SetXMapping(x => dateAxis4.ConvertToDouble(x.Date));
                pds.SetYMapping(y => y.Power);

                //Color Plotter
                plotter4.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#b2b2b2"));
                voltageLegend4.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Cyan"));
                currentLegend4.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Magenta"));
                powerLegend4.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Yellow"));
                headerTitile4.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Black"));
                hAxisContent4.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Black"));
                // As in the other branches, all three of instrument 4's plotters are passed in,
                // whichever tab was open when the old graphs were drawn.
                RemoveLineGraph(voltageGraph[4], oplotter4, tplotter4, plotter4);
                RemoveLineGraph(currentGraph[4], oplotter4, tplotter4, plotter4);
                RemoveLineGraph(powerGraph[4], oplotter4, tplotter4, plotter4);

                // The first visible tab again picks the plotter, this time from instrument 4's
                // oplotter4, tplotter4 and plotter4.
                if (tabMeasData1.Visibility == Visibility.Visible) {
                    voltageGraph[4] = oplotter4.AddLineGraph(vds, Colors.Cyan, 2);
                    currentGraph[4] = oplotter4.AddLineGraph(cds, Colors.Magenta, 2);
                    powerGraph[4] = oplotter4.AddLineGraph(pds, Colors.Yellow, 2);
                } else if (tabMeasData2.Visibility == Visibility.Visible) {
                    voltageGraph[4] = tplotter4.AddLineGraph(vds, Colors.Cyan, 2);
                    currentGraph[4] = tplotter4.AddLineGraph(cds, Colors.Magenta, 2);
                    powerGraph[4] = tplotter4.AddLineGraph(pds, Colors.Yellow, 2);
                } else if (tabMeasData3.Visibility == Visibility.Visible) {
                    // With tabMeasData3 visible, the traces go onto plotter4. If none of the tabs
                    // is visible, nothing is redrawn and slot 4 still refers to the removed
                    // graphs.
                    voltageGraph[4] = plotter4.AddLineGraph(vds, Colors.Cyan, 2);
                    currentGraph[4] = plotter4.AddLineGraph(cds, Colors.Magenta, 2);
                    powerGraph[4] = plotter4.AddLineGraph(pds, Colors.Yellow, 2);
                }
            }
        }
    }
}
