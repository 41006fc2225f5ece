/*
 * Runs a dialog that sets the frequency, the bank (0 to 10) and the waveform (0 to 4) for one
 * load-setting window. Set then either writes these values to a connected instrument or, when
 * globalVar.iInterfaceBus is 0, saves them to the registry. Group radio clicks and thumbnail
 * clicks change the combo indices, and the combos' SelectionChanged handlers call
 * DisplayBanWaveImg. DisplayBanWaveImg keeps the group radios, the thumbnail panel, the large
 * preview and globalVar.dPowerFactor matched to the chosen pair. The window being edited is
 * globalVar.iLoadSettingWinNum, which is shared with the rest of the program, and Set may rewrite
 * it while it loops over channels 1 to 3. Sync is sent to the instrument as soon as its radio is
 * clicked, while frequency, bank and waveform wait for Set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SelneTra
{
    /// <summary>
    /// Interaction logic for LoadSettingsWin.xaml
    /// </summary>
    public partial class LoadSettingsWin : Window
    {
        /// <summary>
        /// Display helper, replaced by a new instance in each handler that uses it: the frequency
        /// box and the group radios. Only QueryNumberFormat and QueryChannel are called on it here,
        /// so this class carries no state in it between uses.
        /// </summary>
        private DisplayClass.displayMethods dmCmd {get; set;}
        /// <summary>
        /// Command writer for instrument output. UpdateLoadSettings and rbtnSync_Click each replace
        /// it with a new instance before writing. Every write goes to globalVar.iDeviceComm as a
        /// newline-terminated text command.
        /// </summary>
        private CommClass.procCommands wrCommand { get; set; }

        /// <summary>
        /// Only builds the controls declared in the XAML. No selection, frequency, preview or power
        /// factor is set here, so the combos, the frequency box and the radios start with whatever
        /// the markup gives them.
        /// </summary>
        public LoadSettingsWin()
        {
            // InitializeComponent fills in the named control fields such as txtLdSettingsFreq, the
            // combos and the images. Every handler below reads those fields, so this call has to
            // run before any of them.
            InitializeComponent();
        }

        /// <summary>
        /// Closes without sending frequency, bank or waveform and without touching the registry.
        /// Anything done while the dialog was open stays done. A sync click has already been
        /// written to the instrument, and each redraw through DisplayBanWaveImg has already written
        /// globalVar.dPowerFactor for the current window.
        /// </summary>
        private void CancelLdSettingWin_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Applies the dialog's current values to one channel. The num argument is only the text
        /// for the CHAN command, while the registry keys and the power-factor slot use
        /// globalVar.iLoadSettingWinNum, so callers keep the two equal. The controls are read on
        /// every call, so the coupled loop in SetLdSettingWin_Click gives channels 1, 2 and 3
        /// identical settings.
        /// </summary>
        private void UpdateLoadSettings(string num)
        {
            // A new writer is made on every call, before the frequency is parsed. It therefore
            // exists even on the simulation path, which writes nothing through it.
            wrCommand = new CommClass.procCommands();
            
            int iBank, iWave;
            double dFreq;
            string strData, strSync;
            string SetSettingsApp, keyBank, keyFreq, keyWave, keySync;                       
            
            /* Get the load setting */
            iBank = txtLdSettingComboBan.SelectedIndex;
            // Both indices come straight from the combos and are used unchanged. On the instrument
            // they become the BANK and WAVE arguments; in simulation they become the registry
            // values. Elsewhere in this window banks run 0 to 10 and waveforms 0 to 4. A combo
            // with no selection gives -1, which is passed along as is.
            iWave = txtLdSettingComboWave.SelectedIndex;
            // This parse runs before any command or registry write and acts as the check on the
            // box. Empty or non-numeric text throws FormatException, which SetLdSettingWin_Click
            // catches. It uses the current culture, so the decimal separator the user must type
            // follows system settings. The parsed value is stored only in simulation; the
            // instrument gets the box text itself.
            dFreq = Double.Parse(txtLdSettingsFreq.Text);
            // IsChecked is a nullable bool, so the == true test treats false and null alike.
            // strSync is "0" only when the Off button is checked, and "1" in every other case,
            // including when neither button is checked. The value is used only on the simulation
            // path.
            if(rbtnSyncOff.IsChecked == true)
                strSync = "0";
            else
                strSync = "1";   

            /* We are connected to an actual instrument. Write the settings to the instrument */
            if (globalVar.iInterfaceBus > 0)
            {
                // Only the 3A series gets a CHAN command, and it is written first, so FREQ, BANK
                // and WAVE follow the channel selection. For channel 2 the line sent is "CHAN
                // 2\n". Other series receive just the three settings commands.
                if(globalVar.sModelSeries == "3A")
                    wrCommand.WriteData(globalVar.iDeviceComm, "CHAN " + num + "\n");

                // The frequency is sent as the text in the box, not as dFreq, so any formatting
                // the Return handler applied reaches the instrument as displayed. A box reading 60
                // produces "FREQ 60\n". Sync is not sent here; on an instrument it goes out from
                // rbtnSync_Click.
                strData = "FREQ " + txtLdSettingsFreq.Text + "\n";
                wrCommand.WriteData(globalVar.iDeviceComm, strData);

                // Bank and waveform go out as their combo indices in decimal, in the order FREQ,
                // BANK, WAVE. Bank index 4 with waveform index 2 sends "BANK 4\n" and then "WAVE
                // 2\n".
                strData = "BANK " + iBank.ToString() + "\n";
                wrCommand.WriteData(globalVar.iDeviceComm, strData);

                strData = "WAVE " + iWave.ToString() + "\n";
                wrCommand.WriteData(globalVar.iDeviceComm, strData);
            }

            /* We are in simulation mode, so save the load settings to the registry. */
            else
            {
                // In simulation the four values are stored as strings under SimLoadSettings, one
                // key per value with the window number appended. For window 2 with bank 4, this
                // writes iLoadSettingBank2 = "4". The frequency is written from dFreq.ToString(),
                // so it follows the current culture rather than copying the box text.
                SetSettingsApp   = "SimLoadSettings";
                keyFreq  = "dLoadSettingFreq" + globalVar.iLoadSettingWinNum.ToString();
                RegClass.registryCall.SaveSetting(SetSettingsApp, keyFreq, dFreq.ToString());
                keyBank  = "iLoadSettingBank" + globalVar.iLoadSettingWinNum.ToString();
                RegClass.registryCall.SaveSetting(SetSettingsApp, keyBank, iBank.ToString());
                keyWave  = "iLoadSettingWave" + globalVar.iLoadSettingWinNum.ToString();
                RegClass.registryCall.SaveSetting(SetSettingsApp, keyWave, iWave.ToString());
                keySync  = "iLoadSettingSync" + globalVar.iLoadSettingWinNum.ToString();
                // Sync is stored only here. On the instrument path Set neither saves nor sends it.
                RegClass.registryCall.SaveSetting(SetSettingsApp, keySync, strSync);

                /* Update the image for the specific bank and waveform */
                DisplayBanWaveImg(iBank, iWave);
            }
        }

        /// <summary>
        /// Set handler. When the model's coupled-all flag applies, the same settings go to channels
        /// 1, 2 and 3 in turn. Otherwise only the channel in globalVar.iLoadSettingWinNum is
        /// updated. A FormatException from any pass shows its message and skips the Close call.
        /// </summary>
        private void SetLdSettingWin_Click(object sender, RoutedEventArgs e)
        {            
            // Only FormatException is caught here. An exception from the command writer or the
            // registry call propagates out of this handler, and the dialog is not closed.
            try
            {
                // Coupling covers channels 1 to 3. A 3A model with iAseriesCoupledAll equal to 1
                // is coupled unless window 4 is open; window 4 is then updated alone. A 3B model
                // with iBseriesCoupledAll equal to 1 is coupled for any window. Any other series,
                // or a flag other than 1, takes the single-channel branch.
                if ((globalVar.sModelSeries == "3A" && globalVar.iAseriesCoupledAll == 1 && globalVar.iLoadSettingWinNum != 4) ||
                    (globalVar.sModelSeries == "3B" && globalVar.iBseriesCoupledAll == 1))
                {
                    // Each pass first sets the shared window number, so that the registry keys and
                    // the power-factor slot written by DisplayBanWaveImg match the channel text
                    // passed in. After the third pass globalVar.iLoadSettingWinNum is left at 3,
                    // whichever window opened the dialog. If the first parse fails, the number has
                    // already been set to 1.
                    globalVar.iLoadSettingWinNum = 1;
                    UpdateLoadSettings("1");
                    globalVar.iLoadSettingWinNum = 2;
                    UpdateLoadSettings("2");
                    globalVar.iLoadSettingWinNum = 3;
                    UpdateLoadSettings("3");
                }
                else
                    UpdateLoadSettings(globalVar.iLoadSettingWinNum.ToString());
            }
            catch (FormatException ex)
            {
                // The frequency is parsed before anything is sent or saved, so the first pass stops
                // with nothing applied and the dialog stays open.
                MessageBox.Show(ex.Message, "Format Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // The dialog closes only after every pass returns.
            this.Close();
        }

        /// <summary>
        /// Lets the user move the window by pressing the left button on any part of it that does
        /// not handle the press itself. DragMove needs the left button to be down, which holds
        /// because it runs from the left-button-down event.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Formats the frequency and enables or disables the bank and waveform controls when Return
        /// is pressed in the frequency box. Any other key passes through untouched. Because this is
        /// the tunnelling Preview event, it runs before the text box sees the key.
        /// </summary>
        private void txtLdSettingsFreq_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // A new display helper is created on every key press, before the Return check, because
            // the format query below needs one.
            dmCmd = new DisplayClass.displayMethods();

            /* The user presses ENTER, put the value in the proper format. */
            if (e.Key == Key.Return)
            {
                // Marking the event handled stops the Return key from routing any further, so the
                // text box and its ancestors do not treat it as ordinary input.
                e.Handled = true;
                String format;
                Double double_value;
                try
                {
                    // Parsed with the current culture. An empty box, or text such as "abc", throws
                    // FormatException, and the handler stops after the message.
                    double_value = Double.Parse(txtLdSettingsFreq.Text);
                }
                catch (FormatException ex)
                {
                    // An empty or non-numeric box keeps its text and the enabled state as it was.
                    MessageBox.Show(ex.Message, "Format Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    // e.Handled was already set to true, so returning here still consumes the
                    // Return key even though the text is rejected.
                    return;
                }
                // QueryNumberFormat picks a format string from the value's text, and the box is
                // rewritten with the value in that format. The user's typed text is therefore
                // replaced by its formatted form before the check below reads it.
                dmCmd.QueryNumberFormat(double_value.ToString(), out format);
                txtLdSettingsFreq.Text = double_value.ToString(format);

                /* Don't allow user to select a waveform bank or waveform when freq < 0.1 */
                if (txtLdSettingsFreq.Text != "")
                {
                    // The check reads the reformatted text, not double_value, so any rounding by
                    // the format decides the outcome. A custom format can render a value as an
                    // empty string, such as "#" applied to 0. The empty-text test above skips that
                    // case and leaves the controls as they were. The bound is inclusive: 0.1
                    // enables the bank combo, the waveform combo and grpCurrWave, while 0.05
                    // disables all three.
                    if (Double.Parse(txtLdSettingsFreq.Text) >= 0.1)
                    {
                        txtLdSettingComboBan.IsEnabled = true;
                        txtLdSettingComboWave.IsEnabled = true;
                        grpCurrWave.IsEnabled = true;
                    }
                    else
                    {
                        // Disabling keeps the existing selections, and UpdateLoadSettings reads
                        // SelectedIndex whatever IsEnabled is. Set therefore still sends or saves
                        // the bank and waveform chosen earlier.
                        txtLdSettingComboBan.IsEnabled = false;
                        txtLdSettingComboWave.IsEnabled = false;
                        grpCurrWave.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// On an instrument, sends SYNC ON or SYNC OFF immediately on each click, separately from
        /// Set. Cancel does not undo it.
        /// </summary>
        private void rbtnSync_Click(object sender, RoutedEventArgs e)
        {
            // The writer is created before the simulation check, so in simulation a click only
            // replaces it and returns. The CHAN command below uses globalVar.iLoadSettingWinNum,
            // so a sync click addresses only the open window's channel. The coupled loop in
            // SetLdSettingWin_Click covers FREQ, BANK and WAVE but does not send SYNC.
            wrCommand = new CommClass.procCommands();

            /* Simulation has no instrument to write to, as in UpdateLoadSettings */
            if (globalVar.iInterfaceBus == 0)
                return;

            /* Prepare for channel number for A models */
            if (globalVar.sModelSeries == "3A")
                wrCommand.WriteData(globalVar.iDeviceComm, "CHAN " + globalVar.iLoadSettingWinNum.ToString() + "\n");

            /* Sync the bank together */
            if(rbtnSyncOn.IsChecked == true)
                wrCommand.WriteData(globalVar.iDeviceComm, "SYNC ON\n");
            else
                wrCommand.WriteData(globalVar.iDeviceComm, "SYNC OFF\n");
                    
        }

        /// <summary>
        /// Either combo change redraws from the pair now selected in both combos. Changing the bank
        /// alone can move the group. For example, picking index 7 while group 1 is shown checks
        /// rbtnWaveform3, loads the thumbnails for banks 6 to 8, and previews B7 with the current
        /// waveform.
        /// </summary>
        private void txtLdSettingComboBan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int bank, waveform;

            // SelectedIndex is -1 when a combo has no selection. DisplayBanWaveImg then matches no
            // group block and no preview case, and changes nothing.
            bank = txtLdSettingComboBan.SelectedIndex;
            waveform = txtLdSettingComboWave.SelectedIndex;

            DisplayBanWaveImg(bank, waveform);
        }

        /// <summary>
        /// Same redraw as the bank handler. Both handlers fire on any real SelectedIndex change, so
        /// code that sets the bank and then the waveform, as imgLoadSetting_Click does, draws
        /// twice. The first draw uses the new bank with the old waveform; the second uses the final
        /// pair and sets the power factor that remains.
        /// </summary>
        private void txtLdSettingComboWave_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int bank, waveform;

            bank = txtLdSettingComboBan.SelectedIndex;
            waveform = txtLdSettingComboWave.SelectedIndex;

            DisplayBanWaveImg(bank, waveform);
        }

        /* Update the waveform selection radio button label and the comboBox previews. */
        private void DisplayBanWaveImg(int bank, int wave)
        {
            // Banks map to groups in blocks: 0 to 2 is group 1, 3 to 5 is group 2, 6 to 8 is group
            // 3, 9 is group 4 and 10 is group 5. A bank outside 0 to 10 matches no block here and
            // no case below, so the method then leaves the radios, label, thumbnails, preview and
            // power factor as they were.
            if (bank >= 0 && bank <= 2)
            {
                // Setting IsChecked from code raises Checked but not Click, so rbtnWaveform_Click
                // does not run again. The thumbnail panel is refreshed by the direct
                // UpdateWaveforms call instead.
                rbtnWaveform1.IsChecked = true;
                UpdateWaveforms(1);
                lblWaveform.Content = "No Phase Shift Current Waveforms";
            }
            else if (bank >= 3 && bank <= 5)
            {
                rbtnWaveform2.IsChecked = true;
                UpdateWaveforms(2);
                lblWaveform.Content = "Lagging PF Current Waveforms";
            }
            else if (bank >= 6 && bank <= 8)
            {
                rbtnWaveform3.IsChecked = true;
                UpdateWaveforms(3);
                lblWaveform.Content = "Leading PF Current Waveforms";
            }
            else if (bank == 9)
            {
                // For the square and DC groups, UpdateWaveforms also sets the bank combo to 9 or
                // 10. Every caller of this method passes the combo's own SelectedIndex, so the
                // combo already holds that bank, and no second SelectionChanged fires.
                rbtnWaveform4.IsChecked = true;
                UpdateWaveforms(4);
                lblWaveform.Content = "Square Current Waveforms";
            }
            else if (bank == 10)
            {
                rbtnWaveform5.IsChecked = true;
                UpdateWaveforms(5);
                lblWaveform.Content = "DC Current Waveforms";
            }
                            
            /* Display the preview of the current load setting */
            if (wave == 0)
            {
                // The preview follows the file layout /waveforms/B<bank>/B<bank>W<wave>.png, with
                // one branch per waveform and one case per bank inside it. Bank 4 with waveform 2
                // loads B4/B4W2.png. Each case also sets the preview tooltip and, for most pairs,
                // the current window's entry in globalVar.dPowerFactor.
                switch (bank)
                {
                    case 0: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B0/B0W0.png", UriKind.Relative));
                        // Only the waveform 0 cases set the label again, with the same text the
                        // group block above has just set.
                        lblWaveform.Content = "No Phase Shift Current Waveforms";
                        imgLoadSetting16.ToolTip = "No Phase Shift, CF = 1.414";
                        // Power factors are stored at the index globalVar.iLoadSettingWinNum, so
                        // they follow the shared window number; in the coupled Set loop, windows
                        // 1, 2 and 3 each get their own write. The no-phase-shift banks 0 to 2
                        // store 0.9999 rather than 1.
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    case 1: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B1/B1W0.png", UriKind.Relative));
                        lblWaveform.Content = "No Phase Shift Current Waveforms";
                        imgLoadSetting16.ToolTip = "No Phase Shift, CF = 1.5"; 
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    case 2: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B2/B2W0.png", UriKind.Relative));
                        lblWaveform.Content = "No Phase Shift Current Waveforms";
                        imgLoadSetting16.ToolTip = "No Phase Shift, CF = 3.0";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    case 3: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B3/B3W0.png", UriKind.Relative));
                        lblWaveform.Content = "Lagging PF Current Waveforms";
                        imgLoadSetting16.ToolTip = "Lagging PF = -0.85, CF = 2.0";
                        // Lagging and leading pairs store the magnitude only. The tooltip shows
                        // -0.85 for bank 3 and +0.85 for bank 6, and both store 0.85, so the
                        // stored value alone does not tell lagging from leading.
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.85;
                        break;
                    case 4: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B4/B4W0.png", UriKind.Relative));
                        lblWaveform.Content = "Lagging PF Current Waveforms";
                        imgLoadSetting16.ToolTip = "Lagging PF = -0.75, CF = 2.0";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.75;
                        break;
                    case 5: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B5/B5W0.png", UriKind.Relative));
                        lblWaveform.Content = "Lagging PF Current Waveforms";
                        imgLoadSetting16.ToolTip = "Lagging PF = -0.50, CF = 3.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.50;
                        break;
                    case 6: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B6/B6W0.png", UriKind.Relative));
                        lblWaveform.Content = "Leading PF Current Waveforms";
                        imgLoadSetting16.ToolTip = "Leading PF = +0.85, CF = 2.0";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.85;
                        break;
                    case 7: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B7/B7W0.png", UriKind.Relative));
                        lblWaveform.Content = "Leading PF Current Waveforms";
                        imgLoadSetting16.ToolTip = "Leading PF = +0.75, CF = 2.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.75;
                        break;
                    case 8: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B8/B8W0.png", UriKind.Relative));
                        lblWaveform.Content = "Leading PF Current Waveforms";
                        imgLoadSetting16.ToolTip = "Leading PF = +0.50, CF = 3.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.50;
                        break;
                    case 9: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B9/B9W0.png", UriKind.Relative));
                        lblWaveform.Content = "Square Current Waveforms";
                        imgLoadSetting16.ToolTip = "SQUARE PF = 1.0, CF = 1.414";
                        // The square bank 9 stores 0.9999 for waveform 0, while waveforms 1 to 4
                        // store 1.1, 1.2, 1.3 and 1.4, the values shown in their tooltips.
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    // Bank 10 writes no power factor for waveforms 0 to 3, so the window keeps the
                    // value from its previous pair. Only waveform 4 stores 0.9999.
                    case 10: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B10/B10W0.png", UriKind.Relative));
                        lblWaveform.Content = "DC Current Waveforms";
                        imgLoadSetting16.ToolTip = "DC, 1.414";
                        break;
                }
            }
            else if (wave == 1)
            {
                // Waveforms 1 to 4 repeat the waveform 0 table with their own image, tooltip and
                // factor, and leave the label to the group block above.
                switch (bank)
                {
                    case 0: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B0/B0W1.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "No Phase Shift, cf = 2.0";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    case 1: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B1/B1W1.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "No Phase Shift, CF = 1.6";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    case 2: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B2/B2W1.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "No Phase Shift, CF = 3.1";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    case 3: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B3/B3W1.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Lagging PF = -0.80, CF = 2.0";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.80;
                        break;
                    case 4: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B4/B4W1.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Lagging PF = -0.70, CF = 2.0";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.70;
                        break;
                    case 5: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B5/B5W1.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Lagging PF = -0.45, CF = 2.0";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.45;
                        break;
                    case 6: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B6/B6W1.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Leading PF = +0.80, CF = 2.0";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.80;
                        break;
                    case 7: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B7/B7W1.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Leading PF = +0.70, CF = 2.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.70;
                        break;
                    case 8: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B8/B8W1.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Leading PF = +0.45, CF = 3.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.45;
                        break;
                    case 9: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B9/B9W1.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "SQUARE PF = 1.1, CF = 1.414";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 1.1;
                        break;
                    case 10: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B10/B10W1.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "DC, 2.000";
                        break;
                }
            }
            else if (wave == 2)
            {
                switch (bank)
                {
                    case 0: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B0/B0W2.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "No Phase Shift, cf = 2.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    case 1: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B1/B1W2.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "No Phase Shift, CF = 1.7";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    case 2:
                        imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B2/B2W2.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "No Phase Shift, CF = 3.2";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    case 3: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B3/B3W2.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Lagging PF = -0.75, CF = 2.0";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.75;
                        break;
                    case 4: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B4/B4W2.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Lagging PF = -0.65, CF = 2.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.65;
                        break;
                    case 5: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B5/B5W2.png", UriKind.Relative)); 
                        imgLoadSetting16.ToolTip = "Lagging PF = -0.40, CF = 3.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.40;
                        break;
                    case 6: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B6/B6W2.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Leading PF = +0.75, CF = 2.0";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.75;
                        break;
                    case 7: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B7/B7W2.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Leading PF = +0.65, CF = 2.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.65;
                        break;
                    case 8: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B8/B8W2.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Leading PF = +0.40, CF = 3.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.40;
                        break;
                    case 9: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B9/B9W2.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "SQUARE PF = 1.2, CF = 1.414";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 1.2;
                        break;
                    case 10: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B10/B10W2.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "DC, 2.500";
                        break;
                }
            }
            else if (wave == 3)
            {
                switch (bank)
                {
                    case 0: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B0/B0W3.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "No Phase Shift, CF = 3.0";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    case 1: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B1/B1W3.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "No Phase Shift, CF = 1.8";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    case 2: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B2/B2W3.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "No Phase Shift, CF = 3.3";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    case 3: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B3/B3W3.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Lagging PF = -0.70, CF = 2.0";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.70;
                        break;
                    case 4: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B4/B4W3.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Lagging PF = -0.50, CF = 2.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.50;
                        break;
                    case 5: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B5/B5W3.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Lagging PF = -0.35, CF = 3.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.35;
                        break;
                    case 6: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B6/B6W3.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Leading PF = +0.70, CF = 2.0";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.70;
                        break;
                    case 7: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B7/B7W3.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Leading PF = +0.50, CF = 2.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.50;
                        break;
                    case 8: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B8/B8W3.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Leading PF = +0.35, CF = 3.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.35;
                        break;
                    case 9: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B9/B9W3.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "SQUARE PF = 1.3, CF = 1.414";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 1.3;
                        break;
                    case 10: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B10/B10W3.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "DC, 3.000";
                        break;
                }
            }
            else if (wave == 4)
            {
                // Waveform 4 is the last column of each bank. A waveform index above 4, or -1 from
                // an empty combo, falls through every branch, so after the group block nothing
                // else changes.
                switch (bank)
                {
                    case 0: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B0/B0W4.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "No Phase Shift, CF = 3.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    case 1: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B1/B1W4.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "No Phase Shift, CF = 1.9";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    case 2: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B2/B2W4.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "No Phase Shift, CF = 3.4";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                    case 3: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B3/B3W4.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Lagging PF = -0.65, CF = 2.0";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.65;
                        break;
                    case 4: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B4/B4W4.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Lagging PF = -0.40, CF = 2.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.40;
                        break;
                    case 5: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B5/B5W4.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Lagging PF = -0.30, CF = 3.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.30;
                        break;
                    case 6: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B6/B6W4.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Leading PF = +0.65, CF = 2.0";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.65;
                        break;
                    case 7: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B7/B7W4.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Leading PF = +0.40, CF = 2.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.40;
                        break;
                    case 8: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B8/B8W4.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "Leading PF = +0.30, CF = 3.5";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.30; 
                        break;
                    case 9: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B9/B9W4.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "SQUARE PF = 1.4, CF = 1.414";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 1.4;
                        break;
                    case 10: imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B10/B10W4.png", UriKind.Relative));
                        imgLoadSetting16.ToolTip = "DC, 3.500";
                        globalVar.dPowerFactor[globalVar.iLoadSettingWinNum] = 0.9999;
                        break;
                }
            }
        }

        /// <summary>
        /// Loads the thumbnails A to O for a group of banks. For groups 1 to 3 the rows hold the
        /// group's three banks in order: A to E the first, F to J the second, K to O the third,
        /// with the columns as waveforms 0 to 4. Group 2 puts B3W0 in A and B5W4 in O. Groups 4 and
        /// 5 have one bank each, so only A to E are loaded and the ten borders brdImage6 to
        /// brdImage15 are collapsed. A group outside 1 to 5 changes nothing.
        /// </summary>
        private void UpdateWaveforms(int group)
        {
            switch (group)
            {
                // Groups 1 to 3 make the ten borders visible again, which undoes the collapse left
                // by a previous square or DC selection.
                case 1: brdImage6.Visibility = Visibility.Visible;
                    brdImage7.Visibility = Visibility.Visible;
                    brdImage8.Visibility = Visibility.Visible;
                    brdImage9.Visibility = Visibility.Visible;
                    brdImage10.Visibility = Visibility.Visible;
                    brdImage11.Visibility = Visibility.Visible;
                    brdImage12.Visibility = Visibility.Visible;
                    brdImage13.Visibility = Visibility.Visible;
                    brdImage14.Visibility = Visibility.Visible;
                    brdImage15.Visibility = Visibility.Visible;
                    imgLoadSettingA.Source = new BitmapImage(new Uri("/waveforms/B0/B0W0.png", UriKind.Relative));
                    imgLoadSettingB.Source = new BitmapImage(new Uri("/waveforms/B0/B0W1.png", UriKind.Relative));
                    imgLoadSettingC.Source = new BitmapImage(new Uri("/waveforms/B0/B0W2.png", UriKind.Relative));
                    imgLoadSettingD.Source = new BitmapImage(new Uri("/waveforms/B0/B0W3.png", UriKind.Relative));
                    imgLoadSettingE.Source = new BitmapImage(new Uri("/waveforms/B0/B0W4.png", UriKind.Relative));
                    imgLoadSettingF.Source = new BitmapImage(new Uri("/waveforms/B1/B1W0.png", UriKind.Relative));
                    imgLoadSettingG.Source = new BitmapImage(new Uri("/waveforms/B1/B1W1.png", UriKind.Relative));
                    imgLoadSettingH.Source = new BitmapImage(new Uri("/waveforms/B1/B1W2.png", UriKind.Relative));
                    imgLoadSettingI.Source = new BitmapImage(new Uri("/waveforms/B1/B1W3.png", UriKind.Relative));
                    imgLoadSettingJ.Source = new BitmapImage(new Uri("/waveforms/B1/B1W4.png", UriKind.Relative));
                    imgLoadSettingK.Source = new BitmapImage(new Uri("/waveforms/B2/B2W0.png", UriKind.Relative));
                    imgLoadSettingL.Source = new BitmapImage(new Uri("/waveforms/B2/B2W1.png", UriKind.Relative));
                    imgLoadSettingM.Source = new BitmapImage(new Uri("/waveforms/B2/B2W2.png", UriKind.Relative));
                    imgLoadSettingN.Source = new BitmapImage(new Uri("/waveforms/B2/B2W3.png", UriKind.Relative));
                    imgLoadSettingO.Source = new BitmapImage(new Uri("/waveforms/B2/B2W4.png", UriKind.Relative));
                    imgLoadSettingA.ToolTip = "No Phase Shift, CF = 1.414";
                    imgLoadSettingB.ToolTip = "No Phase Shift, cf = 2.0";
                    imgLoadSettingC.ToolTip = "No Phase Shift, cf = 2.5";
                    imgLoadSettingD.ToolTip = "No Phase Shift, CF = 3.0";
                    imgLoadSettingE.ToolTip = "No Phase Shift, CF = 3.5";
                    imgLoadSettingF.ToolTip = "No Phase Shift, CF = 1.5";
                    imgLoadSettingG.ToolTip = "No Phase Shift, CF = 1.6";
                    imgLoadSettingH.ToolTip = "No Phase Shift, CF = 1.7";
                    imgLoadSettingI.ToolTip = "No Phase Shift, CF = 1.8";
                    imgLoadSettingJ.ToolTip = "No Phase Shift, CF = 1.9";
                    imgLoadSettingK.ToolTip = "No Phase Shift, CF = 3.0";
                    imgLoadSettingL.ToolTip = "No Phase Shift, CF = 3.1";
                    imgLoadSettingM.ToolTip = "No Phase Shift, CF = 3.2";
                    imgLoadSettingN.ToolTip = "No Phase Shift, CF = 3.3";
                    imgLoadSettingO.ToolTip = "No Phase Shift, CF = 3.4";                            
                    break;
                case 2: brdImage6.Visibility = Visibility.Visible;
                    brdImage7.Visibility = Visibility.Visible;
                    brdImage8.Visibility = Visibility.Visible;
                    brdImage9.Visibility = Visibility.Visible;
                    brdImage10.Visibility = Visibility.Visible;
                    brdImage11.Visibility = Visibility.Visible;
                    brdImage12.Visibility = Visibility.Visible;
                    brdImage13.Visibility = Visibility.Visible;
                    brdImage14.Visibility = Visibility.Visible;
                    brdImage15.Visibility = Visibility.Visible;
                    imgLoadSettingA.Source = new BitmapImage(new Uri("/waveforms/B3/B3W0.png", UriKind.Relative));
                    imgLoadSettingB.Source = new BitmapImage(new Uri("/waveforms/B3/B3W1.png", UriKind.Relative));
                    imgLoadSettingC.Source = new BitmapImage(new Uri("/waveforms/B3/B3W2.png", UriKind.Relative));
                    imgLoadSettingD.Source = new BitmapImage(new Uri("/waveforms/B3/B3W3.png", UriKind.Relative));
                    imgLoadSettingE.Source = new BitmapImage(new Uri("/waveforms/B3/B3W4.png", UriKind.Relative));
                    imgLoadSettingF.Source = new BitmapImage(new Uri("/waveforms/B4/B4W0.png", UriKind.Relative));
                    imgLoadSettingG.Source = new BitmapImage(new Uri("/waveforms/B4/B4W1.png", UriKind.Relative));
                    imgLoadSettingH.Source = new BitmapImage(new Uri("/waveforms/B4/B4W2.png", UriKind.Relative));
                    imgLoadSettingI.Source = new BitmapImage(new Uri("/waveforms/B4/B4W3.png", UriKind.Relative));
                    imgLoadSettingJ.Source = new BitmapImage(new Uri("/waveforms/B4/B4W4.png", UriKind.Relative));
                    imgLoadSettingK.Source = new BitmapImage(new Uri("/waveforms/B5/B5W0.png", UriKind.Relative));
                    imgLoadSettingL.Source = new BitmapImage(new Uri("/waveforms/B5/B5W1.png", UriKind.Relative));
                    imgLoadSettingM.Source = new BitmapImage(new Uri("/waveforms/B5/B5W2.png", UriKind.Relative));
                    imgLoadSettingN.Source = new BitmapImage(new Uri("/waveforms/B5/B5W3.png", UriKind.Relative));
                    imgLoadSettingO.Source = new BitmapImage(new Uri("/waveforms/B5/B5W4.png", UriKind.Relative));
                    imgLoadSettingA.ToolTip = "Lagging PF = -0.85, CF = 2.0";
                    imgLoadSettingB.ToolTip = "Lagging PF = -0.80, CF = 2.0";
                    imgLoadSettingC.ToolTip = "Lagging PF = -0.75, CF = 2.0";
                    imgLoadSettingD.ToolTip = "Lagging PF = -0.70, CF = 2.0";
                    imgLoadSettingE.ToolTip = "Lagging PF = -0.65, CF = 2.0";
                    imgLoadSettingF.ToolTip = "Lagging PF = -0.75, CF = 2.5";
                    imgLoadSettingG.ToolTip = "Lagging PF = -0.70, CF = 2.5";
                    imgLoadSettingH.ToolTip = "Lagging PF = -0.65, CF = 2.5";
                    imgLoadSettingI.ToolTip = "Lagging PF = -0.50, CF = 2.5";
                    imgLoadSettingJ.ToolTip = "Lagging PF = -0.40, CF = 2.5";
                    imgLoadSettingK.ToolTip = "Lagging PF = -0.50, CF = 3.5";
                    imgLoadSettingL.ToolTip = "Lagging PF = -0.45, CF = 3.5";
                    imgLoadSettingM.ToolTip = "Lagging PF = -0.40, CF = 3.5";
                    imgLoadSettingN.ToolTip = "Lagging PF = -0.35, CF = 3.5";
                    imgLoadSettingO.ToolTip = "Lagging PF = -0.30, CF = 3.5";
                    break;
                case 3: brdImage6.Visibility = Visibility.Visible;
                    brdImage7.Visibility = Visibility.Visible;
                    brdImage8.Visibility = Visibility.Visible;
                    brdImage9.Visibility = Visibility.Visible;
                    brdImage10.Visibility = Visibility.Visible;
                    brdImage11.Visibility = Visibility.Visible;
                    brdImage12.Visibility = Visibility.Visible;
                    brdImage13.Visibility = Visibility.Visible;
                    brdImage14.Visibility = Visibility.Visible;
                    brdImage15.Visibility = Visibility.Visible;
                    imgLoadSettingA.Source = new BitmapImage(new Uri("/waveforms/B6/B6W0.png", UriKind.Relative));
                    imgLoadSettingB.Source = new BitmapImage(new Uri("/waveforms/B6/B6W1.png", UriKind.Relative));
                    imgLoadSettingC.Source = new BitmapImage(new Uri("/waveforms/B6/B6W2.png", UriKind.Relative));
                    imgLoadSettingD.Source = new BitmapImage(new Uri("/waveforms/B6/B6W3.png", UriKind.Relative));
                    imgLoadSettingE.Source = new BitmapImage(new Uri("/waveforms/B6/B6W4.png", UriKind.Relative));
                    imgLoadSettingF.Source = new BitmapImage(new Uri("/waveforms/B7/B7W0.png", UriKind.Relative));
                    imgLoadSettingG.Source = new BitmapImage(new Uri("/waveforms/B7/B7W1.png", UriKind.Relative));
                    imgLoadSettingH.Source = new BitmapImage(new Uri("/waveforms/B7/B7W2.png", UriKind.Relative));
                    imgLoadSettingI.Source = new BitmapImage(new Uri("/waveforms/B7/B7W3.png", UriKind.Relative));
                    imgLoadSettingJ.Source = new BitmapImage(new Uri("/waveforms/B7/B7W4.png", UriKind.Relative));
                    imgLoadSettingK.Source = new BitmapImage(new Uri("/waveforms/B8/B8W0.png", UriKind.Relative));
                    imgLoadSettingL.Source = new BitmapImage(new Uri("/waveforms/B8/B8W1.png", UriKind.Relative));
                    imgLoadSettingM.Source = new BitmapImage(new Uri("/waveforms/B8/B8W2.png", UriKind.Relative));
                    imgLoadSettingN.Source = new BitmapImage(new Uri("/waveforms/B8/B8W3.png", UriKind.Relative));
                    imgLoadSettingO.Source = new BitmapImage(new Uri("/waveforms/B8/B8W4.png", UriKind.Relative));
                    imgLoadSettingA.ToolTip = "Leading PF = +0.85, CF = 2.0";
                    imgLoadSettingB.ToolTip = "Leading PF = +0.80, CF = 2.0";
                    imgLoadSettingC.ToolTip = "Leading PF = +0.75, CF = 2.0";
                    imgLoadSettingD.ToolTip = "Leading PF = +0.70, CF = 2.0";
                    imgLoadSettingE.ToolTip = "Leading PF = +0.65, CF = 2.0";
                    imgLoadSettingF.ToolTip = "Leading PF = +0.75, CF = 2.5";
                    imgLoadSettingG.ToolTip = "Leading PF = +0.70, CF = 2.5";
                    imgLoadSettingH.ToolTip = "Leading PF = +0.65, CF = 2.5";
                    imgLoadSettingI.ToolTip = "Leading PF = +0.50, CF = 2.5";
                    imgLoadSettingJ.ToolTip = "Leading PF = +0.40, CF = 2.5";
                    imgLoadSettingK.ToolTip = "Leading PF = +0.50, CF = 3.5";
                    imgLoadSettingL.ToolTip = "Leading PF = +0.45, CF = 3.5";
                    imgLoadSettingM.ToolTip = "Leading PF = +0.40, CF = 3.5";
                    imgLoadSettingN.ToolTip = "Leading PF = +0.35, CF = 3.5";
                    imgLoadSettingO.ToolTip = "Leading PF = +0.30, CF = 3.5";
                    break;
                // Setting the combo to 9 raises SelectionChanged when it held another bank. That
                // runs DisplayBanWaveImg(9, wave), which checks rbtnWaveform4 and calls this
                // method again with group 4. In that nested call the combo already holds 9, so no
                // further event fires, and the outer call then goes on to load A to E.
                case 4: txtLdSettingComboBan.SelectedIndex = 9;
                    imgLoadSettingA.Source = new BitmapImage(new Uri("/waveforms/B9/B9W0.png", UriKind.Relative));
                    imgLoadSettingB.Source = new BitmapImage(new Uri("/waveforms/B9/B9W1.png", UriKind.Relative));
                    imgLoadSettingC.Source = new BitmapImage(new Uri("/waveforms/B9/B9W2.png", UriKind.Relative));
                    imgLoadSettingD.Source = new BitmapImage(new Uri("/waveforms/B9/B9W3.png", UriKind.Relative));
                    imgLoadSettingE.Source = new BitmapImage(new Uri("/waveforms/B9/B9W4.png", UriKind.Relative));
                    // For the square and DC groups, F to O are not reloaded; only the ten borders
                    // are collapsed.
                    brdImage6.Visibility = Visibility.Collapsed;
                    brdImage7.Visibility = Visibility.Collapsed;
                    brdImage8.Visibility = Visibility.Collapsed;
                    brdImage9.Visibility = Visibility.Collapsed;
                    brdImage10.Visibility = Visibility.Collapsed;
                    brdImage11.Visibility = Visibility.Collapsed;
                    brdImage12.Visibility = Visibility.Collapsed;
                    brdImage13.Visibility = Visibility.Collapsed;
                    brdImage14.Visibility = Visibility.Collapsed;
                    brdImage15.Visibility = Visibility.Collapsed;
                    imgLoadSettingA.ToolTip = "SQUARE PF = 1.0, CF = 1.414";
                    imgLoadSettingB.ToolTip = "SQUARE PF = 1.1, CF = 1.414";
                    imgLoadSettingC.ToolTip = "SQUARE PF = 1.2, CF = 1.414";
                    imgLoadSettingD.ToolTip = "SQUARE PF = 1.3, CF = 1.414";
                    imgLoadSettingE.ToolTip = "SQUARE PF = 1.4, CF = 1.414";                    
                    break;
                // Same pattern as group 4, for the DC bank. Setting index 10 can re-enter through
                // SelectionChanged in the same way index 9 does above.
                case 5: txtLdSettingComboBan.SelectedIndex = 10;
                    imgLoadSettingA.Source = new BitmapImage(new Uri("/waveforms/B10/B10W0.png", UriKind.Relative));
                    imgLoadSettingB.Source = new BitmapImage(new Uri("/waveforms/B10/B10W1.png", UriKind.Relative));
                    imgLoadSettingC.Source = new BitmapImage(new Uri("/waveforms/B10/B10W2.png", UriKind.Relative));
                    imgLoadSettingD.Source = new BitmapImage(new Uri("/waveforms/B10/B10W3.png", UriKind.Relative));
                    imgLoadSettingE.Source = new BitmapImage(new Uri("/waveforms/B10/B10W4.png", UriKind.Relative));
                    brdImage6.Visibility = Visibility.Collapsed;
                    brdImage7.Visibility = Visibility.Collapsed;
                    brdImage8.Visibility = Visibility.Collapsed;
                    brdImage9.Visibility = Visibility.Collapsed;
                    brdImage10.Visibility = Visibility.Collapsed;
                    brdImage11.Visibility = Visibility.Collapsed;
                    brdImage12.Visibility = Visibility.Collapsed;
                    brdImage13.Visibility = Visibility.Collapsed;
                    brdImage14.Visibility = Visibility.Collapsed;
                    brdImage15.Visibility = Visibility.Collapsed;     
                    imgLoadSettingA.ToolTip = "DC, 1.414";
                    imgLoadSettingB.ToolTip = "DC, 2.000";
                    imgLoadSettingC.ToolTip = "DC, 2.500";
                    imgLoadSettingD.ToolTip = "DC, 3.000";
                    imgLoadSettingE.ToolTip = "DC, 3.500";
                    break;
            }
        }

        /// <summary>
        /// Handles a click on any of the group radio buttons. The thumbnails are reloaded first,
        /// and then the bank combo moves to the first bank of the group: 0, 3, 6, 9 or 10. If the
        /// combo already held that bank, no SelectionChanged fires, and the preview and power
        /// factor stay as they were.
        /// </summary>
        private void rbtnWaveform_Click(object sender, RoutedEventArgs e)
        {
            int group;
            string strName;
            
            /* Check the radio button and display the current bank and current waveform in the preview image */
            String name = ((RadioButton)sender).Name;
            // A new helper is created on every click.
            dmCmd = new DisplayClass.displayMethods();
            // QueryChannel derives the group from the button's name and returns it through an out
            // parameter. A group outside 1 to 5 matches no case in UpdateWaveforms or in the
            // switch below, so nothing changes.
            dmCmd.QueryChannel(name, out group, out strName);

            /* Update the current waveforms in the image panel */
            UpdateWaveforms(group);  

            // Moving the combo raises SelectionChanged, whose handler calls DisplayBanWaveImg with
            // the new bank and the current waveform, so the preview and power factor follow the
            // group. Clicking the lagging radio with waveform 2 selected shows B3W2 and stores
            // 0.75. For groups 4 and 5 UpdateWaveforms has already set the index, so the
            // assignment here changes nothing.
            switch (group)
            {                
                case 1: txtLdSettingComboBan.SelectedIndex = 0;
                break;
                case 2: txtLdSettingComboBan.SelectedIndex = 3;
                    break;
                case 3: txtLdSettingComboBan.SelectedIndex = 6;
                    break;
                case 4: txtLdSettingComboBan.SelectedIndex = 9;
                    break;
                case 5: txtLdSettingComboBan.SelectedIndex = 10;
                    break;
            }  
        }
        
        /// <summary>
        /// Handles a click on one of the thumbnails A to O. The letter at the end of the image's
        /// name gives its position. A to E pick the first bank of the checked group, F to J the
        /// second, K to O the third, and the letter's place within its row gives the waveform. For
        /// example, H with the lagging group checked selects bank 4, waveform 2.
        /// </summary>
        private void imgLoadSetting_Click(object sender, MouseButtonEventArgs e)
        {
            string strImgNum;

            string name = ((Image)sender).Name;

            // The thumbnails stay enabled below 0.1 Hz, so this check repeats the gate from the
            // frequency box. It parses the text as it stands, so an empty or non-numeric box
            // counts as below 0.1 and no selection changes.
            double dFreq;
            if (Double.TryParse(txtLdSettingsFreq.Text, out dFreq) && dFreq >= 0.1)
            {
                // Only the last character is used, so each thumbnail's name must end in its
                // letter. A name ending in anything other than A to O matches no case, and nothing
                // changes.
                strImgNum = name.Substring(name.Length - 1);

                /* Update the current image preview with the selected waveforms in the image panel */
                switch (strImgNum)
                {
                    // Each case sets the preview itself, then the bank combo, then the waveform
                    // combo. Each combo change raises SelectionChanged when its index actually
                    // moves, and DisplayBanWaveImg then redraws the preview and writes the power
                    // factor for the final pair.
                    case "A":
                        if (rbtnWaveform1.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B0/B0W0.png", UriKind.Relative));
                            // Because the bank changes first, the first redraw uses the old
                            // waveform. Under group 1, clicking A while bank 1 with waveform 3 is
                            // selected first draws B0W3, then B0W0 once the waveform changes.
                            txtLdSettingComboBan.SelectedIndex = 0;
                            txtLdSettingComboWave.SelectedIndex = 0;
                            imgLoadSetting16.ToolTip = "No Phase Shift, CF = 1.414";
                        }
                        else if (rbtnWaveform2.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B3/B3W0.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 3;
                            txtLdSettingComboWave.SelectedIndex = 0;
                            imgLoadSetting16.ToolTip = "Lagging PF = -0.85, CF = 2.0";
                        }
                        else if (rbtnWaveform3.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B6/B6W0.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 6;
                            txtLdSettingComboWave.SelectedIndex = 0;
                            imgLoadSetting16.ToolTip = "Leading PF = +0.85, CF = 2.0";
                        }
                        else if (rbtnWaveform4.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B9/B9W0.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 9;
                            txtLdSettingComboWave.SelectedIndex = 0;
                            imgLoadSetting16.ToolTip = "SQUARE PF = 1.0, CF = 1.414";
                        }
                        else if (rbtnWaveform5.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B10/B10W0.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 10;
                            txtLdSettingComboWave.SelectedIndex = 0;
                            imgLoadSetting16.ToolTip = "DC, 1.414";
                        }
                        break;
                    case "B":
                        if (rbtnWaveform1.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B0/B0W1.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 0;
                            txtLdSettingComboWave.SelectedIndex = 1;
                            imgLoadSetting16.ToolTip = "No Phase Shift, cf = 2.0";
                        }
                        else if (rbtnWaveform2.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B3/B3W1.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 3;
                            txtLdSettingComboWave.SelectedIndex = 1;
                            imgLoadSetting16.ToolTip = "Lagging PF = -0.80, CF = 2.0";
                        }
                        else if (rbtnWaveform3.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B6/B6W1.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 6;
                            txtLdSettingComboWave.SelectedIndex = 1;
                            imgLoadSetting16.ToolTip = "Leading PF = +0.80, CF = 2.0";
                        }
                        else if (rbtnWaveform4.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B9/B9W1.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 9;
                            txtLdSettingComboWave.SelectedIndex = 1;
                            imgLoadSetting16.ToolTip = "SQUARE PF = 1.1, CF = 1.414";
                        }
                        else if (rbtnWaveform5.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B10/B10W1.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 10;
                            txtLdSettingComboWave.SelectedIndex = 1;
                            imgLoadSetting16.ToolTip = "DC, 2.000";
                        }
                        break;
                    case "C":
                        if (rbtnWaveform1.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B0/B0W2.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 0;
                            txtLdSettingComboWave.SelectedIndex = 2;
                            imgLoadSetting16.ToolTip = "No Phase Shift, cf = 2.5";
                        }
                        else if (rbtnWaveform2.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B3/B3W2.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 3;
                            txtLdSettingComboWave.SelectedIndex = 2;
                            imgLoadSetting16.ToolTip = "Lagging PF = -0.75, CF = 2.0";
                        }
                        else if (rbtnWaveform3.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B6/B6W2.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 6;
                            txtLdSettingComboWave.SelectedIndex = 2;
                            imgLoadSetting16.ToolTip = "Leading PF = +0.75, CF = 2.0";
                        }
                        else if (rbtnWaveform4.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B9/B9W2.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 9;
                            txtLdSettingComboWave.SelectedIndex = 2;
                            imgLoadSetting16.ToolTip = "SQUARE PF = 1.2, CF = 1.414";
                        }
                        else if (rbtnWaveform5.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B10/B10W2.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 10;
                            txtLdSettingComboWave.SelectedIndex = 2;
                            imgLoadSetting16.ToolTip = "DC, 2.500";
                        }
                        break;
                    case "D":
                        if (rbtnWaveform1.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B0/B0W3.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 0;
                            txtLdSettingComboWave.SelectedIndex = 3;
                            imgLoadSetting16.ToolTip = "No Phase Shift, CF = 3.0";
                        }
                        else if (rbtnWaveform2.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B3/B3W3.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 3;
                            txtLdSettingComboWave.SelectedIndex = 3;
                            imgLoadSetting16.ToolTip = "Lagging PF = -0.70, CF = 2.0";
                        }
                        else if (rbtnWaveform3.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B6/B6W3.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 6;
                            txtLdSettingComboWave.SelectedIndex = 3;
                            imgLoadSetting16.ToolTip = "Leading PF = +0.70, CF = 2.0";
                        }
                        else if (rbtnWaveform4.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B9/B9W3.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 9;
                            txtLdSettingComboWave.SelectedIndex = 3;
                            imgLoadSetting16.ToolTip = "SQUARE PF = 1.3, CF = 1.414";
                        }
                        else if (rbtnWaveform5.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B10/B10W3.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 10;
                            txtLdSettingComboWave.SelectedIndex = 3;
                            imgLoadSetting16.ToolTip = "DC, 3.000";
                        }
                        break;
                    case "E":
                        if (rbtnWaveform1.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B0/B0W4.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 0;
                            txtLdSettingComboWave.SelectedIndex = 4;
                            imgLoadSetting16.ToolTip = "No Phase Shift, CF = 3.5";
                        }
                        else if (rbtnWaveform2.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B3/B3W4.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 3;
                            txtLdSettingComboWave.SelectedIndex = 4;
                            imgLoadSetting16.ToolTip = "Lagging PF = -0.65, CF = 2.0";
                        }
                        else if (rbtnWaveform3.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B6/B6W4.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 6;
                            txtLdSettingComboWave.SelectedIndex = 4;
                            imgLoadSetting16.ToolTip = "Leading PF = +0.65, CF = 2.0";
                        }
                        else if (rbtnWaveform4.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B9/B9W4.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 9;
                            txtLdSettingComboWave.SelectedIndex = 4;
                            imgLoadSetting16.ToolTip = "SQUARE PF = 1.4, CF = 1.414";
                        }
                        else if (rbtnWaveform5.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B10/B10W4.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 10;
                            txtLdSettingComboWave.SelectedIndex = 4;
                            imgLoadSetting16.ToolTip = "DC, 3.500";
                        }
                        break;
                    // From F onward only groups 1 to 3 are handled, because the square and DC
                    // groups fill just A to E. With rbtnWaveform4 or rbtnWaveform5 checked, these
                    // letters do nothing.
                    case "F":
                        if (rbtnWaveform1.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B1/B1W0.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 1;
                            txtLdSettingComboWave.SelectedIndex = 0;
                            imgLoadSetting16.ToolTip = "No Phase Shift, CF = 1.5";
                        }
                        else if (rbtnWaveform2.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B4/B4W0.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 4;
                            txtLdSettingComboWave.SelectedIndex = 0;
                            imgLoadSetting16.ToolTip = "Lagging PF = -0.75, CF = 2.5";
                        }
                        else if (rbtnWaveform3.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B7/B7W0.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 7;
                            txtLdSettingComboWave.SelectedIndex = 0;
                            imgLoadSetting16.ToolTip = "Leading PF = +0.75, CF = 2.5";
                        }                        
                        break;
                    case "G":
                        if (rbtnWaveform1.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B1/B1W1.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 1;
                            txtLdSettingComboWave.SelectedIndex = 1;
                            imgLoadSetting16.ToolTip = "No Phase Shift, CF = 1.6";
                        }
                        else if (rbtnWaveform2.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B4/B4W1.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 4;
                            txtLdSettingComboWave.SelectedIndex = 1;
                            imgLoadSetting16.ToolTip = "Lagging PF = -0.70, CF = 2.0";
                        }
                        else if (rbtnWaveform3.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B7/B7W1.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 7;
                            txtLdSettingComboWave.SelectedIndex = 1;
                            imgLoadSetting16.ToolTip = "Leading PF = +0.70, CF = 2.5";
                        }
                        break;
                    case "H":
                        if (rbtnWaveform1.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B1/B1W2.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 1;
                            txtLdSettingComboWave.SelectedIndex = 2;
                            imgLoadSetting16.ToolTip = "No Phase Shift, CF = 1.7";
                        }
                        else if (rbtnWaveform2.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B4/B4W2.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 4;
                            txtLdSettingComboWave.SelectedIndex = 2;
                            imgLoadSetting16.ToolTip = "Lagging PF = -0.65, CF = 2.5";
                        }
                        else if (rbtnWaveform3.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B7/B7W2.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 7;
                            txtLdSettingComboWave.SelectedIndex = 2;
                            imgLoadSetting16.ToolTip = "Leading PF = +0.65, CF = 2.5";
                        }
                        break;
                    case "I":
                        if (rbtnWaveform1.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B1/B1W3.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 1;
                            txtLdSettingComboWave.SelectedIndex = 3;
                            imgLoadSetting16.ToolTip = "No Phase Shift, CF = 1.8";
                        }
                        else if (rbtnWaveform2.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B4/B4W3.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 4;
                            txtLdSettingComboWave.SelectedIndex = 3;
                            imgLoadSetting16.ToolTip = "Lagging PF = -0.50, CF = 2.5";
                        }
                        else if (rbtnWaveform3.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B7/B7W3.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 7;
                            txtLdSettingComboWave.SelectedIndex = 3;
                            imgLoadSetting16.ToolTip = "Leading PF = +0.50, CF = 2.5";
                        }
                        break;
                    case "J":
                        if (rbtnWaveform1.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B1/B1W4.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 1;
                            txtLdSettingComboWave.SelectedIndex = 4;
                            imgLoadSetting16.ToolTip = "No Phase Shift, CF = 1.9";
                        }
                        else if (rbtnWaveform2.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B4/B4W4.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 4;
                            txtLdSettingComboWave.SelectedIndex = 4;
                            imgLoadSetting16.ToolTip = "Lagging PF = -0.40, CF = 2.5"; 
                        }
                        else if (rbtnWaveform3.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B7/B7W4.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 7;
                            txtLdSettingComboWave.SelectedIndex = 4;
                            imgLoadSetting16.ToolTip = "Leading PF = +0.40, CF = 2.5";
                        }
                        break;
                    // K to O select the third bank of the checked group: 2, 5 or 8.
                    case "K":
                        if (rbtnWaveform1.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B2/B2W0.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 2;
                            txtLdSettingComboWave.SelectedIndex = 0;
                            imgLoadSetting16.ToolTip = "No Phase Shift, CF = 3.0";
                        }
                        else if (rbtnWaveform2.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B5/B5W0.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 5;
                            txtLdSettingComboWave.SelectedIndex = 0;
                            imgLoadSetting16.ToolTip = "Lagging PF = -0.50, CF = 3.5";
                        }
                        else if (rbtnWaveform3.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B8/B8W0.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 8;
                            txtLdSettingComboWave.SelectedIndex = 0;
                            imgLoadSetting16.ToolTip = "Leading PF = +0.50, CF = 3.5";
                        }
                        break;
                    case "L":
                        if (rbtnWaveform1.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B2/B2W1.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 2;
                            txtLdSettingComboWave.SelectedIndex = 1;
                            imgLoadSetting16.ToolTip = "No Phase Shift, CF = 3.1";
                        }
                        else if (rbtnWaveform2.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B5/B5W1.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 5;
                            txtLdSettingComboWave.SelectedIndex = 1;
                            imgLoadSetting16.ToolTip = "Lagging PF = -0.45, CF = 2.0";
                        }
                        else if (rbtnWaveform3.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B8/B8W1.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 8;
                            txtLdSettingComboWave.SelectedIndex = 1;
                            imgLoadSetting16.ToolTip = "Leading PF = +0.45, CF = 3.5";
                        }
                        break;
                    case "M":
                        if (rbtnWaveform1.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B2/B2W2.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 2;
                            txtLdSettingComboWave.SelectedIndex = 2;
                            imgLoadSetting16.ToolTip = "No Phase Shift, CF = 3.2";
                        }
                        else if (rbtnWaveform2.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B5/B5W2.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 5;
                            txtLdSettingComboWave.SelectedIndex = 2;
                            imgLoadSetting16.ToolTip = "Lagging PF = -0.40, CF = 3.5";
                        }
                        else if (rbtnWaveform3.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B8/B8W2.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 8;
                            txtLdSettingComboWave.SelectedIndex = 2;
                            imgLoadSetting16.ToolTip = "Leading PF = +0.40, CF = 3.5"; 
                        }
                        break;
                    case "N":
                        if (rbtnWaveform1.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B2/B2W3.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 2;
                            txtLdSettingComboWave.SelectedIndex = 3;
                            imgLoadSetting16.ToolTip = "No Phase Shift, CF = 3.3";
                        }
                        else if (rbtnWaveform2.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B5/B5W3.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 5;
                            txtLdSettingComboWave.SelectedIndex = 3;
                            imgLoadSetting16.ToolTip = "Lagging PF = -0.35, CF = 3.5";
                        }
                        else if (rbtnWaveform3.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B8/B8W3.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 8;
                            txtLdSettingComboWave.SelectedIndex = 3;
                            imgLoadSetting16.ToolTip = "Leading PF = +0.35, CF = 3.5";
                        }
                        break;
                    // O is the last column of the third row. With group 3 checked it gives bank 8
                    // and waveform 4, and through DisplayBanWaveImg it stores a factor of 0.30.
                    case "O":
                        if (rbtnWaveform1.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B2/B2W4.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 2;
                            txtLdSettingComboWave.SelectedIndex = 4;
                            imgLoadSetting16.ToolTip = "No Phase Shift, CF = 3.4";
                        }
                        else if (rbtnWaveform2.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B5/B5W4.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 5;
                            txtLdSettingComboWave.SelectedIndex = 4;
                            imgLoadSetting16.ToolTip = "Lagging PF = -0.30, CF = 3.5";
                        }
                        else if (rbtnWaveform3.IsChecked == true)
                        {
                            imgLoadSetting16.Source = new BitmapImage(new Uri("/waveforms/B8/B8W4.png", UriKind.Relative));
                            txtLdSettingComboBan.SelectedIndex = 8;
                            txtLdSettingComboWave.SelectedIndex = 4;
                            imgLoadSetting16.ToolTip = "Leading PF = +0.30, CF = 3.5";
                        }
                        break;
                }
            }
        }
    }
}
