/*
 * Lets the user recolour the parts of four chart channels through a Windows Forms colour dialog.
 * Each handler turns a channel name into a numeric id with QueryChannel, shows the dialog,
 * converts the picked colour into a WPF colour and applies it to the controls for ids 1 to 4.
 * Header and background colours are set as brushes, while voltage and current traces are rebuilt.
 * To rebuild a trace, the old line graph is passed to RemoveLineGraph, and a new one in the chosen
 * colour is added to the plotter that matches the visible measurement tab. The new graph is then
 * stored back in voltageGraph or currentGraph.
 */
using System.Windows;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using SelneTra.DataViewModel;
using System.Windows.Forms;


namespace SelneTra
{
    public partial class MainTab : Window
    {
        /// <summary>
        /// Sets the title and horizontal axis text of one channel's header to the picked colour;
        /// both controls get the same brush instance.
        /// </summary>
        private void HeaderColorOptions(string name)
        {
            // A fresh displayMethods instance is stored in the shared dmCmd field on every call,
            // replacing any earlier one.
            dmCmd = new DisplayClass.displayMethods();
            int id;
            string module;

            // The channel name is turned into the id that picks which set of numbered controls is
            // changed; an id other than 1 to 4 leaves every control as it was.
            dmCmd.QueryChannel(name, out id, out module);
            ColorDialog MyDialog = new ColorDialog();
            
            // On Cancel or a closed dialog nothing is changed, so the current colours stay in
            // place.
            if(MyDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Color myColor;
                // ColorDialog returns a System.Drawing colour, while WPF brushes need
                // System.Windows.Media.Color, so the four channel bytes are copied across one by
                // one; for example, pure red arrives as A=255, R=255, G=0, B=0 and keeps those
                // values.
                myColor = Color.FromArgb(MyDialog.Color.A, MyDialog.Color.R, MyDialog.Color.G, MyDialog.Color.B);                
                var brushHeader = new SolidColorBrush(myColor);

                if(id == 1)
                {
                    this.headerTitile1.Foreground = brushHeader;
                    this.hAxisContent1.Foreground = brushHeader;
                }
                else if(id == 2)
                {
                    this.headerTitile2.Foreground = brushHeader;
                    this.hAxisContent2.Foreground = brushHeader;
                }
                else if(id == 3)
                {
                    this.headerTitile3.Foreground = brushHeader;
                    this.hAxisContent3.Foreground = brushHeader;
                }
                else if(id == 4)
                {
                    this.headerTitile4.Foreground = brushHeader;
                    this.hAxisContent4.Foreground = brushHeader;
                }
            }
        }

        /// <summary>
        /// Sets the background of one channel's chart to the picked colour; only plotterN is
        /// changed, and oplotterN and tplotterN keep their backgrounds.
        /// </summary>
        private void BGColorOptions(string name)
        {
            dmCmd = new DisplayClass.displayMethods();
            int id;
            string module;

            dmCmd.QueryChannel(name, out id, out module);
            ColorDialog MyDialog = new ColorDialog();

            if (MyDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Color myColor;
                myColor = Color.FromArgb(MyDialog.Color.A, MyDialog.Color.R, MyDialog.Color.G, MyDialog.Color.B);
                var brushBG = new SolidColorBrush(myColor);

                if (id == 1)
                {
                    this.plotter1.Background = brushBG;
                }
                else if (id == 2)
                {
                    this.plotter2.Background = brushBG;
                }
                else if (id == 3)
                {
                    this.plotter3.Background = brushBG;
                }
                else if (id == 4)
                {
                    this.plotter4.Background = brushBG;
                }
            }
        }

        /// <summary>
        /// Recolours one channel's voltage trace. The line colour is an argument of AddLineGraph,
        /// so the trace is rebuilt with a new data source rather than edited in place; the legend
        /// text gets the same colour as a brush.
        /// </summary>
        private void VTColorOptions(string name)
        {
            int id;
            string module;
            dmCmd = new DisplayClass.displayMethods();
            dmCmd.QueryChannel(name, out id, out module);
            ColorDialog MyDialog = new ColorDialog();

            if (MyDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Color myColor;
                myColor = Color.FromArgb(MyDialog.Color.A, MyDialog.Color.R, MyDialog.Color.G, MyDialog.Color.B);

                var brushVT = new SolidColorBrush(myColor);

                // Each id branch repeats the same steps against its own numbered collection, date
                // axis, legend and plotters, so a change to one branch is usually needed in all
                // four.
                if(id ==1)
                {
                        // The data source is built before the old graph is removed, so the new
                        // trace plots the same point collection with the same mappings.
                        var edsvoltage1 = new EnumerableDataSource<VoltagePoint>(voltagePointCollection1);
                        // X values come from the channel's own date axis, which turns each point's
                        // Date into a double. Using another channel's axis would place the points
                        // on the wrong scale.
                        edsvoltage1.SetXMapping(x => dateAxis1.ConvertToDouble(x.Date));
                        edsvoltage1.SetYMapping(y => y.Voltage);
                        this.voltageLegend1.Foreground = brushVT;
                        // RemoveLineGraph is given the current graph together with all three
                        // plotters of the channel, because the graph may sit on whichever plotter
                        // was visible when it was last added.
                        RemoveLineGraph(voltageGraph[1], oplotter1, tplotter1, plotter1);
                        // The tabs are checked in order 1, 2, 3 and the first visible one wins:
                        // tab 1 maps to oplotter, tab 2 to tplotter and tab 3 to plotter. If none
                        // is visible, no new graph is added and the array slot is not reassigned.
                        if(this.tabMeasData1.Visibility == Visibility.Visible)
                        {
                            // Adds a line graph in the chosen colour with a thickness of 2, in
                            // place of the one taken off above.
                            voltageGraph[1] = this.oplotter1.AddLineGraph(edsvoltage1, myColor, 2);
                        }
                        else if(this.tabMeasData2.Visibility == Visibility.Visible)
                        {
                            // The result of AddLineGraph is stored back in the array so that the
                            // next recolour removes this graph and not one added earlier.
                            voltageGraph[1] = this.tplotter1.AddLineGraph(edsvoltage1, myColor, 2);
                        }
                        else if (this.tabMeasData3.Visibility == Visibility.Visible)
                        {
                            voltageGraph[1] = this.plotter1.AddLineGraph(edsvoltage1, myColor, 2);
                        }                    
                }

                else if(id == 2)
                {
                    // Same rebuild as id 1, using channel 2's collection, dateAxis2,
                    // voltageLegend2 and plotters.
                    var edsvoltage2 = new EnumerableDataSource<VoltagePoint>(voltagePointCollection2);
                    edsvoltage2.SetXMapping(x => dateAxis2.ConvertToDouble(x.Date));
                    edsvoltage2.SetYMapping(y => y.Voltage);
                    this.voltageLegend2.Foreground = brushVT;
                    RemoveLineGraph(voltageGraph[2], oplotter2, tplotter2, plotter2);
                    if(this.tabMeasData1.Visibility == Visibility.Visible)
                    {
                        voltageGraph[2] = this.oplotter2.AddLineGraph(edsvoltage2, myColor, 2);
                    }
                    else if(this.tabMeasData2.Visibility == Visibility.Visible)
                    {
                        voltageGraph[2] = this.tplotter2.AddLineGraph(edsvoltage2, myColor, 2);
                    }
                    else if (this.tabMeasData3.Visibility == Visibility.Visible)
                    {
                        voltageGraph[2] = this.plotter2.AddLineGraph(edsvoltage2, myColor, 2);
                    }
                }

                else if (id == 3)
                {
                    // Same rebuild for channel 3, with index 3 into voltageGraph.
                    var edsvoltage3 = new EnumerableDataSource<VoltagePoint>(voltagePointCollection3);
                    edsvoltage3.SetXMapping(x => dateAxis3.ConvertToDouble(x.Date));
                    edsvoltage3.SetYMapping(y => y.Voltage);
                    this.voltageLegend3.Foreground = brushVT;
                    RemoveLineGraph(voltageGraph[3], oplotter3, tplotter3, plotter3);
                    if(this.tabMeasData1.Visibility == Visibility.Visible)
                    {
                        voltageGraph[3] = this.oplotter3.AddLineGraph(edsvoltage3, myColor, 2);
                    }
                    else if(this.tabMeasData2.Visibility == Visibility.Visible)
                    {
                        voltageGraph[3] = this.tplotter3.AddLineGraph(edsvoltage3, myColor, 2);
                    }
                    else if (this.tabMeasData3.Visibility == Visibility.Visible)
                    {
                        voltageGraph[3] = this.plotter3.AddLineGraph(edsvoltage3, myColor, 2);
                    }
                }

                else if (id == 4)
                {
                    // Same rebuild for channel 4. The arrays are indexed directly by id, so they
                    // need at least five slots; index 0 is never used here.
                    var edsvoltage4 = new EnumerableDataSource<VoltagePoint>(voltagePointCollection4);
                    edsvoltage4.SetXMapping(x => dateAxis4.ConvertToDouble(x.Date));
                    edsvoltage4.SetYMapping(y => y.Voltage);
                    this.voltageLegend4.Foreground = brushVT;
                    RemoveLineGraph(voltageGraph[4], oplotter4, tplotter4, plotter4);
                    if(this.tabMeasData1.Visibility == Visibility.Visible)
                    {
                        voltageGraph[4] = this.oplotter4.AddLineGraph(edsvoltage4, myColor, 2);
                    }
                    else if (this.tabMeasData2.Visibility == Visibility.Visible)
                    {
                        voltageGraph[4] = this.tplotter4.AddLineGraph(edsvoltage4, myColor, 2);
                    }
                    else if (this.tabMeasData3.Visibility == Visibility.Visible)
                    {
                        voltageGraph[4] = this.plotter4.AddLineGraph(edsvoltage4, myColor, 2);
                    }
                }
            }
        }

        /// <summary>
        /// Recolours one channel's current trace in the same way as VTColorOptions, but reads
        /// currentPointCollectionN, plots each point's Current value and keeps its graphs in
        /// currentGraph.
        /// </summary>
        private void CTColorOptions(string name)
        {
            int id;
            string module;
            dmCmd = new DisplayClass.displayMethods();
            dmCmd.QueryChannel(name, out id, out module);
            ColorDialog MyDialog = new ColorDialog();

            if (MyDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Color myColor;
                myColor = Color.FromArgb(MyDialog.Color.A, MyDialog.Color.R, MyDialog.Color.G, MyDialog.Color.B);

                var brushCT = new SolidColorBrush(myColor);

                // An id other than 1 to 4 skips every branch, so the dialog's choice is discarded.
                if (id == 1)
                {
                    var edscurrent1 = new EnumerableDataSource<CurrentPoint>(currentPointCollection1);
                    edscurrent1.SetXMapping(x => dateAxis1.ConvertToDouble(x.Date));
                    // The Y mapping takes the Current property, so this trace and the voltage
                    // trace of the same channel share the date axis and differ only in the value
                    // plotted.
                    edscurrent1.SetYMapping(y => y.Current);
                    this.currentLegend1.Foreground = brushCT;
                    // Only the current graph is removed; the voltage graph on the same plotter
                    // stays.
                    RemoveLineGraph(currentGraph[1], oplotter1, tplotter1, plotter1);
                    // The plotter is chosen with the same tab order as for voltage, so a channel's
                    // current and voltage traces end up on the same plotter.
                    if (this.tabMeasData1.Visibility == Visibility.Visible)
                    {
                        currentGraph[1] = this.oplotter1.AddLineGraph(edscurrent1, myColor, 2);
                    }
                    else if (this.tabMeasData2.Visibility == Visibility.Visible)
                    {
                        currentGraph[1] = this.tplotter1.AddLineGraph(edscurrent1, myColor, 2);
                    }
                    else if (this.tabMeasData3.Visibility == Visibility.Visible)
                    {
                        currentGraph[1] = this.plotter1.AddLineGraph(edscurrent1, myColor, 2);
                    }
                }

                else if (id == 2)
                {
                    var edscurrent2 = new EnumerableDataSource<CurrentPoint>(currentPointCollection2);
                    edscurrent2.SetXMapping(x => dateAxis2.ConvertToDouble(x.Date));
                    edscurrent2.SetYMapping(y => y.Current);
                    this.currentLegend2.Foreground = brushCT;
                    RemoveLineGraph(currentGraph[2], oplotter2, tplotter2, plotter2);
                    if (this.tabMeasData1.Visibility == Visibility.Visible)
                    {
                        currentGraph[2] = this.oplotter2.AddLineGraph(edscurrent2, myColor, 2);
                    }
                    else if (this.tabMeasData2.Visibility == Visibility.Visible)
                    {
                        currentGraph[2] = this.tplotter2.AddLineGraph(edscurrent2, myColor, 2);
                    }
                    else if (this.tabMeasData3.Visibility == Visibility.Visible)
                    {
                        currentGraph[2] = this.plotter2.AddLineGraph(edscurrent2, myColor, 2);
                    }
                }

                else if (id == 3)
                {
                    // Channel 3 follows the same steps, ending with currentGraph[3] assigned on
                    // the visible tab's plotter.
                    var edscurrent3 = new EnumerableDataSource<CurrentPoint>(currentPointCollection3);
                    edscurrent3.SetXMapping(x => dateAxis3.ConvertToDouble(x.Date));
                    edscurrent3.SetYMapping(y => y.Current);
                    this.currentLegend3.Foreground = brushCT;
                    RemoveLineGraph(currentGraph[3], oplotter3, tplotter3, plotter3);
                    if (this.tabMeasData1.Visibility == Visibility.Visible)
                    {
                        currentGraph[3] = this.oplotter3.AddLineGraph(edscurrent3, myColor, 2);
                    }
                    else if (this.tabMeasData2.Visibility == Visibility.Visible)
                    {
                        currentGraph[3] = this.tplotter3.AddLineGraph(edscurrent3, myColor, 2);

                    }
                    else if (this.tabMeasData3.Visibility == Visibility.Visible)
                    {
                        currentGraph[3] = this.plotter3.AddLineGraph(edscurrent3, myColor, 2);

                    }
                }

                else if (id == 4)
                {
                    // Channel 4 follows the same steps; after the assignment currentGraph[4] holds
                    // the graph the next CTColorOptions call for this channel will remove.
                    var edscurrent4 = new EnumerableDataSource<CurrentPoint>(currentPointCollection4);
                    edscurrent4.SetXMapping(x => dateAxis4.ConvertToDouble(x.Date));
                    edscurrent4.SetYMapping(y => y.Current);
                    this.currentLegend4.Foreground = brushCT;
                    RemoveLineGraph(currentGraph[4], oplotter4, tplotter4, plotter4);
                    if (this.tabMeasData1.Visibility == Visibility.Visible)
                    {
                        currentGraph[4] = this.oplotter4.AddLineGraph(edscurrent4, myColor, 2);
                    }
                    else if (this.tabMeasData2.Visibility == Visibility.Visible)
                    {
                        currentGraph[4] = this.tplotter4.AddLineGraph(edscurrent4, myColor, 2);
                    }
                    else if (this.tabMeasData3.Visibility == Visibility.Visible)
                    {
                        currentGraph[4] = this.plotter4.AddLineGraph(edscurrent4, myColor, 2);
                    }
                }

            }
        }
    }
}
