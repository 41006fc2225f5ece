/*
 * Drives the main window's preset dialog, load on/off and sense on/off buttons, and the entry
 * boxes for voltage, current and power set points, for modules or units numbered 1 to 4. Each
 * control finds its module number from the last characters of its own name. Entered values are
 * capped at per-module limits held in globalVar arrays, stored as text in globalVar arrays and
 * shown again in a format chosen by displayMethods.QueryNumberFormat. Instrument commands go
 * through the wrCommand and bmCmd fields, which the click handlers create fresh before calling
 * UpdateLoadOp, so that method must be reached only after they are set. The preset path picks its
 * values by interface: live queries when iInterfaceBus is above zero, otherwise the stored
 * simulation values.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Timers;
using NationalInstruments.NI4882;
using System.IO;                    //for FileStream, StreamWriter, and StreamReader
using BusClass;
using CommClass;
using DisplayClass;

namespace SelneTra
{
	///<summary>
	/// Electronic AC/DC Load GUI.
	/// Supports all available ACDC Load models, from 1 to 4 Modules/Units.
	///</summary>
	public partial class MainTab : Window
	{
		/// <summary>
		/// Opens the modal preset window for one module, filled with its low and high preset
		/// values, and highlights the matching preset button while the window is open. The module
		/// comes from the last character of the button name, so "btnPreset3" gives channel 3. A
		/// name not ending in a digit makes int.Parse throw, and this method does not catch it.
		/// </summary>
		private void pressPresetBtn(string btnName)
   		{
			// These replace the class-level helper fields that other handlers in this file also
			// reassign.
			wrCommand = new procCommands();
			dmCmd = new displayMethods();
			bmCmd = new BusClass.busMethods();

			string strNumFormat;
			string sChar = btnName.Substring(btnName.Length - 1);
			int channel = int.Parse(sChar);

			// *** this absolutely must always start the processing of the preset process
			bmCmd.SetRemote();
			bmCmd.ErrorQuery();
			// *** this absolutely must always start the processing of the preset process

			PresetWin pWin = new PresetWin();

			// The order of these items sets the index meaning used below: 0 is CC, 1 is LIN, 2 is
			// CR. Stored mode codes map as "0" to 0, "2" to 1 and "1" to 2. Any other code leaves
			// SelectedIndex at -1, so none of the simulation branches fill the boxes.
			pWin.comboBoxModeOp.Items.Add("CC");
			pWin.comboBoxModeOp.Items.Add("LIN");
			pWin.comboBoxModeOp.Items.Add("CR");
			// defaults to the stored or the set/given mode on the instrument
			if (globalVar.sMode[channel] == "0")            // CC mode = 0
				pWin.comboBoxModeOp.SelectedIndex = 0;      // LIN mode = 2
			else if (globalVar.sMode[channel] == "2")
				pWin.comboBoxModeOp.SelectedIndex = 1;
			else if (globalVar.sMode[channel] == "1")       // CR mode = 1
				pWin.comboBoxModeOp.SelectedIndex = 2;

			// determine what interface is in use if any
			if (globalVar.iInterfaceBus > 0)
			{
				// Records which module the preset window belongs to before any bus traffic.
				globalVar.iPresetWin = channel;

				// On 3A models CHAN picks the module first, so the PRES ON and the queries that
				// follow apply to that module.
				if (globalVar.sModelSeries == "3A")
				{
					wrCommand.WriteData(globalVar.iDeviceComm, "CHAN " + channel.ToString() + "\n");
				}


				// PRES ON is written before the value queries. The replies go into the boxes
				// exactly as the instrument returns them, without the reformatting used in the
				// simulation path.
				wrCommand.WriteData(globalVar.iDeviceComm, "PRES ON\n");

				// The CC and LIN codes both read the current values CURR:A? and CURR:B?. Only the
				// CR code reads the resistance values RES:A? and RES:B?.
				if (globalVar.sMode[channel] == "0")            // select mode as stored on the module/unit
				{
					pWin.txtPresetLow.Text = wrCommand.QueryData(globalVar.iDeviceComm, "CURR:A?\n");
					pWin.txtPresetHigh.Text = wrCommand.QueryData(globalVar.iDeviceComm, "CURR:B?\n");
				}
				else if (globalVar.sMode[channel] == "2")
				{
					pWin.txtPresetLow.Text = wrCommand.QueryData(globalVar.iDeviceComm, "CURR:A?\n");
					pWin.txtPresetHigh.Text = wrCommand.QueryData(globalVar.iDeviceComm, "CURR:B?\n");
				}
				else if (globalVar.sMode[channel] == "1")
				{
					pWin.txtPresetLow.Text = wrCommand.QueryData(globalVar.iDeviceComm, "RES:A?\n");
					pWin.txtPresetHigh.Text = wrCommand.QueryData(globalVar.iDeviceComm, "RES:B?\n");
				}
			}
			else
            {           // set mode as chosen by user from module/unit rear-panel
				// With no interface, the stored simulation strings are used. Each one is parsed,
				// formatted and written back to its globalVar array, so the stored text and the
				// box match. A stored string that is not a number makes double.Parse throw here
				// without a catch.
				if (pWin.comboBoxModeOp.SelectedIndex == 0)
				{	// Constant Current - v3.0.7x of firmware of load
					double dblVal = double.Parse(globalVar.sSimCCSetCurrLr[channel]);
					dmCmd.QueryNumberFormat(dblVal.ToString(), out strNumFormat);
					globalVar.sSimCCSetCurrLr[channel] = dblVal.ToString(strNumFormat);
					pWin.txtPresetLow.Text = globalVar.sSimCCSetCurrLr[channel];
					dblVal = double.Parse(globalVar.sSimCCSetCurrHr[channel]);      // v3.0.7x
					dmCmd.QueryNumberFormat(dblVal.ToString(), out strNumFormat);
					globalVar.sSimCCSetCurrHr[channel] = dblVal.ToString(strNumFormat);
					pWin.txtPresetHigh.Text = globalVar.sSimCCSetCurrHr[channel];
				}
				else if (pWin.comboBoxModeOp.SelectedIndex == 2)
				{	// Constant Resistance - v3.0.7x of firmware of load
					double dblVal = double.Parse(globalVar.sSimCRSetOhmsLr[channel]);   // v3.0.7x
					dmCmd.QueryNumberFormat(dblVal.ToString(), out strNumFormat);
					globalVar.sSimCRSetOhmsLr[channel] = dblVal.ToString(strNumFormat);
					pWin.txtPresetLow.Text = globalVar.sSimCRSetOhmsLr[channel];
					dblVal = double.Parse(globalVar.sSimCRSetOhmsHr[channel]);      // v3.0.7x
					dmCmd.QueryNumberFormat(dblVal.ToString(), out strNumFormat);
					globalVar.sSimCRSetOhmsHr[channel] = dblVal.ToString(strNumFormat);
					pWin.txtPresetHigh.Text = globalVar.sSimCRSetOhmsHr[channel];
				}
				else if (pWin.comboBoxModeOp.SelectedIndex == 1)
				{   // Resistance Linear mode is at this time not in use
					// The LIN branch reuses the CC current arrays, so LIN and CC show and rewrite
					// the same stored values.
					double dblVal = double.Parse(globalVar.sSimCCSetCurrLr[channel]);
					dmCmd.QueryNumberFormat(dblVal.ToString(), out strNumFormat);
					globalVar.sSimCCSetCurrLr[channel] = dblVal.ToString(strNumFormat);
					pWin.txtPresetLow.Text = globalVar.sSimCCSetCurrLr[channel];
					dblVal = double.Parse(globalVar.sSimCCSetCurrHr[channel]);
					dmCmd.QueryNumberFormat(dblVal.ToString(), out strNumFormat);
					globalVar.sSimCCSetCurrHr[channel] = dblVal.ToString(strNumFormat);
					pWin.txtPresetHigh.Text = globalVar.sSimCCSetCurrHr[channel];
				}
			}

			// colors that represent highlighting which preset button has been pressed
			if (channel == 1)
			{
				// While the dialog is open the pressed button turns yellow with grey text. CHAN n
				// and PRES ON are sent here whatever the interface or model series. On a 3A with a
				// bus, this repeats the commands sent earlier. Channels outside 1 to 4 skip this
				// block.
				globalVar.iPresetWin = 1;
				btnPreset1.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffff00"));
				btnPreset1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#a2a2a2"));
				// using the CHAN command here so all presets can be handled properly - v3.0.3
				wrCommand.WriteData(globalVar.iDeviceComm, "CHAN 1\n");
				wrCommand.WriteData(globalVar.iDeviceComm, "PRES ON\n");
			}
			else if (channel == 2)
			{
				globalVar.iPresetWin = 2;
				btnPreset2.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffff00"));
				btnPreset2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#a2a2a2"));
				// using the CHAN command here so all presets can be handled properly - v3.0.3
				wrCommand.WriteData(globalVar.iDeviceComm, "CHAN 2\n");
				wrCommand.WriteData(globalVar.iDeviceComm, "PRES ON\n");
			}
			else if (channel == 3)
			{
				globalVar.iPresetWin = 3;
				btnPreset3.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffff00"));
				btnPreset3.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#a2a2a2"));
				// using the CHAN command here so all presets can be handled properly - v3.0.3
				wrCommand.WriteData(globalVar.iDeviceComm, "CHAN 3\n");
				wrCommand.WriteData(globalVar.iDeviceComm, "PRES ON\n");
			}
			else if (channel == 4)
			{
				globalVar.iPresetWin = 4;
				btnPreset4.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffff00"));
				btnPreset4.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#a2a2a2"));
				// using the CHAN command here so all presets can be handled properly - v3.0.3
				wrCommand.WriteData(globalVar.iDeviceComm, "CHAN 4\n");
				wrCommand.WriteData(globalVar.iDeviceComm, "PRES ON\n");
			}

			// using the indexed channel number, reference the appropriate host window title bar var and display
			// the corresponding info into the preset window title bar location
			if (globalVar.sModelSeries == "3A")
                pWin.lblPresSetWin.Content = "Preset Setting - Module #" + channel.ToString();
			else
				pWin.lblPresSetWin.Content = "Preset Setting - Unit #" + channel.ToString();


			// ShowDialog blocks until PresetWin closes. The colour restore and UpdateMainFrame
			// below run only after that.
			pWin.ShowDialog();

			// reset colors to reflect the dialog being closed now
			if (channel == 1)
			{
				// Restores the idle orange background with white text.
				btnPreset1.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffa500"));
				btnPreset1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
			}
			else if (channel == 2)
			{
				btnPreset2.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffa500"));
				btnPreset2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
			}
			else if (channel == 3)
			{
				btnPreset3.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffa500"));
				btnPreset3.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
			}
			else if (channel == 4)
			{
				btnPreset4.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffa500"));
				btnPreset4.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
			}

			// Passes the same channel on once the dialog has closed.
			UpdateMainFrame(channel);
		}

		/// <summary>
		/// Handles Return in the voltage boxes and ignores every other key. A box name with an
		/// uppercase A or B after its first character counts as a dual A/B box, "pStxtVoltD{n}A" or
		/// "pStxtVoltD{n}B". Any other name is a single box, "pStxtVoltS{n}". The box is looked up
		/// again by the rebuilt name, so the names must follow this pattern exactly.
		/// </summary>
		private void txtVoltSet_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			dmCmd = new DisplayClass.displayMethods();

			try
			{
				if (e.Key == System.Windows.Input.Key.Return)
				{
					// Marks the Return key handled so it goes no further after the value is
					// processed.
					e.Handled = true;
					string formatForLen, boxForAB;
					int indexOfAChar, indexOfBChar, num;
					string strBox = (sender as TextBox).Name;
					indexOfAChar = strBox.IndexOf("A");
					indexOfBChar = strBox.IndexOf("B");
					if (indexOfAChar > 0 || indexOfBChar > 0)
                    {
						// The last two characters hold the module digit and letter. For example
						// "1A" has its letters removed, leaving module 1.
						string strTmp = strBox.Substring(strBox.Length - 2);
						num = int.Parse(strTmp.Replace("A", "").Replace("B", ""));
						if (indexOfAChar > 0)
						{
							boxForAB = "pStxtVoltD" + num.ToString() + "A";
							TextBox AtmpTextBox = (TextBox)FindName(boxForAB);
							// Dual boxes may go 10% above the stored limit. A limit of 60 caps
							// entries at about 66. A capped value is written as the raw product
							// and reformatted a few steps later.
							if (double.Parse(AtmpTextBox.Text) > (globalVar.dVoltMaxLimitA[num] * 1.1))
							{
								AtmpTextBox.Text = (globalVar.dVoltMaxLimitA[num] * 1.1).ToString();
								MessageBox.Show("Data out range...", "Entry Error", MessageBoxButton.OK, MessageBoxImage.Warning);
							}
							// The global array gets the capped but not yet reformatted text, so
							// its digits can differ from what the box shows afterwards.
							globalVar.sSimSetPsVoltA[num] = AtmpTextBox.Text;
							// The format string is derived from the entered text and then applied
							// to the parsed value, so the box shows a consistent number of digits.
							dmCmd.QueryNumberFormat(AtmpTextBox.Text, out formatForLen);
							AtmpTextBox.Text = double.Parse(AtmpTextBox.Text).ToString(formatForLen);
						}
						if (indexOfBChar > 0)
						{
							boxForAB = "pStxtVoltD" + num.ToString() + "B";
							TextBox BtmpTextBox = (TextBox)FindName(boxForAB);
							if (double.Parse(BtmpTextBox.Text) > (globalVar.dVoltMaxLimitB[num] * 1.1))
							{
								BtmpTextBox.Text = (globalVar.dVoltMaxLimitB[num] * 1.1).ToString();
								MessageBox.Show("Data out range...", "Entry Error", MessageBoxButton.OK, MessageBoxImage.Warning);
							}
							globalVar.sSimSetPsVoltB[num] = BtmpTextBox.Text;
							dmCmd.QueryNumberFormat(BtmpTextBox.Text, out formatForLen);
							BtmpTextBox.Text = double.Parse(BtmpTextBox.Text).ToString(formatForLen);
						}
					}
                    else
                    {
						// A single box takes its module from its last character, so "pStxtVoltS3"
						// gives 3. Single boxes are capped at dVoltMaxLimit exactly, with no 10%
						// margin.
						string strTmp = strBox.Substring(strBox.Length - 1);
						num = int.Parse(strTmp);
						boxForAB = "pStxtVoltS" + strTmp;
						TextBox XtmpTextBox = (TextBox)FindName(boxForAB);
						if (double.Parse(XtmpTextBox.Text) > globalVar.dVoltMaxLimit[num])
						{
							XtmpTextBox.Text = globalVar.dVoltMaxLimit[num].ToString();
							MessageBox.Show("Data out range...", "Entry Error", MessageBoxButton.OK, MessageBoxImage.Warning);
						}
						globalVar.sSimSetPsVolt[num] = XtmpTextBox.Text;
						dmCmd.QueryNumberFormat(XtmpTextBox.Text, out formatForLen);
						XtmpTextBox.Text = double.Parse(XtmpTextBox.Text).ToString(formatForLen);
					}
				}
			}
			catch (FormatException frmtEx)
			{
				// Only parse errors are reported here. Other exceptions, such as a failed name
				// lookup or an index outside the limit arrays, are not caught.
				MessageBox.Show(frmtEx.Message, "Format Error", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		/// <summary>
		/// Works like the voltage Return handler, but stores current values. Current entries are
		/// capped at their limit exactly, with no margin, in both single and dual boxes.
		/// </summary>
		private void txtCurrSet_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			dmCmd = new DisplayClass.displayMethods();

			try
			{
				if (e.Key == System.Windows.Input.Key.Return)
				{
					e.Handled = true;
					string formatForLen, boxForAB;
					int indexOfAChar, indexOfBChar, num;
					string strBox = (sender as TextBox).Name;
					indexOfAChar = strBox.IndexOf("A");
					indexOfBChar = strBox.IndexOf("B");
					if (indexOfAChar > 0 || indexOfBChar > 0)
                    {
						// Same suffix rule: a name ending in "2B" gives module 2, and box
						// pStxtCurrD2B is looked up.
						string strTmp = strBox.Substring(strBox.Length - 2);
						num = int.Parse(strTmp.Replace("A", "").Replace("B", ""));
						if (indexOfAChar > 0)
						{
							boxForAB = "pStxtCurrD" + num.ToString() + "A";
							TextBox AtmpTextBox = (TextBox)FindName(boxForAB);
							if (double.Parse(AtmpTextBox.Text) > globalVar.dCurrMaxLimitA[num])
							{
                                AtmpTextBox.Text = globalVar.dCurrMaxLimitA[num].ToString();
								MessageBox.Show("Entered current value out of range...", "Entry Error", MessageBoxButton.OK, MessageBoxImage.Warning);
							}
							globalVar.sSimSetPsCurrA[num] = AtmpTextBox.Text;
							dmCmd.QueryNumberFormat(AtmpTextBox.Text, out formatForLen);
							AtmpTextBox.Text = double.Parse(AtmpTextBox.Text).ToString(formatForLen);
						}
						if (indexOfBChar > 0)
						{
							boxForAB = "pStxtCurrD" + num.ToString() + "B";
							TextBox BtmpTextBox = (TextBox)FindName(boxForAB);
							if (double.Parse(BtmpTextBox.Text) > globalVar.dCurrMaxLimitB[num])
							{
								BtmpTextBox.Text = globalVar.dCurrMaxLimitB[num].ToString();
								MessageBox.Show("Entered current value out of range...", "Entry Error", MessageBoxButton.OK, MessageBoxImage.Warning);
							}
							globalVar.sSimSetPsCurrB[num] = BtmpTextBox.Text;
							dmCmd.QueryNumberFormat(BtmpTextBox.Text, out formatForLen);
							BtmpTextBox.Text = double.Parse(BtmpTextBox.Text).ToString(formatForLen);
						}
					}
                    else
                    {
						string strTmp = strBox.Substring(strBox.Length - 1);
						num = int.Parse(strTmp);
						boxForAB = "pStxtCurrS" + strTmp;
						TextBox XtmpTextBox = (TextBox)FindName(boxForAB);
						if (double.Parse(XtmpTextBox.Text) > (globalVar.dCurrMaxLimit[num]))
						{
							XtmpTextBox.Text = globalVar.dCurrMaxLimit[num].ToString();
							MessageBox.Show("Entered current value out of range...", "Entry Error", MessageBoxButton.OK, MessageBoxImage.Warning);
						}
						globalVar.sSimSetPsCurr[num] = XtmpTextBox.Text;
						dmCmd.QueryNumberFormat(XtmpTextBox.Text, out formatForLen);
						XtmpTextBox.Text = double.Parse(XtmpTextBox.Text).ToString(formatForLen);
					}
				}
			}
			catch (FormatException frmtEx)
			{
				MessageBox.Show(frmtEx.Message, "Format Error", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
        }

		/// <summary>
		/// Button version of the voltage entry. The button name must end with the same suffix as
		/// its box, so a name ending "1A" acts on pStxtVoltD1A, and a name ending "3" acts on
		/// pStxtVoltS3. The same 10% margin applies to dual boxes.
		/// </summary>
		private void pSbtnVoltSet_Click(object sender, RoutedEventArgs e)
		{
			dmCmd = new DisplayClass.displayMethods();
			int indexOfAChar, indexOfBChar, num;
			string formatForLen;
			string strBtn = (sender as Button).Name;
			indexOfAChar = strBtn.IndexOf("A");
			indexOfBChar = strBtn.IndexOf("B");

			try
			{
				// The A/B detection runs on the button's name rather than a box's, so no other
				// uppercase A or B may appear after the first character of a single-box button's
				// name.
				if (indexOfAChar > 0 || indexOfBChar > 0)
				{
					string strTmp = strBtn.Substring(strBtn.Length - 2);
					num = int.Parse(strTmp.Replace("A", "").Replace("B", ""));
					if (indexOfAChar > 0)
					{
						string boxForAB = "pStxtVoltD" + num.ToString() + "A";
						TextBox AtmpTextBox = (TextBox)FindName(boxForAB);
						if (double.Parse(AtmpTextBox.Text) > (globalVar.dVoltMaxLimitA[num] * 1.1))
						{
							AtmpTextBox.Text = (globalVar.dVoltMaxLimitA[num] * 1.1).ToString();
							MessageBox.Show("Entered voltage value out of range...", "Entry Error", MessageBoxButton.OK, MessageBoxImage.Warning);
						}
						globalVar.sSimSetPsVoltA[num] = AtmpTextBox.Text;
						dmCmd.QueryNumberFormat(AtmpTextBox.Text, out formatForLen);
						AtmpTextBox.Text = double.Parse(AtmpTextBox.Text).ToString(formatForLen);
					}
					if (indexOfBChar > 0)
					{
						string boxForAB = "pStxtVoltD" + num.ToString() + "B";
						TextBox BtmpTextBox = (TextBox)FindName(boxForAB);
						if (double.Parse(BtmpTextBox.Text) > (globalVar.dVoltMaxLimitB[num] * 1.1))
						{
							BtmpTextBox.Text = (globalVar.dVoltMaxLimitB[num] * 1.1).ToString();
							MessageBox.Show("Entered voltage value out of range...", "Entry Error", MessageBoxButton.OK, MessageBoxImage.Warning);
						}
						globalVar.sSimSetPsVoltB[num] = BtmpTextBox.Text;
						dmCmd.QueryNumberFormat(BtmpTextBox.Text, out formatForLen);
						BtmpTextBox.Text = double.Parse(BtmpTextBox.Text).ToString(formatForLen);
					}
				}
                else
                {
					string strTmp = strBtn.Substring(strBtn.Length - 1);
					num = int.Parse(strTmp);
					string boxForAB = "pStxtVoltS" + strTmp;
					TextBox XtmpTextBox = (TextBox)FindName(boxForAB);
					if (double.Parse(XtmpTextBox.Text) > globalVar.dVoltMaxLimit[num])
					{
						XtmpTextBox.Text = globalVar.dVoltMaxLimit[num].ToString();
						MessageBox.Show("Entered voltage value out of range...", "Entry Error", MessageBoxButton.OK, MessageBoxImage.Warning);
					}
					globalVar.sSimSetPsVolt[num] = XtmpTextBox.Text;
					dmCmd.QueryNumberFormat(XtmpTextBox.Text, out formatForLen);
					XtmpTextBox.Text = double.Parse(XtmpTextBox.Text).ToString(formatForLen);
				}
			}
			catch (FormatException frmtEx)
			{
				MessageBox.Show(frmtEx.Message, "Format Error", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		/// <summary>
		/// Button version of the current entry, with the same caps at the exact limit and the same
		/// name-suffix lookup as txtCurrSet_PreviewKeyDown.
		/// </summary>
		private void pSbtnCurrSet_Click(object sender, RoutedEventArgs e)
		{
			dmCmd = new DisplayClass.displayMethods();
			int indexOfAChar, indexOfBChar, num;
			string formatForLen;
			string strBtn = (sender as Button).Name;

			indexOfAChar = strBtn.IndexOf("A");
			indexOfBChar = strBtn.IndexOf("B");

			try
			{
				if (indexOfAChar > 0 || indexOfBChar > 0)
				{
					string strTmp = strBtn.Substring(strBtn.Length - 2);
					num = int.Parse(strTmp.Replace("A", "").Replace("B", ""));
					if (indexOfAChar > 0)
					{
						string boxForAB = "pStxtCurrD" + num.ToString() + "A";
						TextBox AtmpTextBox = (TextBox)FindName(boxForAB);
						if (double.Parse(AtmpTextBox.Text) > (globalVar.dCurrMaxLimitA[num]))
						{
							AtmpTextBox.Text = globalVar.dCurrMaxLimitA[num].ToString();
							MessageBox.Show("Data out range...", "Entry Error", MessageBoxButton.OK, MessageBoxImage.Warning);
						}
						globalVar.sSimSetPsCurrA[num] = AtmpTextBox.Text;
						dmCmd.QueryNumberFormat(AtmpTextBox.Text, out formatForLen);
						AtmpTextBox.Text = double.Parse(AtmpTextBox.Text).ToString(formatForLen);
					}
					if (indexOfBChar > 0)
					{
						string boxForAB = "pStxtCurrD" + num.ToString() + "B";
						TextBox BtmpTextBox = (TextBox)FindName(boxForAB);
						if (double.Parse(BtmpTextBox.Text) > (globalVar.dCurrMaxLimitB[num]))
						{
							BtmpTextBox.Text = globalVar.dCurrMaxLimitB[num].ToString();
							MessageBox.Show("Data out range...", "Entry Error", MessageBoxButton.OK, MessageBoxImage.Warning);
						}
						globalVar.sSimSetPsCurrB[num] = BtmpTextBox.Text;
						dmCmd.QueryNumberFormat(BtmpTextBox.Text, out formatForLen);
						BtmpTextBox.Text = double.Parse(BtmpTextBox.Text).ToString(formatForLen);
					}
				}
                else
                {
					string strTmp = strBtn.Substring(strBtn.Length - 1);
					num = int.Parse(strTmp);
					string boxForAB = "pStxtCurrS" + strTmp;
					TextBox XtmpTextBox = (TextBox)FindName(boxForAB);
					if (double.Parse(XtmpTextBox.Text) > (globalVar.dCurrMaxLimit[num]))
					{
						XtmpTextBox.Text = globalVar.dCurrMaxLimit[num].ToString();
						MessageBox.Show("Data out range...", "Entry Error", MessageBoxButton.OK, MessageBoxImage.Warning);
					}
					globalVar.sSimSetPsCurr[num] = XtmpTextBox.Text;
					dmCmd.QueryNumberFormat(XtmpTextBox.Text, out formatForLen);
					XtmpTextBox.Text = double.Parse(XtmpTextBox.Text).ToString(formatForLen);
				}
			}
			catch (FormatException frmtEx)
			{
				MessageBox.Show(frmtEx.Message, "Format Error", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		/// <summary>
		/// The power boxes take a CP set point for the active level. Return stores it capped at
		/// the module's power limit, as the volt and current set-point boxes do.
		/// </summary>
		private void txtPowerS_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// The level flag picks the target array: the Hr array when bLVLIsButtonPressed is set
			// for the module, the Lr array when it is not.
			int num = ModuleOfSender(sender);
			SetPowerEntry(sender as TextBox, e, num, globalVar.bLVLIsButtonPressed[num] ? globalVar.sSimCPSetPowerHr : globalVar.sSimCPSetPowerLr, globalVar.dPowerMaxLimit[num]);
		}

		// The A and B boxes end in the module digit plus the letter, e.g. "PstxtPowerD1A"
		private void txtPowerDA_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			string strBox = (sender as TextBox).Name;
			// Takes the one character before the trailing letter, so "PstxtPowerD1A" gives "1".
			int num = int.Parse(strBox.Substring(strBox.Length - 2, 1));
			SetPowerEntry(sender as TextBox, e, num, globalVar.bLVLIsButtonPressedA[num] ? globalVar.sSimCPSetPowerHrA : globalVar.sSimCPSetPowerLrA, globalVar.dPowerMaxLimitA[num]);
		}

		private void txtPowerDB_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			string strBox = (sender as TextBox).Name;
			int num = int.Parse(strBox.Substring(strBox.Length - 2, 1));
			// B boxes use the B level flag, B arrays and B power limit, the same way the A handler
			// uses its own.
			SetPowerEntry(sender as TextBox, e, num, globalVar.bLVLIsButtonPressedB[num] ? globalVar.sSimCPSetPowerHrB : globalVar.sSimCPSetPowerLrB, globalVar.dPowerMaxLimitB[num]);
		}

		/// <summary>
		/// Shared Return handler for all power boxes. Because arrays are passed by reference,
		/// writing sSetPower[num] updates whichever globalVar array the caller chose. Any other key
		/// returns before Handled is set, so normal typing reaches the box.
		/// </summary>
		private void SetPowerEntry(TextBox box, System.Windows.Input.KeyEventArgs e, int num, string[] sSetPower, double dLimit)
		{
			if (e.Key != System.Windows.Input.Key.Return)
				return;
			e.Handled = true;
			dmCmd = new DisplayClass.displayMethods();
			try
			{
				string formatForLen;
				// Power entries are capped at the limit exactly. A value of 150 against a limit of
				// 120 becomes "120" before it is stored.
				if (double.Parse(box.Text) > dLimit)
				{
					box.Text = dLimit.ToString();
					MessageBox.Show("Data out range...", "Entry Error", MessageBoxButton.OK, MessageBoxImage.Warning);
				}
				// As in the other entry handlers, the stored text is the value before
				// reformatting.
				sSetPower[num] = box.Text;
				dmCmd.QueryNumberFormat(box.Text, out formatForLen);
				box.Text = double.Parse(box.Text).ToString(formatForLen);
			}
			catch (FormatException frmtEx)
			{
				MessageBox.Show(frmtEx.Message, "Format Error", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		// A double click clears the clicked box for a new entry; many boxes share these handlers
		private void txtPowerS_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			(sender as TextBox).Clear();
		}

		private void txtPowerDA_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			(sender as TextBox).Clear();
		}

		private void txtPowerDB_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			(sender as TextBox).Clear();
		}

		private void txtSimPsVoltClear_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			(sender as TextBox).Clear();
		}

		private void txtSimPsCurrClear_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			(sender as TextBox).Clear();
		}

		/// <summary>
		/// Preset button handling procedure to show prog preset parameters for PRESet entry
		/// If GPIB then the results are queried and displayed, otherwise the user chosen results saved to the GUI vars
		/// </summary>
		private void btnPreset_Click(object sender, RoutedEventArgs e)
		{
			// The channel is taken from the last character of this button's name inside
			// pressPresetBtn.
			string btnName = (sender as Button).Name;

			pressPresetBtn(btnName);
		}

		/// <summary>
		/// Flips the load state of one module. It uses the bmCmd and wrCommand fields without
		/// creating them, so a caller must assign both first, as btnLOAD_Click does. SetProperChan
		/// runs before LOAD ON or LOAD OFF is written.
		/// </summary>
		private void UpdateLoadOp(int num)
		{
			bmCmd.ErrorQuery();
			bool isButtonPressed;
			string channel = num.ToString();
			SetProperChan(channel);

			// The stored flag, not the button's look, decides the direction. Off becomes on and on
			// becomes off, and the flag is updated before the command is sent.
			if (!(globalVar.bLdIsButtonPressed[num]))
			{
				globalVar.bLdIsButtonPressed[num] = true;
				wrCommand.WriteData(globalVar.iDeviceComm, "LOAD ON\n");
				isButtonPressed = true;
				SetChartingState(num, true);
				// The measurement timer is started when a load turns on. Turning a load off does
				// not stop it here.
				measurementTimer.Start();
			}
			else
			{
				globalVar.bLdIsButtonPressed[num] = false;
				wrCommand.WriteData(globalVar.iDeviceComm, "LOAD OFF\n");
				isButtonPressed = false;
				SetChartingState(num, false);
			}

			// An active load shows yellow with grey text, an inactive one dark grey with white
			// text. Modules outside 1 to 4 keep their current colours.
			if (num == 1)
			{
				if (isButtonPressed)
				{
					btnLOAD1.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffff00"));
					btnLOAD1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#a2a2a2"));
				}
				else
				{
					btnLOAD1.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#727272"));
					btnLOAD1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
				}
			}
			else if (num == 2)
			{
				if (isButtonPressed)
				{
					btnLOAD2.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffff00"));
					btnLOAD2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#a2a2a2"));
				}
				else
				{
					btnLOAD2.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#727272"));
					btnLOAD2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
				}
			}
			else if (num == 3)
			{
				if (isButtonPressed)
				{
					btnLOAD3.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffff00"));
					btnLOAD3.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#a2a2a2"));
				}
				else
				{
					btnLOAD3.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#727272"));
					btnLOAD3.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
				}
			}
			else if (num == 4)
			{
				if (isButtonPressed)
				{
					btnLOAD4.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffff00"));
					btnLOAD4.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#a2a2a2"));
				}
				else
				{
					btnLOAD4.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#727272"));
					btnLOAD4.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
				}
			}
			// Called for both directions, after the stored flag and the button colours have
			// changed.
			ShowOnEveryTab(num);
		}

		/// <summary>
		/// Handler for near-PN Load On/Off button.
		/// The on/off status of the Load is chaged upon button press.
		/// </summary>
		private void btnLOAD_Click(object sender, RoutedEventArgs e)
		{
			// Creates the helpers that UpdateLoadOp relies on. The channel comes from the last
			// character of the button name, so "btnLOAD2" gives 2.
			wrCommand = new procCommands();
			string strChannel = (sender as Button).Name;
			int channel = int.Parse(strChannel.Substring(strChannel.Length - 1));

			bmCmd = new BusClass.busMethods();
			bmCmd.SetRemote();

			// The coupled case covers a 3A with iAseriesCoupledAll set and any button except 4, or
			// a 3B with iBseriesCoupledAll set and any button. Modules 2 and 3 take module 1's
			// state, so all three flip to the same new state. For example, if module 1 is off, 2
			// and 3 are marked off and each call turns its module on. Module 4 is left alone, and
			// the pressed button's own number is not used in this case.
			if ((globalVar.sModelSeries == "3A" && globalVar.iAseriesCoupledAll == 1 && channel != 4) ||
				(globalVar.sModelSeries == "3B" && globalVar.iBseriesCoupledAll == 1))
			{
				// this repeats the LOAD state to all modules via calling UpdateLoadOp as that
				// function doesn't check coupled status as that must be the case at this point
				globalVar.bLdIsButtonPressed[2] = globalVar.bLdIsButtonPressed[1];
				globalVar.bLdIsButtonPressed[3] = globalVar.bLdIsButtonPressed[2];
				UpdateLoadOp(1);
				UpdateLoadOp(2);
				UpdateLoadOp(3);
			}
			else
				UpdateLoadOp(channel);
		}

		/// <summary>
		/// Sets the on/off status of the sense transistors of a module.
		/// Note: Only in 3B models can SENS state be changed - this is always false on 3A models
		/// </summary>
		private void setSenseState(int module, bool state)
		{
			// Selects the module, writes SENS ON or SENS OFF, and sets that module's LED to green
			// for on or light grey for off.
			wrCommand = new procCommands();
			SetProperChan(module.ToString());

			if (state)
				wrCommand.WriteData(globalVar.iDeviceComm, "SENS ON\n");
			else
				wrCommand.WriteData(globalVar.iDeviceComm, "SENS OFF\n");

			if (module == 1)
				ledSense1.Fill = state ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00b400")) : new SolidColorBrush((Color)ColorConverter.ConvertFromString("#c3c3c3"));
			else if (module == 2)
				ledSense2.Fill = state ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00b400")) : new SolidColorBrush((Color)ColorConverter.ConvertFromString("#c3c3c3"));
			else if (module == 3)
				ledSense3.Fill = state ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00b400")) : new SolidColorBrush((Color)ColorConverter.ConvertFromString("#c3c3c3"));
			else if (module == 4)
				ledSense4.Fill = state ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00b400")) : new SolidColorBrush((Color)ColorConverter.ConvertFromString("#c3c3c3"));
			// The tabs are refreshed before bSenseIsButtonPressed is updated on the next line, so
			// that refresh still sees the previous sense flag.
			ShowOnEveryTab(module);

			globalVar.bSenseIsButtonPressed[module] = state;
		}
	}
}
