/*
 * Edits, stores and runs a step table for the device's auto-sequencer. The constructor fills the
 * grid from registry values copied into globalVar, and the close button writes the grid back to
 * globalVar and the registry. A sequence file can be loaded into the grid or the grid saved as
 * one, using lines FILE, TOTSTEP, STEP/SB/T1/T2 blocks, REPEAT, SAVE and RUN. Running sends those
 * lines to the device through procCommands, adds up step times into globalVar.dAutoSeqExeTime and,
 * on success, opens AutoSeqProgressBar, which reads that time. Row counts come from indexing the
 * grid until it throws, capped at 16.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using CommClass;
using RegClass;

namespace SelneTra
{
    /// <summary>
    /// Interaction logic for AutoSequenceWin.xaml
    /// </summary>
    public partial class AutoSequenceWin : Window
    {
        //declare filestream object
        StreamWriter seqFileWriteObj;
        /// <summary>
        /// Created in RunAutoSequence_Click just before RunAutoSequence uses it, so each run gets a
        /// new instance.
        /// </summary>
        private procCommands wrCommand { get; set; }

        //Read from Registry for window defaults        
        public AutoSequenceWin()
        {
            InitializeComponent();
            // Each row is built from globalVar right after its values are read, and the list
            // becomes the grid's source, so grid edits change these Params objects.
            List<Params> DataItems = new List<Params>();

            // Values are read under the SeqDataGridSettings section by key name, with the third
            // argument supplying the default text, e.g. a first start shows 8 rows of step 1, bank
            // 3, state 1, T1 0.1 and T2 0.2.
            globalVar.sSeqNum = registryCall.GetSetting("SeqDataGridSettings", "sSeqNum", "2");
            globalVar.sSeqTotalStep = registryCall.GetSetting("SeqDataGridSettings", "sSeqTotalStep", "8");
            globalVar.sSeqRepeat = registryCall.GetSetting("SeqDataGridSettings", "sSeqRepeat", "0");
            globalVar.sSeqFilePath = registryCall.GetSetting("SeqDataGridSettings", "sSeqFilePath", "");
            // The row count comes from sSeqTotalStep, so a stored value that is not an integer
            // makes Int32.Parse throw; row i uses keys suffixed with i, e.g. sSeqStep0 and
            // sBankGrid0.
            for (int i = 0; i < Int32.Parse(globalVar.sSeqTotalStep); i++)
            {
                string sSeqStep = "sSeqStep" + i.ToString();
                globalVar.sSeqStep[i] = registryCall.GetSetting("SeqDataGridSettings", sSeqStep, "1");

                string sBankGrid = "sBankGrid" + i.ToString();
                globalVar.sBankGrid[i] = registryCall.GetSetting("SeqDataGridSettings", sBankGrid, "3");

                string sStateGrid = "sStateGrid" + i.ToString();
                globalVar.sStateGrid[i] = registryCall.GetSetting("SeqDataGridSettings", sStateGrid, "1");

                string sT1Grid = "sT1Grid" + i.ToString();
                globalVar.sT1Grid[i] = registryCall.GetSetting("SeqDataGridSettings", sT1Grid, "0.1");

                string sT2Grid = "sT2Grid" + i.ToString();
                globalVar.sT2Grid[i] = registryCall.GetSetting("SeqDataGridSettings", sT2Grid, "0.2");
                
                DataItems.Add(new Params() 
                {
                    Step = globalVar.sSeqStep[i].ToString(),
                    Bank = globalVar.sBankGrid[i].ToString(),
                    State = globalVar.sStateGrid[i].ToString(),
                    T1 = globalVar.sT1Grid[i],
                    T2 = globalVar.sT2Grid[i],
                });         
            }
            dataGridAutoSeq.ItemsSource = DataItems;
            
        }
        //To be able to drag the Window form
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btn_closeWindow_Click(object sender, RoutedEventArgs e)
        {
            // The grid is saved as the new defaults before closing; the row count is found first
            // because every loop below runs only over that many rows.
            int limit = 0;
            try
            {
                //Get the number of total steps
                for (limit = 0; limit < 16; limit++)
                {
                    // Counts rows by indexing until it throws. Running past the last row, or
                    // reaching the new-row placeholder that is not a Params, ends the loop, and
                    // the catch stores the index reached, e.g. 5 rows give "5". A full grid of
                    // 16 rows throws nothing and gives "16" after the loop.
                    globalVar.sSeqTotalStep  = ((Params)dataGridAutoSeq.Items[limit]).Step;
                }
                globalVar.sSeqTotalStep = limit.ToString();
            }
            catch (Exception)
            {
                globalVar.sSeqTotalStep = limit.ToString();
            }

            // SelectedIndex is zero-based, so the first entry is stored as 1; with nothing
            // selected, -1 gives 0.
            globalVar.sSeqNum = Convert.ToString(comboSeqNumber.SelectedIndex + 1);
            globalVar.sSeqRepeat = txtRepeat.Text;
            globalVar.sSeqFilePath = txtAutoSeqFilePath.Text;

            // Each counted row goes into index i of the globalVar arrays, matching the keys the
            // constructor reads back.
            for (int i = 0; i < Int32.Parse(globalVar.sSeqTotalStep); i++)
            {
                globalVar.sSeqStep[i] = ((Params)dataGridAutoSeq.Items[i]).Step;
                globalVar.sBankGrid[i] = ((Params)dataGridAutoSeq.Items[i]).Bank;
                globalVar.sStateGrid[i] = ((Params)dataGridAutoSeq.Items[i]).State;
                globalVar.sT1Grid[i] = ((Params)dataGridAutoSeq.Items[i]).T1;
                globalVar.sT2Grid[i] = ((Params)dataGridAutoSeq.Items[i]).T2;
            }

            //save items to registry before exit
            registryCall.SaveSetting("SeqDataGridSettings", "sSeqNum", globalVar.sSeqNum);
            registryCall.SaveSetting("SeqDataGridSettings", "sSeqTotalStep", globalVar.sSeqTotalStep);
            registryCall.SaveSetting("SeqDataGridSettings", "sSeqRepeat", globalVar.sSeqRepeat);
            registryCall.SaveSetting("SeqDataGridSettings", "sSeqFilePath", globalVar.sSeqFilePath);
        
            // Only the counted rows are written; keys left by an earlier, longer table stay in the
            // registry but are not read, since the constructor stops at sSeqTotalStep.
            for (int i = 0; i < Int32.Parse(globalVar.sSeqTotalStep); i++)
            {
                //For Step
                string sSeqStep = "sSeqStep" + i.ToString();
                registryCall.SaveSetting("SeqDataGridSettings", sSeqStep, globalVar.sSeqStep[i]);
                //For Bank
                string sBankGrid = "sBankGrid" + i.ToString();
                registryCall.SaveSetting("SeqDataGridSettings", sBankGrid, globalVar.sBankGrid[i]);
                //For state
                string sStateGrid = "sStateGrid" + i.ToString();
                registryCall.SaveSetting("SeqDataGridSettings", sStateGrid, globalVar.sStateGrid[i]);
                //For T1
                string sT1Grid = "sT1Grid" + i.ToString();
                registryCall.SaveSetting("SeqDataGridSettings", sT1Grid, globalVar.sT1Grid[i]);
                //for T2
                string sT2Grid = "sT2Grid" + i.ToString();
                registryCall.SaveSetting("SeqDataGridSettings", sT2Grid, globalVar.sT2Grid[i]);
            }
            this.Close();
        }

        private void btn_closeWindow_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marking Return as handled in the preview stage keeps it from reaching the button, so
            // pressing Enter while the button has focus does not save and close the window.
            if (e.Key == Key.Return) e.Handled = true;
        }
        //----------------------------------
        //Auto Sequencer tab
        //----------------------------------
        private void OpenAutoSeqTestFile_Click(object sender, RoutedEventArgs e)
        {
            string strResult = "";
            List<Params> DataItems = new List<Params>();
            
            // Loading a file replaces the grid rows with the step blocks it holds and updates the
            // sequence number, repeat controls and globalVar values.
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.DefaultExt = ".seq";
            dlg.Filter = "Text Files (*.seq)|*.seq|All Files (*.*)|*.*";
            dlg.Title = "Open";

            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                strResult = dlg.FileName;
                txtAutoSeqFilePath.Text = strResult;
                // Moving the caret to the end and scrolling to its rectangle keeps the end of a
                // long path, the file name, in view.
                txtAutoSeqFilePath.CaretIndex = txtAutoSeqFilePath.Text.Length;
                System.Windows.Rect rect = txtAutoSeqFilePath.GetRectFromCharacterIndex(txtAutoSeqFilePath.CaretIndex);
                txtAutoSeqFilePath.ScrollToHorizontalOffset(rect.Right);
                
                FileStream fileopenObj = null;
                StreamReader objReader = null;
                // Reset so a later run adds up times from zero.
                globalVar.dAutoSeqExeTime = 0.00;
                try
                {
                    fileopenObj = new FileStream(strResult, FileMode.Open);
                    objReader = new StreamReader(fileopenObj);

                    // Step blocks are stored in the globalVar arrays from index 1 on, while
                    // DataItems collects them in file order for the grid.
                    int iStepGrid = 1;
                    string line;
                    while ((line = objReader.ReadLine()) != null )
                    {
                        // Reading stops at the first empty or whitespace line, so anything after a
                        // blank line is ignored.
                        if (string.IsNullOrWhiteSpace(line)) break;
                        // Keywords are matched on an upper-case copy, so case does not matter,
                        // while values are split from the original line and keep their case; each
                        // value is the second space-separated word, e.g. FILE 3 gives 3 and
                        // selects combo index 2.
                        string strLine = line.ToUpper();
                        int iFindResult = strLine.IndexOf("FILE");                        
                        if (iFindResult > -1)
                        {
                            string[] arrData = line.Split(' ');
                            globalVar.sSeqNum = arrData[1];
                            comboSeqNumber.SelectedIndex = Int32.Parse(globalVar.sSeqNum ) - 1;
                        }
                       
                        iFindResult = strLine.IndexOf("TOTSTEP");
                        if (iFindResult > -1)
                        {
                            string[] arrData = line.Split(' ');
                            // TOTSTEP is stored but does not limit the loop; the grid gets one row
                            // per step block found.
                            globalVar.sSeqTotalStep = arrData[1];
                        }

                        iFindResult = strLine.IndexOf("REPEAT");
                        if (iFindResult > -1)
                        {
                            string[] arrData = line.Split(' ');
                            globalVar.sSeqRepeat = arrData[1];
                            // A repeat count of 0 unchecks the box; any other text checks it and
                            // is shown as is.
                            if (globalVar.sSeqRepeat == "0")
                            {
                                chkRepeat.IsChecked = false;
                                txtRepeat.Text = "0";
                            }
                            else
                            {
                                chkRepeat.IsChecked = true;
                                txtRepeat.Text = globalVar.sSeqRepeat;
                            }
                        }
                        // A line matching none of the header or trailer keywords starts a step
                        // block; matching is by substring, so this test also keeps TOTSTEP lines
                        // away from the STEP check below.
                        if (strLine.IndexOf("FILE") == -1 && strLine.IndexOf("TOTSTEP") == -1 &&
                            strLine.IndexOf("REPEAT") == -1 && strLine.IndexOf("SAVE") == -1 &&
                            strLine.IndexOf("RUN") == -1)
                        {
                            iFindResult = strLine.IndexOf("STEP");
                            if (iFindResult > -1)
                            {
                                string[] arrData = line.Split(' ');
                                globalVar.sSeqStep[iStepGrid] = arrData[1];
                            }

                            // The next three lines are read without checking for end of file; if
                            // the file ends early, ReadLine returns null, ToUpper throws and the
                            // catch reports a format error.
                            line = objReader.ReadLine();
                            strLine = line.ToUpper();
                            iFindResult = strLine.IndexOf("SB");
                            if (iFindResult > -1)
                            {
                                string[] arrData = line.Split(' ');
                                // The SB value is state first, then bank, e.g. SB 1,3 gives state
                                // 1 and bank 3, the order saveSeqToFile writes.
                                string[] arrData2 = arrData[1].Split(',');
                                globalVar.sBankGrid[iStepGrid] = arrData2[1];
                                globalVar.sStateGrid[iStepGrid] = arrData2[0];
                            }

                            line = objReader.ReadLine();
                            strLine = line.ToUpper();
                            iFindResult = strLine.IndexOf("T1");
                            if (iFindResult > -1)
                            {
                                string[] arrData = line.Split(' ');
                                globalVar.sT1Grid[iStepGrid] = arrData[1];
                            }

                            line = objReader.ReadLine();
                            strLine = line.ToUpper();
                            iFindResult = strLine.IndexOf("T2");
                            if (iFindResult > -1)
                            {
                                string[] arrData = line.Split(' ');
                                globalVar.sT2Grid[iStepGrid] = arrData[1];
                            }

                            // A block line without its keyword leaves that array slot as it was,
                            // so the row takes whatever value was stored there before.
                            DataItems.Add(new Params()
                                 {
                                     Step = globalVar.sSeqStep[iStepGrid].ToString(),
                                     Bank = globalVar.sBankGrid[iStepGrid].ToString(),
                                     State = globalVar.sStateGrid[iStepGrid].ToString(),
                                     T1 = globalVar.sT1Grid[iStepGrid],
                                     T2 = globalVar.sT2Grid[iStepGrid],
                                 });
                            iStepGrid += 1;
                        }                        
                    }
                    // Reached only when the whole file parsed; after any exception the grid keeps
                    // its old rows, though the combo, repeat controls and globalVar may already be
                    // changed.
                    dataGridAutoSeq.ItemsSource = DataItems;
                }
                catch (Exception)
                {
                    // Any exception lands here, whether from a missing value after a keyword, an
                    // unparsable FILE number or a short step block.
                    System.Windows.MessageBox.Show("Incorrect File Format", "Reading File Error", MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                }
                finally
                {
                    // Both are closed whether parsing succeeded or not, and each is null-checked
                    // because opening can fail before it is assigned.
                    if (objReader != null) objReader.Close();
                    if (fileopenObj != null) fileopenObj.Close();
                }
            }
        }

        private void RunAutoSequence_Click(object sender, RoutedEventArgs e)
        {
            wrCommand = new procCommands();

            // The progress window opens only when every command was written without an exception;
            // its constructor shows it modally, so this handler returns once it is closed, and it
            // reads the dAutoSeqExeTime set by RunAutoSequence.
            int iSeqResult = RunAutoSequence();
            if (iSeqResult == 0)
            {
                AutoSeqProgressBar autoSeqProBar = new AutoSeqProgressBar();
            }
        }
        //Auto-Sequence Function
        int RunAutoSequence()
        {
            string seqIndex, bank, state, t1, t2;

            // Returns 0 after writing the whole sequence to the device, or -1 after showing the
            // error; actStep ends as the row count used by the step loop below.
            int actStep = 0;
            globalVar.dAutoSeqExeTime = 0.00;
            //1st get the last row to determine the # of items
            try
            {
                for (actStep = 0; actStep < 16; actStep++)
                {
                    globalVar.sSeqTotalStep = ((Params)dataGridAutoSeq.Items[actStep]).Step;
                }
                globalVar.sSeqTotalStep = actStep.ToString();
            }
            catch (Exception )
            {
                globalVar.sSeqTotalStep = actStep.ToString();
            }

            //command indicating steps 
            try
            {
                //write file
                string SeqFile = "FILE ";
                SeqFile += comboSeqNumber.Text;
                // Each command is one line ending in a newline, sent in this order: FILE, TOTSTEP,
                // one STEP/SB/T1/T2 group per row, REPEAT, SAVE, then RUN F followed by the combo
                // text.
                wrCommand.WriteData(globalVar.iDeviceComm, SeqFile + "\n");

                //write totstep
                string totStep = "TOTSTEP ";
                totStep += globalVar.sSeqTotalStep;
                wrCommand.WriteData(globalVar.iDeviceComm, totStep + "\n");

                for (int i = 0; i < actStep; i++)
                {
                    bank = ((Params)dataGridAutoSeq.Items[i]).Bank;
                    state = ((Params)dataGridAutoSeq.Items[i]).State;
                    t1 = ((Params)dataGridAutoSeq.Items[i]).T1;
                    t2 = ((Params)dataGridAutoSeq.Items[i]).T2;

                    seqIndex = "STEP ";
                    seqIndex += ((Params)dataGridAutoSeq.Items[i]).Step;
                    wrCommand.WriteData(globalVar.iDeviceComm, seqIndex + "\n");
                    // Sent as bank, comma, space, state, e.g. bank 3 and state 1 give SB 3, 1.
                    string strSB = bank + ", " + state;
                    string strSeqSB = "SB ";
                    strSeqSB += strSB;
                    wrCommand.WriteData(globalVar.iDeviceComm, strSeqSB + "\n");
                    
                    string strT1 = "T1 ";
                    strT1 += t1;
                    wrCommand.WriteData(globalVar.iDeviceComm, strT1 + "\n");
                    // Run time is the sum of T1 and T2 over all rows; Double.Parse throws on
                    // non-numeric text, which ends the run with -1.
                    globalVar.dAutoSeqExeTime = globalVar.dAutoSeqExeTime + Double.Parse(t1);
                    
                    string strT2 = "T2 ";
                    strT2 += t2;
                    wrCommand.WriteData(globalVar.iDeviceComm, strT2 + "\n");
                    globalVar.dAutoSeqExeTime = globalVar.dAutoSeqExeTime + Double.Parse(t2);
                }

                if (chkRepeat.IsChecked == true)
                {
                    string strRepeat = "REPEAT ";
                    strRepeat += txtRepeat.Text;
                    wrCommand.WriteData(globalVar.iDeviceComm, strRepeat + "\n");
                }
                else wrCommand.WriteData(globalVar.iDeviceComm, "REPEAT 0\n");

                // Time scales by repeat count plus one, e.g. two rows of 0.1 and 0.2 give 0.6 s,
                // and REPEAT 1 makes it 1.2 s. The text is parsed even when the box is unchecked,
                // where chkRepeat_Click and the file loader leave it as 0, giving a factor of 1.
                globalVar.dAutoSeqExeTime *= (Double.Parse(txtRepeat.Text) + 1);

                wrCommand.WriteData(globalVar.iDeviceComm, "SAVE\n");

                //Run Sequence
                string strRun = "RUN F";
                strRun += comboSeqNumber.Text;
                wrCommand.WriteData(globalVar.iDeviceComm, strRun + "\n");
            }
            catch (Exception exc)
            {
                // Commands written before the exception are not taken back; returning -1 keeps the
                // progress window from opening.
                System.Windows.MessageBox.Show(exc.Message , "Reading File Error", MessageBoxButton.OK,
                                            MessageBoxImage.Warning); return -1;
            }
            return 0;
        }
                
        private void chkRepeat_Click(object sender, RoutedEventArgs e)
        {
            // Checking starts the count at 1 and unchecking forces 0, so the text RunAutoSequence
            // parses follows the box state.
            if (chkRepeat.IsChecked == true)
            {
                txtRepeat.IsEnabled = true;
                txtRepeat.Text = "1";
            }
            else 
            { 
                txtRepeat.IsEnabled = false;
                txtRepeat.Text = "0";
            }
        }

        private void launchNotepad_Click(object sender, RoutedEventArgs e)
        {
            globalVar.sSeqFilePath = txtAutoSeqFilePath.Text;
            // Notepad is started only when a path is set, and the path is also kept in
            // globalVar.sSeqFilePath.
            if (globalVar.sSeqFilePath != "")
            {
                System.Diagnostics.Process.Start("notepad.exe", globalVar.sSeqFilePath);
            }                        
        }

        private void saveSeqToFile_Click(object sender, RoutedEventArgs e)
        {
            int limit = 0;
            // The row count is found the same way as on close; limit is used below as the number
            // of step blocks written.
            try
            {
                //Get the number of total steps
                for (limit = 0; limit < 16; limit++)
                {
                    globalVar.sSeqTotalStep = ((Params)dataGridAutoSeq.Items[limit]).Step;
                }
                globalVar.sSeqTotalStep = limit.ToString();
            }
            catch (Exception )
            {
                globalVar.sSeqTotalStep = limit.ToString();
            }
            
            try
            {
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

                dlg.DefaultExt = ".seq";
                dlg.Filter = "Text Files (*.seq)|*.seq|All Files (*.*)|*.*";
                dlg.Title = "Save As";

                // Process save file dialog box results 
                bool? result = dlg.ShowDialog();
                if (result == true)
                {
                    globalVar.sSeqFilePath = dlg.FileName ;
                    txtAutoSeqFilePath.Text = globalVar.sSeqFilePath;
                    txtAutoSeqFilePath.CaretIndex = txtAutoSeqFilePath.Text.Length;
                    System.Windows.Rect rect = txtAutoSeqFilePath.GetRectFromCharacterIndex(txtAutoSeqFilePath.CaretIndex);
                    txtAutoSeqFilePath.ScrollToHorizontalOffset(rect.Right);

                    // FileMode.Create truncates an existing file, so the Seek to the end leaves
                    // the writer at position 0 and the file holds only what is written here.
                    FileStream filewriteObj = new FileStream(globalVar.sSeqFilePath, FileMode.Create,
                                                        FileAccess.Write);
                    seqFileWriteObj = new StreamWriter(filewriteObj);
                    // Set only once the writer exists, so the finally block closes it only when a
                    // file was opened, then clears the flag for the next save.
                    globalVar.bSeqFileCreated = true;
                    seqFileWriteObj.BaseStream.Seek(0, SeekOrigin.End);

                    string FileData = "FILE ";
                    FileData += comboSeqNumber.Text;
                    // Lines end with CR LF and follow the order and format
                    // OpenAutoSeqTestFile_Click reads, e.g. a block of STEP 1, SB 1,3, T1 0.1, T2
                    // 0.2.
                    seqFileWriteObj.Write(FileData + "\r\n");

                    string TotalStepData = "TOTSTEP ";
                    TotalStepData += globalVar.sSeqTotalStep;
                    seqFileWriteObj.Write(TotalStepData + "\r\n");

                    for (int i = 0; i < limit; i++)
                    {
                        //Write STEP               
                        string seqData = ((Params)dataGridAutoSeq.Items[i]).Step;
                        string strSeqData = "STEP ";
                        strSeqData += seqData;
                        seqFileWriteObj.Write(strSeqData + "\r\n");

                        //Write State-Bank
                        string bankData = ((Params)dataGridAutoSeq.Items[i]).Bank;
                        string stateData = ((Params)dataGridAutoSeq.Items[i]).State;
                        // Written state first with no space, so the loader's split at the comma
                        // gives state then bank.
                        string strSB = stateData + "," + bankData;
                        string strSB_Complete = "SB ";
                        strSB_Complete += strSB;
                        seqFileWriteObj.Write(strSB_Complete + "\r\n");

                        string strT1 = ((Params)dataGridAutoSeq.Items[i]).T1;
                        string strT2 = ((Params)dataGridAutoSeq.Items[i]).T2;

                        string strT1_Complete = "T1 ";
                        strT1_Complete += strT1;
                        seqFileWriteObj.Write(strT1_Complete + "\r\n");

                        string strT2_Complete = "T2 ";
                        strT2_Complete += strT2;
                        seqFileWriteObj.Write(strT2_Complete + "\r\n");
                    }

                        string strRepeat;
                        // When unchecked, REPEAT 0 is written whatever the text box holds.
                        if (chkRepeat.IsChecked == true)
                        {
                            strRepeat  = "REPEAT ";
                            strRepeat += txtRepeat.Text ;
                            seqFileWriteObj.Write(strRepeat + "\r\n");
                        }
                        else
                        {
                            seqFileWriteObj.Write("REPEAT 0\r\n");
                        }
                        
                        seqFileWriteObj.Write("SAVE\r\n");
                        string strRun = "RUN F";
                        strRun += comboSeqNumber.Text;
                        seqFileWriteObj.Write(strRun + "\r\n");
                        seqFileWriteObj.Flush();
                }
            }
            catch (Exception excep)
            {
                System.Windows.MessageBox.Show(excep.Message, "Writing to File Error",  MessageBoxButton.OK,
                                            MessageBoxImage.Warning);
            }
            finally
            {
                if (globalVar.bSeqFileCreated) seqFileWriteObj.Close();
                globalVar.bSeqFileCreated = false;
            }
        }
        /// <summary>
        /// Launch the Auto_Sequence_Step_Table file
        /// </summary>        
        private void AutoSeqHelp_Click(object sender, RoutedEventArgs e)
        {
            string helpFileDir = "HelpFiles\\GARMENIX ACDC Load Gui Help.chm";
            // Opens the compiled help file at its auto-sequence step table topic.
            System.Windows.Forms.Help.ShowHelp(null, helpFileDir, "Auto_Sequence_Step_Table.htm");
        }

        private void dataGridAutoSeq_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
    }
    //Class to access the AutoSequencer Data for display and Read/save to file
    public class Params
    {
        /// <summary>
        /// All five values are kept as text for the grid; T1 and T2 are parsed as numbers only when
        /// RunAutoSequence adds up the run time.
        /// </summary>
        public string Step { get; set; }
        public string Bank { get; set; }
        public string State { get; set; }
        public string T1 { get; set; }
        public string T2 { get; set; }
    }
}
