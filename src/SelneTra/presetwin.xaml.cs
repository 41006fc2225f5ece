/*
 * Edits one preset's mode and high/low values and sends them to the device, using the shared
 * globalVar state for the channel, model series and port. Set parses both text boxes and maps the
 * combo choice to an operation code and a stored mode digit. It then writes the high value, the
 * low value and PRES OFF for either one channel or channels 1 to 3. Cancel sends PRES OFF without
 * saving, preceded by a CHAN command on 3A models. Pressing Enter in either box reformats its
 * number through the display helper.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SelneTra
{
    /// <summary>
    /// Interaction logic for PresetWin.xaml
    /// </summary>
    public partial class PresetWin : System.Windows.Window
    {
        CommClass.procCommands wrCommand;
        BusClass.busMethods bmCmd;
        DisplayClass.displayMethods dmCmd;
        GenericWin agCmd;
        RegClass.registryCall rrMethod;

        public PresetWin()
        {
            InitializeComponent();
        }
        
        private void CancelPreWin_Click(object sender, RoutedEventArgs e)
        {
            wrCommand = new CommClass.procCommands();

            if (globalVar.sModelSeries == "3A")
            {
                // On 3A models the preset channel is selected before preset mode is switched off,
                // e.g. iPresetWin 2 sends "CHAN 2\n" and then "PRES OFF\n".
                string cmd = "CHAN " + globalVar.iPresetWin.ToString() + "\n";
                wrCommand.WriteData(globalVar.iDeviceComm, cmd);
            }

            wrCommand.WriteData(globalVar.iDeviceComm, "PRES OFF\n");
            Close();
        }

        private void UpdatePresetValue(int num)
        {
            // The default holds only if the combo index is outside 0 to 2; then CC is sent but
            // sMode[num] keeps its old value.
            string op = "CC";
            // Both values are parsed first, so a bad one changes and sends nothing.
            float fHigh = float.Parse(txtPresetHigh.Text);
            float fLow = float.Parse(txtPresetLow.Text);

            wrCommand = new CommClass.procCommands();
            bmCmd = new BusClass.busMethods();

            // The stored mode digit does not follow the combo order: index 1 (LIN) stores "2" and
            // index 2 (CR) stores "1".
            if (comboBoxModeOp.SelectedIndex == 0)
            {
                op = "CC";
                globalVar.sMode[num] = "0";
            }
            else if (comboBoxModeOp.SelectedIndex == 1)
            {
                op = "LIN";
                globalVar.sMode[num] = "2";
            }
            else if (comboBoxModeOp.SelectedIndex == 2)
            {
                op = "CR";
                globalVar.sMode[num] = "1";
            }

            // A third argument of 1 carries the high value and 0 the low one.
            bmCmd.SetCurrentState(num.ToString(), op, 1, fHigh);
            bmCmd.SetCurrentState(num.ToString(), op, 0, fLow);
            // PRES OFF is sent after every channel, so a coupled Set sends it three times.
            wrCommand.WriteData(globalVar.iDeviceComm, "PRES OFF\n");
        }

        private void SetPreWin_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // A coupled 3A still sets preset window 4 on its own, while a coupled 3B sets
                // channels 1 to 3 whatever iPresetWin is.
                if ((globalVar.sModelSeries == "3A" && globalVar.iAseriesCoupledAll == 1 && globalVar.iPresetWin != 4) ||
                    (globalVar.sModelSeries == "3B" && globalVar.iBseriesCoupledAll == 1))
                {
                    // Every call parses the same two boxes, so bad text makes the first call throw
                    // before anything is sent to any channel.
                    UpdatePresetValue(1);
                    UpdatePresetValue(2);
                    UpdatePresetValue(3);
                }
                else
                {
                    UpdatePresetValue(globalVar.iPresetWin);
                }
            }
            catch (FormatException ex)
            {
                // Empty or non-numeric text: nothing was sent and the window stays open.
                MessageBox.Show(ex.Message, "Format Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void txtPresetLow_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            dmCmd = new DisplayClass.displayMethods();

            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                string sFormat;
                double dValue;
                // Text that is not a number stays as typed, and Set reports it
                if (!double.TryParse(txtPresetLow.Text, out dValue))
                    return;
                // The format is looked up from the value's own text and then applied to the parsed
                // double, so the box shows the number as the display helper formats it.
                dmCmd.QueryNumberFormat(dValue.ToString(), out sFormat);
                txtPresetLow.Text = dValue.ToString(sFormat);
            }
        }

        private void txtPresetHigh_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            dmCmd = new DisplayClass.displayMethods();

            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                string sFormat;
                double dValue;
                // Text that is not a number stays as typed, and Set reports it
                if (!double.TryParse(txtPresetHigh.Text, out dValue))
                    return;
                // The high box is reformatted the same way as the low box.
                dmCmd.QueryNumberFormat(dValue.ToString(), out sFormat);
                txtPresetHigh.Text = dValue.ToString(sFormat);
            }
        }
    }
}
