/*
 * Event handlers of the main window that turn button clicks and key presses into instrument
 * commands, dialogs and help pages. Most handlers first pass the sender's control name to
 * QueryChannel to get a channel number and name, then act on that channel: sending a typed
 * command, stopping that channel's loop timer, or filling the load settings dialog. Load settings
 * come from the instrument when an interface bus is set and from saved simulation settings in the
 * registry otherwise. The measurement timer is shared polling state: ResumeCommunication restarts
 * it after clearing the device buffer, and LaunchAutoSeq_Click pauses it while its dialog is open.
 */
using System;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Management;
using System.Windows.Threading;
using System.Diagnostics;
using System.Resources;
using NationalInstruments.NI4882;
using BusClass;
using CommClass;
using DisplayClass;
using RegClass;

// $Rev$ - Revision of last commit 
// $Date$ - Date of last commit

namespace SelneTra {
    public partial class MainTab : Window {
        private void WriteReadCommands_Click ( object a_oSender, RoutedEventArgs a_eE ) {
            #region LocalVariables
            // The handler expects to be wired only to Button controls; any other sender makes
            // btnWriteRead null and the Name read fails.
            Button btnWriteRead = a_oSender as Button;
            string sButtonName = btnWriteRead.Name;
            int _chan;
            string sName;
            #endregion LocalVariables

            #region CreateObject
            wrCommand = new procCommands ( );
            dmCmd = new displayMethods ( );
            #endregion CreateObject

            // The button's name alone decides which channel the command goes to, so renaming a
            // button in the layout changes its target.
            dmCmd.QueryChannel ( sButtonName, out _chan, out sName );
            // The chassis tabs' controls start with "s"
            WriteReadCommands ( _chan, sName, sButtonName.StartsWith ( "s" ) ? "s" : "" );
        } // End of WriteReadCommands_Click


        /// <summary>
        /// Runs on every key press in the command combo box, but only the Return key sends the
        /// command line.
        /// </summary>
        private void comboCmdLine_PreviewKeyDown ( object sender, KeyEventArgs e ) {
            #region LocalVariables
            ComboBox combo = sender as ComboBox;
            string sName = combo.Name;
            int _chan;
            string sModule;
            #endregion LocalVariables

            wrCommand = new procCommands ( );
            dmCmd = new displayMethods ( );
            // QueryChannel sits outside the try block, so an error there is not caught by the
            // message box below.
            dmCmd.QueryChannel ( sName, out _chan, out sModule );
            try {
                if ( e.Key == Key.Return ) {
                    WriteReadCommands ( _chan, sModule, sName.StartsWith ( "s" ) ? "s" : "" );
                }
            } catch ( Exception ex ) {
                // A failed send is reported to the user instead of propagating out of the key
                // handler.
                MessageBox.Show ( ex.Message, "Command Error", MessageBoxButton.OK, MessageBoxImage.Exclamation );
            }
        } // End of comboCmdLine_PreviewKeyDown


        private void btnAbortLoop_Click ( object sender, RoutedEventArgs e ) {
            int _chan;
            string sButtonName;
            sButtonName = ( sender as Button ).Name;

            #region CreateObject
            dmCmd = new displayMethods ( );
            #endregion CreateObject

            // The third output reuses sButtonName, overwriting the button name, which is not
            // needed after this call.
            dmCmd.QueryChannel ( sButtonName, out _chan, out sButtonName );
            // Channels 1 to 4 each have their own macro loop timer; any other channel number stops
            // nothing.
            if ( _chan == 1 ) {
                loopCommandMacroTimer1.Stop ( );
            } else if ( _chan == 2 ) {
                loopCommandMacroTimer2.Stop ( );
            } else if ( _chan == 3 ) {
                loopCommandMacroTimer3.Stop ( );
            } else if ( _chan == 4 ) {
                loopCommandMacroTimer4.Stop ( );
            }
        } // End of btnAbortLoop_Click


        private void ResumeCommunication_Click ( object sender, RoutedEventArgs e ) {
            ResumeCommunication ( );
        } // End ResumeCommunication_Click

        /// <summary>
        /// Resumes measurement polling after a stopped macro or sequence. What the instrument sent
        /// in the meantime is dropped first.
        /// </summary>
        private void ResumeCommunication ( ) {
            wrCommand = new procCommands ( );
            // The device buffer is emptied before polling restarts, so replies left over from the
            // macro or sequence are not read as measurement results.
            wrCommand.ClearBuffer ( globalVar.iDeviceComm );
            // Restores the normal cursor in case a running operation had overridden it.
            Mouse.OverrideCursor = Cursors.Arrow;
            measurementTimer.Start ( );
        }


        private void btnLoadSettings_Click ( object sender, RoutedEventArgs e ) {
            #region LocalVariables
            string sContent, sButtonName;
            double dFrequency;
            int _chan;
            #endregion LocalVariables

            sButtonName = ( sender as Button ).Name;

            #region CreateObject
            dmCmd = new displayMethods ( );
            wrCommand = new procCommands ( );
            #endregion CreateObject

            dmCmd.QueryChannel ( sButtonName, out _chan, out sButtonName );

            #region InitialLoadSettings
            // The channel is stored globally before the dialog is built, per the existing note,
            // for the module or unit selection.
            globalVar.iLoadSettingWinNum = _chan;   // Record Load # for module # selection
            LoadSettingsWin settingOptions = new LoadSettingsWin ( );
            // The items run from "0" to "10" in order, so an item's index equals its value, and
            // later code selects a bank by using the bank number directly as SelectedIndex (bank 3
            // selects item "3").
            settingOptions.txtLdSettingComboBan.Items.Add ( "0" ); // Add choice to combo box
            settingOptions.txtLdSettingComboBan.Items.Add ( "1" ); // Add choice to combo box
            settingOptions.txtLdSettingComboBan.Items.Add ( "2" ); // Add choice to combo box
            settingOptions.txtLdSettingComboBan.Items.Add ( "3" ); // Add choice to combo box
            settingOptions.txtLdSettingComboBan.Items.Add ( "4" ); // Add choice to combo box
            settingOptions.txtLdSettingComboBan.Items.Add ( "5" ); // Add choice to combo box
            settingOptions.txtLdSettingComboBan.Items.Add ( "6" ); // Add choice to combo box
            settingOptions.txtLdSettingComboBan.Items.Add ( "7" ); // Add choice to combo box
            settingOptions.txtLdSettingComboBan.Items.Add ( "8" ); // Add choice to combo box
            settingOptions.txtLdSettingComboBan.Items.Add ( "9" ); // Add choice to combo box
            settingOptions.txtLdSettingComboBan.Items.Add ( "10" ); // Add choice to combo box

            // Same index-equals-value layout for the wave choices "0" to "4".
            settingOptions.txtLdSettingComboWave.Items.Add ( "0" ); // Add choice to combo box
            settingOptions.txtLdSettingComboWave.Items.Add ( "1" ); // Add choice to combo box
            settingOptions.txtLdSettingComboWave.Items.Add ( "2" ); // Add choice to combo box
            settingOptions.txtLdSettingComboWave.Items.Add ( "3" ); // Add choice to combo box
            settingOptions.txtLdSettingComboWave.Items.Add ( "4" ); // Add choice to combo box
            #endregion
            // A positive interface bus means real hardware, so the dialog is filled from
            // instrument queries; otherwise it is filled from the registry.
            if ( globalVar.iInterfaceBus > 0 ) {
                #region InitialLoadSettings
                if ( globalVar.sModelSeries == "3A" ) {
                    // For the 3A series, CHAN must be sent before the queries so that BANK?,
                    // WAVE?, FREQ? and SYNC? read the selected module; reordering would return
                    // another module's values.
                    wrCommand.WriteData ( globalVar.iDeviceComm, "CHAN " + globalVar.iLoadSettingWinNum.ToString ( ) + "\n" );
                }
                // int.Parse throws if the reply is not a plain integer.
                settingOptions.txtLdSettingComboBan.SelectedIndex = int.Parse ( wrCommand.QueryData ( globalVar.iDeviceComm, "BANK?\n" ) );
                settingOptions.txtLdSettingComboWave.SelectedIndex = int.Parse ( wrCommand.QueryData ( globalVar.iDeviceComm, "WAVE?\n" ) );
                settingOptions.txtLdSettingsFreq.Text = wrCommand.QueryData ( globalVar.iDeviceComm, "FREQ?\n" );

                // Sync Control
                sContent = wrCommand.QueryData ( globalVar.iDeviceComm, "SYNC?\n" );
                // Only a reply of exactly "0" counts as sync off; any other reply checks the on
                // button.
                if ( sContent == "0" ) {
                    settingOptions.rbtnSyncOff.IsChecked = true;
                    settingOptions.rbtnSyncOn.IsChecked = false;
                } else {
                    settingOptions.rbtnSyncOn.IsChecked = true;
                    settingOptions.rbtnSyncOff.IsChecked = false;
                }
                #endregion
            } else {
                #region LoadSettings
                string registryCategory = "SimLoadSettings";
                string registryItem;

                registryItem = "dLoadSettingFreq" + _chan.ToString ( );
                // Missing registry entries fall back to defaults: frequency "0.000", bank "1",
                // wave "1", sync "0".
                globalVar.dLoadSettingFreq [ _chan ] = double.Parse ( registryCall.GetSetting ( registryCategory, registryItem, "0.000" ) );
                dFrequency = double.Parse ( globalVar.dLoadSettingFreq [ _chan ].ToString ( ) );
                // QueryNumberFormat derives a format string from the frequency text, which is then
                // used to display the value.
                dmCmd.QueryNumberFormat ( dFrequency.ToString ( ), out sContent );
                settingOptions.txtLdSettingsFreq.Text = dFrequency.ToString ( sContent );

                registryItem = "iLoadSettingBank" + _chan.ToString ( );
                globalVar.iLoadSettingBank [ _chan ] = int.Parse ( registryCall.GetSetting ( registryCategory, registryItem, "1" ) );

                registryItem = "iLoadSettingWave" + _chan.ToString ( );
                globalVar.iLoadSettingWave [ _chan ] = int.Parse ( registryCall.GetSetting ( registryCategory, registryItem, "1" ) );

                registryItem = "iLoadSettingSync" + _chan.ToString ( );
                globalVar.sLoadSettingSync [ _chan ] = registryCall.GetSetting ( registryCategory, registryItem, "0" );
                // Each radio button is set from its own comparison, so a saved value other than
                // "0" or "1" leaves both unchecked.
                settingOptions.rbtnSyncOff.IsChecked = globalVar.sLoadSettingSync [ _chan ] == "0";
                settingOptions.rbtnSyncOn.IsChecked = globalVar.sLoadSettingSync [ _chan ] == "1";

                settingOptions.txtLdSettingComboBan.SelectedIndex = globalVar.iLoadSettingBank [ _chan ];
                settingOptions.txtLdSettingComboWave.SelectedIndex = globalVar.iLoadSettingWave [ _chan ];
                #endregion
            }

            // Check to enable or disable combo boxes
            if ( settingOptions.txtLdSettingsFreq.Text != "" ) {
                // Frequencies of 0.1 and above enable the bank and wave controls, while 0.05
                // disables them; empty text skips this check and leaves their state unchanged.
                // Non-numeric text makes double.Parse throw.
                if ( double.Parse ( settingOptions.txtLdSettingsFreq.Text ) >= 0.1 ) {
                    settingOptions.txtLdSettingComboBan.IsEnabled = true;
                    settingOptions.txtLdSettingComboWave.IsEnabled = true;
                    settingOptions.grpCurrWave.IsEnabled = true;
                } else {
                    settingOptions.txtLdSettingComboBan.IsEnabled = false;
                    settingOptions.txtLdSettingComboWave.IsEnabled = false;
                    settingOptions.grpCurrWave.IsEnabled = false;
                }
            }

            // Load setting window title
            if ( globalVar.sModelSeries == "3A" ) {
                // The 3A series labels the channel as a module, other series as a unit.
                settingOptions.lblLoadSettingsWin.Content = "Load Settings - Module #" + _chan.ToString ( );
            } else {
                settingOptions.lblLoadSettingsWin.Content = "Load Settings - Unit #" + _chan.ToString ( );
            }

            // ShowDialog blocks until the settings window closes.
            settingOptions.ShowDialog ( );

        } // End of btnLoadSettings_Click


        private void AutoSeqHelp_Click ( object sender, RoutedEventArgs e ) {
            string sHelpFile = "HelpFiles\\GARMENIX ACDC Load Gui Help.chm";
            // The relative path is resolved against the process's current directory, and the named
            // topic page is opened inside the help file.
            System.Windows.Forms.Help.ShowHelp ( null, sHelpFile, @"Auto_Sequence_Step_Table.htm" );
        } // End of AutoSeqHelp_Click


        private void LaunchAutoSeq_Click ( object sender, RoutedEventArgs e ) {
            #region LocalVariables
            string sContent;
            int i;
            #endregion

            AutoSequenceWin autoSeqDialog = new AutoSequenceWin ( );

            // Set sequence number combo box with sequence #1 and select it.
            for ( i = 1; i < 10; i++ ) {
                sContent = i.ToString ( );
                autoSeqDialog.comboSeqNumber.Items.Add ( sContent ); // Add sequence number to combo box
            }
            // The stored sequence number is one-based, so "3" selects index 2, which shows "3".
            autoSeqDialog.comboSeqNumber.SelectedIndex = int.Parse ( globalVar.sSeqNum ) - 1;

            // A repeat value of "0" means no repeat; in that case the text box is disabled and
            // shows "0" rather than the stored value.
            autoSeqDialog.chkRepeat.IsChecked = globalVar.sSeqRepeat == "0" ? false : true;

            if ( autoSeqDialog.chkRepeat.IsChecked == false ) {
                autoSeqDialog.txtRepeat.IsEnabled = false;
                autoSeqDialog.txtRepeat.Text = "0";
            } else {
                autoSeqDialog.txtRepeat.IsEnabled = true;
                autoSeqDialog.txtRepeat.Text = globalVar.sSeqRepeat;
            }

            if ( globalVar.sSeqFilePath != "" ) {
                autoSeqDialog.txtAutoSeqFilePath.Text = globalVar.sSeqFilePath;
            }

            // Polling is paused for as long as the modal sequence dialog is open; because
            // ShowDialog blocks, the timer restarts only after the dialog closes.
            measurementTimer.Stop ( ); // Stop the measurement timer
            autoSeqDialog.ShowDialog ( );
            measurementTimer.Start ( ); // Start the measurement timer

        } // End of LaunchAutoSeq_Click


        private void HelpContents_Click ( object sender, RoutedEventArgs e ) {

            string sHelpFile = "HelpFiles\\GARMENIX ACDC Load Gui Help.chm";
            // Process.Start on a file path opens it with the application associated with its
            // extension, using the same relative help path as AutoSeqHelp_Click.
            System.Diagnostics.Process.Start ( sHelpFile );
        } // End of HelpContents_Click
    } // End of MainTab class
} // End of SelneTra namespace
