/*
 * Handles the main window's per-module trace colour pickers, its help and utility menu items, and
 * the text command macros and command line that talk to the instrument. Each handler passes the
 * sender's control name to QueryChannel, and the module number 1 to 4 it returns picks the
 * matching data collections, plotters, text boxes and timers. A macro is read line by line from
 * the file named in that module's test-file box. Its lines are sent through the shared wrCommand
 * object, and replies are echoed to the module's receive block. The measurement timer is paused
 * while a macro runs and is restarted only when the macro succeeds, and a LOOP line arms the
 * module's loop timer so its ticks run the macro again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using System.Windows.Threading;

using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.DataSources;

using SelneTra.DataViewModel;

namespace SelneTra
{
    /// <summary>
    /// Interaction logic for MainTab
    /// </summary>
    public partial class MainTab : Window
    {
        #region Control Buttons
        /// <summary>
        /// Lets the user pick the power trace colour for the channel resolved from name. A
        /// confirmed pick recolours the legend and draws a new line graph of width 2 over that
        /// channel's power collection in place of the earlier one. A cancelled dialog or a
        /// channel outside 1 to 4 changes nothing.
        /// </summary>
        private void PTColorOptions(string name)
        {
            int channel;
            string deviceName;

            dmCmd = new DisplayClass.displayMethods();
            dmCmd.QueryChannel(name, out channel, out deviceName);

            System.Windows.Forms.ColorDialog colDialog = new System.Windows.Forms.ColorDialog();

            if (colDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.Windows.Media.Color color;
                // The WinForms dialog returns a System.Drawing colour, so it is rebuilt component
                // by component as a WPF Color for the brush and the line graph.
                color = System.Windows.Media.Color.FromArgb(
                    colDialog.Color.A, colDialog.Color.R, colDialog.Color.G, colDialog.Color.B);
                System.Windows.Media.SolidColorBrush brush = new System.Windows.Media.SolidColorBrush(color);

                if (channel == 1)
                {
                    EnumerableDataSource<PowerPoint> ptDataSource1 = new EnumerableDataSource<PowerPoint>(powerPointCollection1);
                    // X values come from the channel's own date axis conversion, so the trace
                    // lines up with that plotter's time scale; Y is the stored power reading.
                    ptDataSource1.SetXMapping(x => dateAxis1.ConvertToDouble(x.Date));
                    ptDataSource1.SetYMapping(y => y.Power);
                    powerLegend1.Foreground = brush;
                    // The earlier graph is handed to RemoveLineGraph along with all three of the
                    // channel's plotters before a new one is made, because it may sit on whichever
                    // measurement tab was visible when it was drawn.
                    RemoveLineGraph(powerGraph[1], oplotter1, tplotter1, plotter1);
                    // The tabs are tested in order 1, 2, 3 and only the first visible one gets the
                    // new graph; if none is visible, powerGraph keeps its earlier reference and no
                    // line is added.
                    if (tabMeasData1.Visibility == Visibility.Visible)
                    {
                        powerGraph[1] = oplotter1.AddLineGraph(ptDataSource1, color, 2);
                    }
                    else if (tabMeasData2.Visibility == Visibility.Visible)
                    {
                        powerGraph[1] = tplotter1.AddLineGraph(ptDataSource1, color, 2);
                    }
                    else if (tabMeasData3.Visibility == Visibility.Visible)
                    {
                        powerGraph[1] = plotter1.AddLineGraph(ptDataSource1, color, 2);
                    }
                }

                else if (channel == 2)
                {
                    EnumerableDataSource<PowerPoint> ptDataSource2 = new EnumerableDataSource<PowerPoint>(powerPointCollection2);
                    ptDataSource2.SetXMapping(x => dateAxis2.ConvertToDouble(x.Date));
                    ptDataSource2.SetYMapping(y => y.Power);
                    powerLegend2.Foreground = brush;
                    RemoveLineGraph(powerGraph[2], oplotter2, tplotter2, plotter2);
                    if (tabMeasData1.Visibility == Visibility.Visible)
                    {
                        powerGraph[2] = oplotter2.AddLineGraph(ptDataSource2, color, 2);
                    }
                    else if (tabMeasData2.Visibility == Visibility.Visible)
                    {
                        powerGraph[2] = tplotter2.AddLineGraph(ptDataSource2, color, 2);
                    }
                    else if (tabMeasData3.Visibility == Visibility.Visible)
                    {
                        powerGraph[2] = plotter2.AddLineGraph(ptDataSource2, color, 2);
                    }
                }

                else if (channel == 3)
                {
                    EnumerableDataSource<PowerPoint> ptDataSource3 = new EnumerableDataSource<PowerPoint>(powerPointCollection3);
                    ptDataSource3.SetXMapping(x => dateAxis3.ConvertToDouble(x.Date));
                    ptDataSource3.SetYMapping(y => y.Power);
                    powerLegend3.Foreground = brush;
                    RemoveLineGraph(powerGraph[3], oplotter3, tplotter3, plotter3);
                    if (tabMeasData1.Visibility == Visibility.Visible)
                    {
                        powerGraph[3] = oplotter3.AddLineGraph(ptDataSource3, color, 2);
                    }
                    else if (tabMeasData2.Visibility == Visibility.Visible)
                    {
                        powerGraph[3] = tplotter3.AddLineGraph(ptDataSource3, color, 2);
                    }
                    else if (tabMeasData3.Visibility == Visibility.Visible)
                    {
                        powerGraph[3] = plotter3.AddLineGraph(ptDataSource3, color, 2);
                    }
                }

                else if (channel == 4)
                {
                    EnumerableDataSource<PowerPoint> ptDataSource4 = new EnumerableDataSource<PowerPoint>(powerPointCollection4);
                    ptDataSource4.SetXMapping(x => dateAxis4.ConvertToDouble(x.Date));
                    ptDataSource4.SetYMapping(y => y.Power);
                    powerLegend4.Foreground = brush;
                    RemoveLineGraph(powerGraph[4], oplotter4, tplotter4, plotter4);
                    if (tabMeasData1.Visibility == Visibility.Visible)
                    {
                        powerGraph[4] = oplotter4.AddLineGraph(ptDataSource4, color, 2);
                    }
                    else if (tabMeasData2.Visibility == Visibility.Visible)
                    {
                        powerGraph[4] = tplotter4.AddLineGraph(ptDataSource4, color, 2);
                    }
                    else if (tabMeasData3.Visibility == Visibility.Visible)
                    {
                        powerGraph[4] = plotter4.AddLineGraph(ptDataSource4, color, 2);
                    }
                }
            }
        }

        /// <summary>
        /// Does for the VA trace what PTColorOptions does for power: a confirmed colour recolours
        /// the channel's VA legend, and the VA collection is redrawn with width 2 in place of the
        /// graph stored in vaGraph. A cancelled dialog or a channel outside 1 to 4 changes nothing.
        /// </summary>
        private void APTColorOptions(string name)
        {
            int channel;
            string deviceName;

            dmCmd = new DisplayClass.displayMethods();
            dmCmd.QueryChannel(name, out channel, out deviceName);

            System.Windows.Forms.ColorDialog colDialog = new System.Windows.Forms.ColorDialog();

            if (colDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.Windows.Media.Color color;
                color = System.Windows.Media.Color.FromArgb(
                    colDialog.Color.A, colDialog.Color.R, colDialog.Color.G, colDialog.Color.B);
                System.Windows.Media.SolidColorBrush brush = new System.Windows.Media.SolidColorBrush(color);

                if (channel == 1)
                {
                    EnumerableDataSource<VaPoint> vaDataSource1 = new EnumerableDataSource<VaPoint>(vaPointCollection1);
                    vaDataSource1.SetXMapping(x => dateAxis1.ConvertToDouble(x.Date));
                    vaDataSource1.SetYMapping(y => y.Va);
                    vaLegend1.Foreground = brush;
                    RemoveLineGraph(vaGraph[1], oplotter1, tplotter1, plotter1);
                    // As in PTColorOptions, only the first visible measurement tab receives the
                    // graph, and with none visible vaGraph keeps its old entry.
                    if (tabMeasData1.Visibility == Visibility.Visible)
                    {
                        vaGraph[1] = oplotter1.AddLineGraph(vaDataSource1, color, 2);
                    }
                    else if (tabMeasData2.Visibility == Visibility.Visible)
                    {
                        vaGraph[1] = tplotter1.AddLineGraph(vaDataSource1, color, 2);
                    }
                    else if (tabMeasData3.Visibility == Visibility.Visible)
                    {
                        vaGraph[1] = plotter1.AddLineGraph(vaDataSource1, color, 2);
                    }
                }

                else if (channel == 2)
                {
                    EnumerableDataSource<VaPoint> vaDataSource2 = new EnumerableDataSource<VaPoint>(vaPointCollection2);
                    vaDataSource2.SetXMapping(x => dateAxis2.ConvertToDouble(x.Date));
                    vaDataSource2.SetYMapping(y => y.Va);
                    vaLegend2.Foreground = brush;
                    RemoveLineGraph(vaGraph[2], oplotter2, tplotter2, plotter2);
                    if (tabMeasData1.Visibility == Visibility.Visible)
                    {
                        vaGraph[2] = oplotter2.AddLineGraph(vaDataSource2, color, 2);
                    }
                    else if (tabMeasData2.Visibility == Visibility.Visible)
                    {
                        vaGraph[2] = tplotter2.AddLineGraph(vaDataSource2, color, 2);
                    }
                    else if (tabMeasData3.Visibility == Visibility.Visible)
                    {
                        vaGraph[2] = plotter2.AddLineGraph(vaDataSource2, color, 2);
                    }
                }

                else if (channel == 3)
                {
                    EnumerableDataSource<VaPoint> vaDataSource3 = new EnumerableDataSource<VaPoint>(vaPointCollection3);
                    vaDataSource3.SetXMapping(x => dateAxis3.ConvertToDouble(x.Date));
                    vaDataSource3.SetYMapping(y => y.Va);
                    vaLegend3.Foreground = brush;
                    RemoveLineGraph(vaGraph[3], oplotter3, tplotter3, plotter3);
                    if (tabMeasData1.Visibility == Visibility.Visible)
                    {
                        vaGraph[3] = oplotter3.AddLineGraph(vaDataSource3, color, 2);
                    }
                    else if (tabMeasData2.Visibility == Visibility.Visible)
                    {
                        vaGraph[3] = tplotter3.AddLineGraph(vaDataSource3, color, 2);
                    }
                    else if (tabMeasData3.Visibility == Visibility.Visible)
                    {
                        vaGraph[3] = plotter3.AddLineGraph(vaDataSource3, color, 2);
                    }
                }

                else if (channel == 4)
                {
                    EnumerableDataSource<VaPoint> vaDataSource4 = new EnumerableDataSource<VaPoint>(vaPointCollection4);
                    vaDataSource4.SetXMapping(x => dateAxis4.ConvertToDouble(x.Date));
                    vaDataSource4.SetYMapping(y => y.Va);
                    vaLegend4.Foreground = brush;
                    RemoveLineGraph(vaGraph[4], oplotter4, tplotter4, plotter4);
                    if (tabMeasData1.Visibility == Visibility.Visible)
                    {
                        vaGraph[4] = oplotter4.AddLineGraph(vaDataSource4, color, 2);
                    }
                    else if (tabMeasData2.Visibility == Visibility.Visible)
                    {
                        vaGraph[4] = tplotter4.AddLineGraph(vaDataSource4, color, 2);
                    }
                    else if (tabMeasData3.Visibility == Visibility.Visible)
                    {
                        vaGraph[4] = plotter4.AddLineGraph(vaDataSource4, color, 2);
                    }
                }
            }
        }

        private void Register_Click(object sender, RoutedEventArgs e)
        {
           
        }

        private void RegisterLicense_Click()
        {
        }

        private void SelectHelpFile_Click(object sender, RoutedEventArgs e)
        {
            int chan;
            string name;
            string fileLoc = "";

            // The sender must be a MenuItem; its Name is what QueryChannel turns into the index
            // into sModelStr.
            string menuName = (sender as MenuItem).Name;
            dmCmd = new DisplayClass.displayMethods();
            dmCmd.QueryChannel(menuName, out chan, out name);

            // "3A" is tested before "3B", and both tests are case-sensitive. If neither appears,
            // fileLoc stays empty and there is no help file to open.
            if (globalVar.sModelStr[chan].IndexOf("3A") > -1)
            {
                fileLoc = "HelpFiles\\GARMENIX_3A_Series.pdf";
            }
            else if (globalVar.sModelStr[chan].IndexOf("3B") > -1)
            {
                fileLoc = "HelpFiles\\GARMENIX_3B_Series.pdf";
            }
            if (fileLoc == "")
            {
                return;
            }

            // The relative path is resolved against the current working directory, and under the
            // .NET Framework default of UseShellExecute true the PDF opens in the program
            // associated with it.
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = fileLoc;
            proc.Start();
        }

        private void AboutGui_Click(object sender, RoutedEventArgs e)
        {
            AboutGui aboutGui = new AboutGui();
            // ShowDialog is modal, so the handler returns only after the About window is closed.
            aboutGui.ShowDialog();
        }

        private void MainFrameHelp_Click(object sender, RoutedEventArgs e)
        {
            //User Manual
            string fileLoc = "HelpFiles\\GARMENIX_34M04.pdf";

            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = fileLoc;
            proc.Start();
        }

        private void LaunchNotepad_Click(object sender, RoutedEventArgs e)
        {
            string fileLoc = "C:\\windows\\system32\\notepad.exe";

            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = fileLoc;
            proc.Start();
        }
        #endregion Control Buttons

        #region Command Macro

        /// <summary>
        /// Runs the macro file for module num and returns 0 on success or -1 after showing an error
        /// box. It uses the wrCommand field without creating it, so callers set it first. The file
        /// is read until its end or the first blank line. LOOP lines arm a timer, lines holding an
        /// apostrophe are skipped, DELAY lines pause, and lines with a "?" after the first
        /// character are queried. Every other line is written.
        /// </summary>
        private int RunCommandMacro(int num)
        {
            string filePath = "";
            string queryData;
            System.IO.FileStream fs = null;
            System.IO.StreamReader sr = null;
            int commentPos;
            int queryPos;
            int delayPos;
            int runPos;
            int loopPos;

            // The T1/T2 total is rebuilt from zero on each run, so a looped macro does not keep
            // adding to the previous run's time.
            globalVar.dAutoSeqExeTime = 0.0;

            // The measurement timer stays stopped on the error path, because only the callers
            // restart it and only when the result is 0.
            measurementTimer.Stop();

            try
            {
                // A num outside 1 to 4 leaves filePath empty, so the FileStream constructor throws
                // and the method returns -1.
                if (num == 1)
                {
                    filePath = txtTestFile1.Text;
                }
                else if (num == 2)
                {
                    filePath = txtTestFile2.Text;
                }
                else if (num == 3)
                {
                    filePath = txtTestFile3.Text;
                }
                else if (num == 4)
                {
                    filePath = txtTestFile4.Text;
                }

                fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open); 
                sr = new System.IO.StreamReader(fs);

                while (sr.EndOfStream == false)
                {
                    string dataLine = sr.ReadLine();
                    // A blank or whitespace-only line ends the macro; any lines after it are never
                    // read.
                    if (String.IsNullOrWhiteSpace(dataLine))
                    {
                        break;
                    }

                    // LOOP is matched in any case and anywhere in the line. Because the same test
                    // guards the send steps below, a LOOP line is never sent to the instrument.
                    loopPos = dataLine.ToUpper().IndexOf("LOOP");

                    if (loopPos > -1)
                    {
                        // Tokens are split on single spaces, so the millisecond value must be the
                        // second token: "LOOP 1000" gives a 1000 ms interval. A missing or
                        // non-numeric value throws, and the catch below reports it.
                        string[] loop = dataLine.Split(' ');
                        if (num == 1)
                        {
                            loopCommandMacroTimer1.Interval = TimeSpan.FromMilliseconds(Convert.ToInt32(loop[1]));
                            loopCommandMacroTimer1.Start();
                        }
                        else if (num == 2)
                        {
                            loopCommandMacroTimer2.Interval = TimeSpan.FromMilliseconds(Convert.ToInt32(loop[1]));
                            loopCommandMacroTimer2.Start();
                        }
                        else if (num == 3)
                        {
                            loopCommandMacroTimer3.Interval = TimeSpan.FromMilliseconds(Convert.ToInt32(loop[1]));
                            loopCommandMacroTimer3.Start();
                        }
                        else if (num == 4)
                        {
                            loopCommandMacroTimer4.Interval = TimeSpan.FromMilliseconds(Convert.ToInt32(loop[1]));
                            loopCommandMacroTimer4.Start();
                        }
                    }

                    // An apostrophe anywhere in the line marks it as a comment, so the whole line
                    // is skipped, not just the text after it.
                    commentPos = dataLine.IndexOf("'");

                    if (commentPos == -1)
                    {
                        if (loopPos == -1)
                        {
                            // For TEST time
                            int t1Pos = dataLine.IndexOf("T1");
                            int t2Pos = dataLine.IndexOf("T2");
                            // T1 and T2 are matched case-sensitively. The second token is added as
                            // a double: "T1 2.5" then "T2 1.5" leave dAutoSeqExeTime at 4.0. The
                            // line is not consumed here and still goes on to the RUN, DELAY and
                            // send steps.
                            if (t1Pos > -1 || t2Pos > -1)
                            {
                                string[] pre1Time = dataLine.Split(' ');
                                globalVar.dAutoSeqExeTime += Convert.ToDouble(pre1Time[1]);
                            }

                            // RUN is matched in any case anywhere in the line; it only sets the
                            // flag, and the line is still sent below.
                            runPos = dataLine.ToUpper().IndexOf("RUN");
                            if (runPos > -1)
                            {
                                globalVar.bAutoSequenceRun = true;
                            }

                            // DELAY is matched in any case. Its line is echoed to the receive
                            // block but not sent to the instrument, and its second token is the
                            // pause in milliseconds.
                            delayPos = dataLine.ToUpper().IndexOf("DELAY");
                            if (delayPos > -1)
                            {
                                string[] strDelayVal = dataLine.Split(' ');

                                if (num == 1)
                                {
                                    txtBlockReceive1.Text += dataLine + "\n";
                                }
                                else if (num == 2)
                                {
                                    txtBlockReceive2.Text += dataLine + "\n";
                                }
                                else if (num == 3)
                                {
                                    txtBlockReceive3.Text += dataLine + "\n";
                                }
                                else if (num == 4)
                                {
                                    txtBlockReceive4.Text += dataLine + "\n";
                                }

                                // Sleeps on the thread running the macro, which for the click and
                                // timer handlers is the dispatcher thread, so the whole window
                                // waits for the delay.
                                System.Threading.Thread.Sleep(Convert.ToInt32(strDelayVal[1]));
                            }

                            else
                            {
                                queryPos = dataLine.IndexOf("?");

                                // The test is greater than 0, not greater than -1, so a line that
                                // begins with "?" is written as a command rather than queried.
                                if (queryPos > 0)
                                {
                                    // The query is sent without an appended newline, unlike
                                    // WriteData below, which adds "\n" to the line.
                                    queryData = wrCommand.QueryData(globalVar.iDeviceComm, dataLine);

                                    if (num == 1)
                                    {
                                        txtBlockReceive1.Text += dataLine + "\n";
                                        txtBlockReceive1.Text += queryData + "\n";
                                    }
                                    else if (num == 2)
                                    {
                                        txtBlockReceive2.Text += dataLine + "\n";
                                        txtBlockReceive2.Text += queryData + "\n";
                                    }
                                    else if (num == 3)
                                    {
                                        txtBlockReceive3.Text += dataLine + "\n";
                                        txtBlockReceive3.Text += queryData + "\n";
                                    }
                                    else if (num == 4)
                                    {
                                        txtBlockReceive4.Text += dataLine + "\n";
                                        txtBlockReceive4.Text += queryData + "\n";
                                    }
                                }

                                else
                                {
                                    // Plain commands get a trailing newline, and only the command
                                    // is echoed since no reply is read.
                                    wrCommand.WriteData(globalVar.iDeviceComm, dataLine + "\n");

                                    if (num == 1 || num == 9)
                                    {
                                        txtBlockReceive1.Text += dataLine + "\n";
                                    }
                                    else if (num == 2)
                                    {
                                        txtBlockReceive2.Text += dataLine + "\n";
                                    }
                                    else if (num == 3)
                                    {
                                        txtBlockReceive3.Text += dataLine + "\n";
                                    }
                                    else if (num == 4)
                                    {
                                        txtBlockReceive4.Text += dataLine + "\n";
                                    }
                                }
                            }
                        }
                    }
                }
            }

            catch (Exception exc)
            {
                // Any failure is reported here, including a missing file, a bad number or a
                // missing second token. Lines before the failing one have already been sent, and a
                // LOOP timer started earlier keeps running.
                MessageBox.Show(exc.Message, "Reading File Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return -1;
            }

            finally
            {
                // The reader is closed before the stream it wraps; the null checks cover a failure
                // before either was created.
                if (sr != null)
                {
                    sr.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
            }

            return 0;
        }

        private void RunCommandMacro_Click(object sender, RoutedEventArgs e)
        {
            int channel;
            int stat;
            string deviceName;

            // The sender must be a Button; its Name decides which module's file, receive block and
            // loop timer RunCommandMacro uses.
            string buttonName = (sender as Button).Name;

            // A fresh procCommands object is stored in wrCommand before the macro runs, because
            // RunCommandMacro sends every line through that field.
            wrCommand = new CommClass.procCommands();         // Instantiate communication protocol functions
            dmCmd = new DisplayClass.displayMethods();
            dmCmd.QueryChannel(buttonName, out channel, out deviceName);

            stat = RunCommandMacro(channel);

            // The measurement timer is restarted only on success, so after a failed macro it stays
            // stopped until something else starts it.
            if (stat == 0)
            {
                AutoSeqProgressBar seqProgBar = new AutoSeqProgressBar();
                measurementTimer.Start();
            }
        }


        // Each module's LOOP macro runs its command macro again on every tick
        private void loopCommandMacroTimer1_Tick(object sender, EventArgs e)
        {
            RunLoopMacro(1, loopCommandMacroTimer1);
        }

        private void loopCommandMacroTimer2_Tick(object sender, EventArgs e)
        {
            RunLoopMacro(2, loopCommandMacroTimer2);
        }

        private void loopCommandMacroTimer3_Tick(object sender, EventArgs e)
        {
            RunLoopMacro(3, loopCommandMacroTimer3);
        }

        private void loopCommandMacroTimer4_Tick(object sender, EventArgs e)
        {
            RunLoopMacro(4, loopCommandMacroTimer4);
        }

        /// <summary>
        /// As RunCommandMacro_Click, without the progress window. A failed run stops the loop, so
        /// its error is not shown again on every tick.
        /// </summary>
        private void RunLoopMacro(int num, DispatcherTimer loopTimer)
        {
            // Each tick gets a new communication object before the macro runs, just as the button
            // click does.
            wrCommand = new CommClass.procCommands();
            // Every tick re-reads the whole file, so the macro's own LOOP line sets the interval
            // again and starts that module's timer again.
            if (RunCommandMacro(num) == 0)
            {
                measurementTimer.Start();
            }
            else
            {
                loopTimer.Stop();
            }
        }

        /// <summary>
        /// Puts the picked file into the test-file box of the button's module, which
        /// RunCommandMacro reads.
        /// </summary>
        private void OpenTestFile_Click(object sender, RoutedEventArgs e)
        {
            int channel;
            string deviceName;
            dmCmd = new DisplayClass.displayMethods();
            dmCmd.QueryChannel((sender as Button).Name, out channel, out deviceName);

            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
            dlg.Title = "Select a Test File";
            if (dlg.ShowDialog() == true)
            {
                // The box is looked up by name, so channel must match one of txtTestFile1 to
                // txtTestFile4.
                TextBox testFile = (TextBox)FindName("txtTestFile" + channel);
                testFile.Text = dlg.FileName;
                // Moving the caret to the end keeps the end of a long path, with the file name, in
                // view in the box.
                testFile.CaretIndex = testFile.Text.Length;
            }
        }

        #endregion Command Macro

        #region Read Write Commands

        /// <summary>
        /// sPrefix is "s" for the chassis tabs' command line and "" for the Module tabs', so the
        /// command is read from and the reply shown on the tab the user sent from.
        /// </summary>
        private void WriteReadCommands(int num, string module, string sPrefix)
        {
            int queryPos;

            string queryData;
            string readData = "";
            string returnString;
            string readCommand = "";
            // Control names are built from the prefix and number: num 2 with prefix "s" reads
            // scomboCmdLine2 and writes to stxtBlockReceive2.
            ComboBox cmdLine = (ComboBox)FindName(sPrefix + "comboCmdLine" + num);
            TextBlock blockReceive = (TextBlock)FindName(sPrefix + "txtBlockReceive" + num);

            // Only bmCmd is created here; commands go through the wrCommand already held in the
            // field.
            bmCmd = new BusClass.busMethods();
            
            // For the 3A series, the module is selected with CHAN before the user's command so
            // that the command reaches that module.
            if (globalVar.sModelSeries == "3A")
            {
                wrCommand.WriteData(globalVar.iDeviceComm, "CHAN " + module + "\n");
            }

            readCommand = cmdLine.Text + "\n";

            // As in the macro runner, a "?" after the first character makes the line a query; one
            // at position 0 is written as a command.
            queryPos = readCommand.IndexOf("?");

            if (queryPos > 0)
            {
                queryData = wrCommand.QueryData(globalVar.iDeviceComm, readCommand);

                // After either kind of command, ERR? is queried and ReportError turns its reply
                // into text, so each send shows the instrument's error status.
                readData = wrCommand.QueryData(globalVar.iDeviceComm, "ERR?\n");
                returnString = bmCmd.ReportError(readData);

                // The box is replaced, not appended to. If the query returns Q, ERR? returns E and
                // ReportError gives R, the box shows Q on one line and E, "R" in quotes on the
                // next.
                blockReceive.Text = queryData + "\n" + readData + ", " + '"' + returnString + '"' + "\n";
            }
            else
            {
                wrCommand.WriteData(globalVar.iDeviceComm, readCommand);
                readData = wrCommand.QueryData(globalVar.iDeviceComm, "ERR?\n");
                returnString = bmCmd.ReportError(readData);

                blockReceive.Text = readData + ", " + '"' + returnString + '"' + "\n";
            }

            // The newline added above is stripped before the CLEAR test, which ignores case. CLEAR
            // has already been sent to the instrument by this point, and only the display is
            // emptied here.
            readCommand = readCommand.Replace("\n", "");
            if (readCommand.ToUpper() == "CLEAR")
            {
                blockReceive.Text = "";
            }
        }
        #endregion Read Write Commands
    }
}
