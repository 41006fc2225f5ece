/*
 * Builds modal dialogs in code for one load module: one for voltage, current, power and VA limits,
 * and one for CC, CR and LIN step sizes. A query method creates a new GenericWin and fills its
 * boxes from the instrument or from saved settings. It registers the boxes and buttons under names
 * ending in the module string, wires them to the new window's own handlers, and blocks in
 * ShowDialog. The update handlers then run on that new window. They recover the module from the
 * clicked button's name, find the boxes by the same names, send or store the values, and close.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SelneTra
{
    //Class w/members and methods for generic window management
    public partial class GenericWin : Window
    {
        
        //Variables for generic window management
        private CommClass.procCommands wrCommand { get; set; }
        private MainTab amCmd { get; set; }
        /// <summary>
        /// Assigned only in QueryResSettings, just before getRegResolution is called on it with the
        /// module string.
        /// </summary>
        private RegClass.registryCall rrMethod { get; set; }
        /// <summary>
        /// Every method that uses this assigns a new displayMethods to it first, so nothing kept
        /// here carries from one call to the next. QueryChannel and QueryNumberFormat are reached
        /// through it.
        /// </summary>
        private DisplayClass.displayMethods dmCmd { get; set; }

        /// <summary>
        /// Each dialog is an instance made by QueryLimitSettings or QueryResSettings. That method
        /// then replaces the Content loaded by InitializeComponent with a layout built in code, and
        /// sets size, style and position before showing it.
        /// </summary>
        public GenericWin()
        {
            InitializeComponent();
        }

        //Cancel action, multi-purpose close window
        public void xBtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes only the dialog whose Cancel was clicked. No box is read and nothing is sent
            // or saved, and the query method that opened the dialog returns from its ShowDialog
            // call.
            Close();
        }


        /// <summary>
        /// Wired to the Update button of a dialog built by QueryResSettings, so it runs on that
        /// dialog. It turns the button's name into a channel index and a module suffix, and reads
        /// the CC, CR and LIN boxes carrying that suffix. It stores their numbers in globalVar at
        /// that index, saves each under ModuleResolution plus the suffix, and closes.
        /// </summary>
        public void UpdateResSettings_Click(object sender, RoutedEventArgs e)
        {
            // The sender is the Update button, named xResOk followed by the module. If the sender
            // were not a Button, the as cast would give null and reading Name would throw.
            string btnName = (sender as Button).Name;
           
            int chanNum;
            string slotStr;

            wrCommand = new CommClass.procCommands();
            dmCmd = new DisplayClass.displayMethods();


            //Get slot number from button
            dmCmd.QueryChannel(btnName, out chanNum, out slotStr);
            // These must equal the names QueryResSettings gave the boxes, the same prefixes
            // followed by the module string. For module 2 the CC box is xTxtCCmode2, so slotStr
            // has to come back from QueryChannel as that same module string.
            string ccText = "xTxtCCmode" + slotStr;
            string crText = "xTxtCRmode" + slotStr;
            string linText = "xTxtLINmode" + slotStr;

            //Identify controls by name on this window
            TextBox ccControl = (TextBox)this.FindName(ccText);
            // FindName searches the name scope that QueryResSettings filled with RegisterName on
            // this same window. A name that was never registered yields null, and reading Text on
            // it below throws NullReferenceException, which is not a FormatException.
            TextBox crControl = (TextBox)this.FindName(crText);
            TextBox linControl = (TextBox)this.FindName(linText);



            //Set global values
            try
            {
                // The three parses run in order and each result is stored at once. If CC parses
                // but CR does not, dCCresolution[chanNum] already holds the new number while the
                // saved settings are untouched. Double.Parse reads with the current culture, the
                // same culture ToString writes with when the values are saved below.
                globalVar.dCCresolution[chanNum] = Double.Parse(ccControl.Text);
                globalVar.dCRresolution[chanNum] = Double.Parse(crControl.Text);
                globalVar.dLINresolution[chanNum] = Double.Parse(linControl.Text);
            }
            catch (FormatException ex)
            {
                // Nothing is saved and the dialog stays open with the text as typed.
                MessageBox.Show(ex.Message, "Format Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            //Write global values to registry
            string paraKeyA = "ModuleResolution" + slotStr;
            // Value names end in the suffix as well, so with slotStr 2 all three land under key
            // ModuleResolution2 as dCCresolution2, dCRresolution2 and dLINresolution2. Each is
            // written from the globalVar entry just stored, not from the box text, so the saved
            // form is ToString of the parsed double.
            string paraKeyB = "dCCresolution" + slotStr;
            RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dCCresolution[chanNum].ToString());
            
            paraKeyB = "dCRresolution" + slotStr;
            RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dCRresolution[chanNum].ToString());
            
            paraKeyB = "dLINresolution" + slotStr;
            RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dLINresolution[chanNum].ToString());

            // Reached only after all three parses and saves. Closing ends the ShowDialog call in
            // QueryResSettings.
            Close();
        }


        public void xShortContTime_Click(object sender, RoutedEventArgs e)
        {

        }

        //Update N and G limit settings in loads
        private void UpdateLimitSettings(int slot, string module)
        {
            // Each name must match a text box created in QueryLimitSettings: voltage, current,
            // power and VA, each high and low.
            string voltHiName = "xTxtVoltHi" + module;
            // Built from the module string passed in; with module 1 the eight names run from
            // xTxtVoltHi1 to xTxtVALo1.
            string voltLoName = "xTxtVoltLo" + module;
            string currHiName = "xTxtCurrHi" + module;
            string currLoName = "xTxtCurrLo" + module;
            string powerHiName = "xTxtPowerHi" + module;
            string powerLoName = "xTxtPowerLo" + module;
            string vaHiName = "xTxtVAHi" + module;
            string vaLoName = "xTxtVALo" + module;

            // Each lookup relies on the RegisterName calls QueryLimitSettings made on this same
            // window. A name not found gives null, and the first Text read on it throws
            // NullReferenceException, which UpdateLimitSettings_Click does not catch.
            TextBox vHiControl = (TextBox)this.FindName(voltHiName);
            TextBox vLoControl = (TextBox)this.FindName(voltLoName);
            TextBox iHiControl = (TextBox)this.FindName(currHiName);
            TextBox iLoControl = (TextBox)this.FindName(currLoName);
            TextBox pHiControl = (TextBox)this.FindName(powerHiName);
            TextBox pLoControl = (TextBox)this.FindName(powerLoName);
            TextBox pvHiControl = (TextBox)this.FindName(vaHiName);
            TextBox pvLoControl = (TextBox)this.FindName(vaLoName);
           

            // A positive iInterfaceBus takes the instrument path: the box texts are sent as
            // commands and nothing is parsed, stored in globalVar or saved. Zero or a negative
            // value takes the else branch, which parses, stores and saves instead. This method
            // uses wrCommand without creating it, so the caller must assign it first.
            if (globalVar.iInterfaceBus > 0)
            {
               
                // Only the 3A series is sent a CHAN command naming the module before the limits.
                // Every other series gets the eight LIM commands with no channel selection. The
                // string comparison is ordinal and case-sensitive, so 3a would not match.
                if (globalVar.sModelSeries == "3A")
                {
                    wrCommand.WriteData(globalVar.iDeviceComm, "CHAN " + module + "\n");
                }
                // Text goes out exactly as typed, each command ended by a line feed. With 55.5 in
                // the voltage-high box the line sent is LIM:VOLT:HIGH 55.5 followed by the line
                // feed. No Double.Parse runs on this path, so a non-numeric box raises no
                // FormatException here.
                wrCommand.WriteData(globalVar.iDeviceComm, "LIM:VOLT:HIGH " + vHiControl.Text + "\n");
                wrCommand.WriteData(globalVar.iDeviceComm, "LIM:VOLT:LOW " + vLoControl.Text + "\n");
                wrCommand.WriteData(globalVar.iDeviceComm, "LIM:CURR:HIGH " + iHiControl.Text + "\n");
                wrCommand.WriteData(globalVar.iDeviceComm, "LIM:CURR:LOW " + iLoControl.Text + "\n");
                wrCommand.WriteData(globalVar.iDeviceComm, "LIM:POW:HIGH " + pHiControl.Text + "\n");
                wrCommand.WriteData(globalVar.iDeviceComm, "LIM:POW:LOW " + pLoControl.Text + "\n");
                wrCommand.WriteData(globalVar.iDeviceComm, "LIM:VA:HIGH " + pvHiControl.Text + "\n");
                wrCommand.WriteData(globalVar.iDeviceComm, "LIM:VA:LOW " + pvLoControl.Text + "\n");
               

            }
            else
            {
                // Parsed values go straight into the globalVar arrays at index slot, one at a
                // time. If the current-low box holds text that does not parse, the two voltage
                // entries and current high already hold new values and the rest keep their old
                // ones. The FormatException then leaves before any registry write.
                globalVar.dNGLimitVoltHigh[slot] = Double.Parse(vHiControl.Text);
                globalVar.dNGLimitVoltLow[slot] = Double.Parse(vLoControl.Text);
                globalVar.dNGLimitCurrHigh[slot] = Double.Parse(iHiControl.Text);
                globalVar.dNGLimitCurrLow[slot] = Double.Parse(iLoControl.Text);
                globalVar.dNGLimitPowerHigh[slot] = Double.Parse(pHiControl.Text);
                globalVar.dNGLimitPowerLow[slot] = Double.Parse(pLoControl.Text);
                globalVar.dNGLimitAppPowerHigh[slot] = Double.Parse(pvHiControl.Text);
                globalVar.dNGLimitAppPowerLow[slot] = Double.Parse(pvLoControl.Text);

                //Set and save registry values
                string paraKeyA = "NGLimits" + module;
                // Key and value names both end in the module string. With module 1 every value
                // goes under key NGLimits1, the first as NGLimitVoltHigh1. QueryLimitSettings
                // reads these same names back, each with a default string as its third argument.
                string paraKeyB = "NGLimitVoltHigh" + module;
                RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitVoltHigh[slot].ToString());
                paraKeyB = "NGLimitVoltLow" + module;
                RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitVoltLow[slot].ToString());
                paraKeyB = "NGLimitCurrHigh" + module;
                RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitCurrHigh[slot].ToString());
                paraKeyB = "NGLimitCurrLow" + module;
                RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitCurrLow[slot].ToString());
                paraKeyB = "NGLimitPowerHigh" + module;
                RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitPowerHigh[slot].ToString());
                paraKeyB = "NGLimitPowerLow" + module;
                RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitPowerLow[slot].ToString());
                paraKeyB = "NGLimitAppPowerHigh" + module;
                RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitAppPowerHigh[slot].ToString());
                paraKeyB = "NGLimitAppPowerLow" + module;
                RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitAppPowerLow[slot].ToString());
         
                //Check coupled mode
                if (globalVar.iAseriesCoupledAll == 1 || globalVar.iBseriesCoupledAll == 1)
                {
                    // When either series is coupled, the same eight texts are also written to
                    // slots 2 and 3 under modules 2 and 3, after the block above saved them under
                    // the incoming slot. An update from module 1 thus writes NGLimits1, NGLimits2
                    // and NGLimits3 with identical values, and one from module 2 writes slot 2
                    // twice. Reassigning the parameters changes only this method's copies.
                    slot = 2;
                    module = "2";

                    // The same texts are parsed again with the same culture, giving the same
                    // numbers as the first block. Since that block already parsed them, these
                    // lines raise no FormatException.
                    globalVar.dNGLimitVoltHigh[slot] = Double.Parse(vHiControl.Text);
                    globalVar.dNGLimitVoltLow[slot] = Double.Parse(vLoControl.Text);
                    globalVar.dNGLimitCurrHigh[slot] = Double.Parse(iHiControl.Text);
                    globalVar.dNGLimitCurrLow[slot] = Double.Parse(iLoControl.Text);
                    globalVar.dNGLimitPowerHigh[slot] = Double.Parse(pHiControl.Text);
                    globalVar.dNGLimitPowerLow[slot] = Double.Parse(pLoControl.Text);
                    globalVar.dNGLimitAppPowerHigh[slot] = Double.Parse(pvHiControl.Text);
                    globalVar.dNGLimitAppPowerLow[slot] = Double.Parse(pvLoControl.Text);

                    paraKeyA = "NGLimits" + module;
                    paraKeyB = "NGLimitVoltHigh" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitVoltHigh[slot].ToString());
                    paraKeyB = "NGLimitVoltLow" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitVoltLow[slot].ToString());
                    paraKeyB = "NGLimitCurrHigh" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitCurrHigh[slot].ToString());
                    paraKeyB = "NGLimitCurrLow" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitCurrLow[slot].ToString());
                    paraKeyB = "NGLimitPowerHigh" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitPowerHigh[slot].ToString());
                    paraKeyB = "NGLimitPowerLow" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitPowerLow[slot].ToString());
                    paraKeyB = "NGLimitAppPowerHigh" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitAppPowerHigh[slot].ToString());
                    paraKeyB = "NGLimitAppPowerLow" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitAppPowerLow[slot].ToString());


                    // Slot 3 repeats the slot 2 steps under key NGLimits3. The instrument path
                    // above sends only the one module's commands and has no coupled copy.
                    slot = 3;
                    module = "3";

                    globalVar.dNGLimitVoltHigh[slot] = Double.Parse(vHiControl.Text);
                    globalVar.dNGLimitVoltLow[slot] = Double.Parse(vLoControl.Text);
                    globalVar.dNGLimitCurrHigh[slot] = Double.Parse(iHiControl.Text);
                    globalVar.dNGLimitCurrLow[slot] = Double.Parse(iLoControl.Text);
                    globalVar.dNGLimitPowerHigh[slot] = Double.Parse(pHiControl.Text);
                    globalVar.dNGLimitPowerLow[slot] = Double.Parse(pLoControl.Text);
                    globalVar.dNGLimitAppPowerHigh[slot] = Double.Parse(pvHiControl.Text);
                    globalVar.dNGLimitAppPowerLow[slot] = Double.Parse(pvLoControl.Text);

                    paraKeyA = "NGLimits" + module;
                    paraKeyB = "NGLimitVoltHigh" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitVoltHigh[slot].ToString());
                    paraKeyB = "NGLimitVoltLow" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitVoltLow[slot].ToString());
                    paraKeyB = "NGLimitCurrHigh" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitCurrHigh[slot].ToString());
                    paraKeyB = "NGLimitCurrLow" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitCurrLow[slot].ToString());
                    paraKeyB = "NGLimitPowerHigh" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitPowerHigh[slot].ToString());
                    paraKeyB = "NGLimitPowerLow" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitPowerLow[slot].ToString());
                    paraKeyB = "NGLimitAppPowerHigh" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitAppPowerHigh[slot].ToString());
                    paraKeyB = "NGLimitAppPowerLow" + module;
                    RegClass.registryCall.SaveSetting(paraKeyA, paraKeyB, globalVar.dNGLimitAppPowerLow[slot].ToString());
                }
            }
            return;
        }

        //Update N and G limit settings in loads
        public void UpdateLimitSettings_Click(object sender, RoutedEventArgs e)
        {

            // The clicked button is the Update button that QueryLimitSettings named xLimitOk plus
            // the module. QueryChannel turns that name into the channel index and module string
            // given to UpdateLimitSettings.
            string btnName = (sender as Button).Name;

            int chanNum;
            string slotStr;

            // UpdateLimitSettings calls wrCommand without creating it. On this freshly built
            // dialog it is null until this line, so dropping the line would make the instrument
            // path throw NullReferenceException.
            wrCommand = new CommClass.procCommands();
            dmCmd = new DisplayClass.displayMethods();

            //Get slot number from button
            dmCmd.QueryChannel(btnName, out chanNum, out slotStr);
   
            try
            {
                // Close runs only when UpdateLimitSettings returns normally. Only FormatException
                // is caught below; any other exception type propagates out of this handler.
                UpdateLimitSettings(chanNum, slotStr);
                Close();
            }
            catch (FormatException ex)
            {
                // A limit that does not parse keeps the dialog open with the text as typed.
                MessageBox.Show(ex.Message, "Format Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }


        //Catch enter key press on textboxes
        private void TextBoxEnterPressed_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            string formatStr;

            // Attached to every value box in both dialogs. The sender's Name is used to fetch the
            // box again through this window's name scope. That works because the query method
            // registered each box on this same window and wired this handler of that window.
            string textboxname = (sender as TextBox).Name;
            dmCmd = new DisplayClass.displayMethods();

            //Identify the textbox object
            TextBox textBoxControl = (TextBox)this.FindName(textboxname);


            //Check if enter was pressed
            try
            {
                // Only Enter is acted on; other keys reach the box as usual. Marking Enter handled
                // in the preview stage stops the key from going on to the box and its parents.
                if (e.Key == Key.Enter)
                {
                    e.Handled = true;
                    // The format is picked from the text as typed, then the text is parsed and
                    // rewritten with it, so the box shows the number in that format. Nothing is
                    // sent or saved until Update is clicked. Text that does not parse throws
                    // before Text is assigned, so the box keeps what the user typed.
                    dmCmd.QueryNumberFormat(textBoxControl.Text,out formatStr);
                    textBoxControl.Text = Double.Parse(textBoxControl.Text).ToString(formatStr);
                }
            }
            catch (FormatException ex)
            {
                // Handled was set before the parse, so a failed Enter still does not reach the
                // box.
                MessageBox.Show(ex.Message, "Format Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);

            }
        }



        public void UpdateShortSettings_Click(object sender, RoutedEventArgs e)
        {

         
        }

        public void UpdateOPPsettings_Click(object sender, RoutedEventArgs e)
        {

           
        }

        public void UpdateOCPsettings_Click(object sender, RoutedEventArgs e)
        {

           
        }

        public void UpdateDYNsettings_Click(object sender, RoutedEventArgs e)
        {

            
        }
        public void UpdateConfigSettings_Click(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// Wired to MouseLeftButtonDown of each dialog built here. Those dialogs use
        /// WindowStyle.None and have no title bar, so this lets a press anywhere on the window drag
        /// it. DragMove needs the left button to be down, which that event ensures.
        /// </summary>
        public void ConfigWinMove(object sender, MouseEventArgs e)
        {
            DragMove();
        }

         //Prevent action from cancel button on enter since it is default for Windows apps
        private void btn_closeWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter is swallowed; other keys, Space among them, still reach the button.
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
            }

        }

        private void btn_closeWindow_Click(object sender, RoutedEventArgs e)
        {
           // Environment.Exit ends the whole process with exit code 0, not just this window, so
           // every other open window goes with it.
           Environment.Exit(0);
        }

       

        public void QueryConfigSettings(string module)
        {
           

          
        }

         

        //Query and populate limit settings
        public void QueryLimitSettings(string module)
        {
            //Window layout parameters
            GenericWin childWin = new GenericWin();
           

            //Preset temp variables
            string lcVoltHi = "0";
            // Each of the eight limit strings is reassigned by whichever branch runs below. lcNG
            // is read only on the instrument path.
            string lcVoltLo = "0";
            string lcCurrHi = "0";
            string lcCurrLo = "0";
            string lcPowerHi = "0";
            string lcPowerLo = "0";
            string lcPowerViHi = "0";
            string lcPowerViLo = "0";
            string lcNG = "0";
            string formatStr;

            //Define nested registry & communication methods
            dmCmd = new DisplayClass.displayMethods();
            // These are set on the window this method is called on, not on childWin. The dialog's
            // own handlers create their own instances when its buttons are clicked.
            wrCommand = new CommClass.procCommands();
                
            //Get slot number from button
            int chanNum;
            string setKeyStr;
            string lcKeyStr;
            // Here QueryChannel is given the module string itself rather than a button name. The
            // chanNum it yields indexes the globalVar arrays on the instrument path and picks the
            // dialog position at the end.
            dmCmd.QueryChannel(module, out chanNum, out setKeyStr);


            // With a positive iInterfaceBus the limits are read live from the instrument and also
            // copied into globalVar. Otherwise they come from saved settings, and the globalVar
            // limit arrays are left as they are; only the boxes get the values.
            if (globalVar.iInterfaceBus > 0)
            {
                if (globalVar.sModelSeries == "3A")
                {
                    // As in UpdateLimitSettings, only the 3A series is sent the CHAN selection
                    // before the queries.
                    wrCommand.WriteData(globalVar.iDeviceComm, "CHAN " + module + "\n");
                }
                // Each reply is used twice: parsed into globalVar at chanNum, and kept as the raw
                // string that later fills the box. A reply that is not a number throws
                // FormatException out of this method before the dialog is built or shown.
                // Double.Parse's default style accepts leading and trailing white space, so a
                // trailing line break in a reply still parses.
                lcVoltHi = wrCommand.QueryData(globalVar.iDeviceComm, "LIM:VOLT:HIGH?\n");
                globalVar.dNGLimitVoltHigh[chanNum] = Double.Parse(lcVoltHi);
                lcVoltLo = wrCommand.QueryData(globalVar.iDeviceComm, "LIM:VOLT:LOW?\n");
                globalVar.dNGLimitVoltLow[chanNum] = Double.Parse(lcVoltLo);
                lcCurrHi = wrCommand.QueryData(globalVar.iDeviceComm, "LIM:CURR:HIGH?\n");
                globalVar.dNGLimitCurrHigh[chanNum] = Double.Parse(lcCurrHi);
                lcCurrLo = wrCommand.QueryData(globalVar.iDeviceComm, "LIM:CURR:LOW?\n");
                globalVar.dNGLimitCurrLow[chanNum] = Double.Parse(lcCurrLo);
                lcPowerHi = wrCommand.QueryData(globalVar.iDeviceComm, "LIM:POW:HIGH?\n");
                globalVar.dNGLimitPowerHigh[chanNum] = Double.Parse(lcPowerHi);
                lcPowerLo = wrCommand.QueryData(globalVar.iDeviceComm, "LIM:POW:LOW?\n");
                globalVar.dNGLimitPowerLow[chanNum] = Double.Parse(lcPowerLo);
                lcPowerViHi = wrCommand.QueryData(globalVar.iDeviceComm, "LIM:VA:HIGH?\n");
                globalVar.dNGLimitAppPowerHigh[chanNum] = Double.Parse(lcPowerViHi);
                lcPowerViLo = wrCommand.QueryData(globalVar.iDeviceComm, "LIM:VA:LOW?\n");
                globalVar.dNGLimitAppPowerLow[chanNum] = Double.Parse(lcPowerViLo);
                // The NG state is parsed as an integer into iNGLimitState. None of this dialog's
                // boxes shows it.
                lcNG = wrCommand.QueryData(globalVar.iDeviceComm, "NG?\n");
                globalVar.iNGLimitState[chanNum] = Int32.Parse(lcNG);

            }
            //Retrieve stored G and N limit settings
            else
            {

                // Reads under NGLimits plus the module, the key UpdateLimitSettings saves to. The
                // third argument of each call is a default string: 60.0 for voltage high, 4.0 for
                // current high, 300.0 for both power highs, and 0.0 for every low.
                lcKeyStr = "NGLimits" + module;

                lcVoltHi = RegClass.registryCall.GetSetting(lcKeyStr, "NGLimitVoltHigh" + module, "60.0");
                lcVoltLo = RegClass.registryCall.GetSetting(lcKeyStr, "NGLimitVoltLow" + module, "0.0");
                lcCurrHi = RegClass.registryCall.GetSetting(lcKeyStr, "NGLimitCurrHigh" + module, "4.0");
                lcCurrLo = RegClass.registryCall.GetSetting(lcKeyStr, "NGLimitCurrLow" + module, "0.0");
                lcPowerHi = RegClass.registryCall.GetSetting(lcKeyStr, "NGLimitPowerHigh" + module, "300.0");
                lcPowerLo = RegClass.registryCall.GetSetting(lcKeyStr, "NGLimitPowerLow" + module, "0.0");
                lcPowerViHi = RegClass.registryCall.GetSetting(lcKeyStr, "NGLimitAppPowerHigh" + module, "300.0");
                lcPowerViLo = RegClass.registryCall.GetSetting(lcKeyStr, "NGLimitAppPowerLow" + module, "0.0");
            }

            //Define window layout
            childWin.AllowsTransparency = true;
            // WindowStyle.None removes the system title bar, and ConfigWinMove supplies dragging
            // instead. AllowsTransparency, set just above, is only allowed with WindowStyle.None,
            // and both must be set before the window is shown.
            childWin.WindowStyle = WindowStyle.None;
            childWin.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#cacac3"));
            childWin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            childWin.ResizeMode = ResizeMode.NoResize;
            // The 378-pixel height holds eight rows whose tops run from 40 to 285 in steps of 35,
            // plus the buttons at 335 with a height of 30.
            childWin.Width = 229;
            childWin.Height = 378;
            // The handler belongs to childWin, so a drag moves the dialog rather than the window
            // that built it.
            childWin.MouseLeftButtonDown += new MouseButtonEventHandler(childWin.ConfigWinMove);

            // Create the elements and set their properties.
            Label lblTitle = new Label();
            lblTitle.Name = "GenericWinTitle";
            // Only the 3A series names the module in the title; other series show just Limits.
            if (globalVar.sModelSeries == "3A")
            {
                lblTitle.Content = "Limits - Module " + module;
            }
            else
            {
                lblTitle.Content = "Limits";
            }
            lblTitle.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            lblTitle.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            lblTitle.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            lblTitle.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            lblTitle.Width = 235;
            lblTitle.Height = 28;
            lblTitle.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            lblTitle.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            lblTitle.FontWeight = FontWeights.Bold;


            //window outside line
            Rectangle outsideRect = new Rectangle();
            outsideRect.Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#b2b2af"));
            outsideRect.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#b2b2af"));
            // Starts 33 pixels down, just under the 28-pixel title. It sits behind the controls
            // because it is added to LayoutGrid before WindowGrid.
            outsideRect.Margin = new Thickness(0.0, 33.0, 0.0, 0.0);
            outsideRect.StrokeThickness = 10;
            outsideRect.HorizontalAlignment = HorizontalAlignment.Center;
            outsideRect.VerticalAlignment = VerticalAlignment.Top;
            outsideRect.RadiusX = 5;
            outsideRect.RadiusY = 5;
            outsideRect.Height = 339;
            outsideRect.Width = 219;


            // Every row follows one pattern: a label at left 14 and a bordered box at left 96,
            // sharing a top margin. The top grows by 35 per row: 40 for voltage high, 75 for
            // voltage low, and so on to 285 for VA low.
            Label X = new Label();
            X.Content = "VOLT Hi (V)";
            X.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            X.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            X.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            X.Margin = new Thickness(14.0, 40.0, 0.0, 0.0);
            X.Width = 90;
            X.Height = 28;
            X.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
            X.FontWeight = FontWeights.Bold;

            // Create the X textbox control.
            TextBox controlX = new TextBox();
            // This name must match the one UpdateLimitSettings builds, xTxtVoltHi plus the module
            // string, or FindName there returns null. WPF validates element names, so the module
            // string may only hold characters allowed in a name.
            controlX.Name = "xTxtVoltHi" + module;
            controlX.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            controlX.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            controlX.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            controlX.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            controlX.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlX.Width = 100;
            controlX.Height = 30;
            controlX.TextWrapping = System.Windows.TextWrapping.NoWrap;
            // The format is picked from the string before parsing, and the parsed number is then
            // shown with it. QueryNumberFormat sees the raw reply or saved text, not the number.
            dmCmd.QueryNumberFormat(lcVoltHi, out formatStr);
            // On the saved-settings path this is the first parse of the string. An unparsable
            // saved value therefore throws FormatException here, and the dialog is not shown. On
            // the instrument path the same text was already parsed above.
            controlX.Text = Double.Parse(lcVoltHi).ToString(formatStr);
            controlX.FontFamily = new System.Windows.Media.FontFamily("Arial");
            controlX.FontSize = 20;
            controlX.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlX.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlX.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            controlX.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));

            // Subscribed to childWin's handler, so its FindName searches the child's name scope,
            // where RegisterName below puts this box.
            controlX.PreviewKeyDown += new KeyEventHandler(childWin.TextBoxEnterPressed_PreviewKeyDown);

             //Create rectangle/border around textbox
            Border Xborder = new Border();
            Xborder.Padding = new Thickness(1.0, 1.0, 1.0, 1.0);
            Xborder.CornerRadius = new CornerRadius(5.0);
            Xborder.BorderThickness = new Thickness(1.0, 1.0, 1.0, 1.0);
            Xborder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            Xborder.SnapsToDevicePixels = true;
            Xborder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            // The border carries the row position; the box inside it has zero margin and is placed
            // as the border's Child.
            Xborder.Margin = new Thickness(96.0, 40.0, 0.0, 0.0);
            Xborder.Width = 100;
            Xborder.Height = 33;
            Xborder.VerticalAlignment = VerticalAlignment.Top;
            Xborder.HorizontalAlignment = HorizontalAlignment.Center;
            Xborder.Child = controlX;


            Label Y = new Label();
            Y.Content = "VOLT Lo (V)";
            Y.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            Y.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            Y.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            Y.Margin = new Thickness(14.0, 75.0, 0.0, 0.0);
            Y.Width = 90;
            Y.Height = 28;
            Y.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
            Y.FontWeight = FontWeights.Bold;

            // Create the Y textbox control.
            TextBox controlY = new TextBox();
            // The voltage-low box; its name pairs with the LIM:VOLT:LOW command and the
            // dNGLimitVoltLow entry in UpdateLimitSettings.
            controlY.Name = "xTxtVoltLo" + module;
            controlY.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            controlY.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            controlY.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            controlY.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            controlY.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlY.Width = 100;
            controlY.Height = 30;
            controlY.TextWrapping = System.Windows.TextWrapping.NoWrap;
            dmCmd.QueryNumberFormat(lcVoltLo, out formatStr);
            controlY.Text = Double.Parse(lcVoltLo).ToString(formatStr); 
            controlY.FontFamily = new System.Windows.Media.FontFamily("Arial");
            controlY.FontSize = 20;
            controlY.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlY.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlY.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            controlY.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlY.PreviewKeyDown += new KeyEventHandler(childWin.TextBoxEnterPressed_PreviewKeyDown);

            //Create rectangle/border around textbox
            Border Yborder = new Border();
            Yborder.Padding = new Thickness(1.0, 1.0, 1.0, 1.0);
            Yborder.CornerRadius = new CornerRadius(5.0);
            Yborder.BorderThickness = new Thickness(1.0, 1.0, 1.0, 1.0);
            Yborder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            Yborder.SnapsToDevicePixels = true;
            Yborder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            Yborder.Margin = new Thickness(96.0, 75.0, 0.0, 0.0);
            Yborder.Width = 100;
            Yborder.Height = 33;
            Yborder.VerticalAlignment = VerticalAlignment.Top;
            Yborder.HorizontalAlignment = HorizontalAlignment.Center;
            Yborder.Child = controlY;


            Label Z = new Label();
            Z.Content = "Current Hi (A)";
            Z.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            Z.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            Z.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            Z.Margin = new Thickness(14.0, 110.0, 0.0, 0.0);
            Z.Width = 90;
            Z.Height = 28;
            Z.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
            Z.FontWeight = FontWeights.Bold;
            
            // Create the Z textbox control.
            TextBox controlZ = new TextBox();
            // The current-high box, named for the lookup that UpdateLimitSettings sends as
            // LIM:CURR:HIGH or stores in dNGLimitCurrHigh.
            controlZ.Name = "xTxtCurrHi" + module;
            controlZ.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            controlZ.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            controlZ.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            controlZ.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            controlZ.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlZ.Width = 100;
            controlZ.Height = 30;
            controlZ.TextWrapping = System.Windows.TextWrapping.NoWrap;
            dmCmd.QueryNumberFormat(lcCurrHi, out formatStr);
            controlZ.Text = Double.Parse(lcCurrHi).ToString(formatStr); 
            controlZ.FontFamily = new System.Windows.Media.FontFamily("Arial");
            controlZ.FontSize = 20;
            controlZ.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlZ.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlZ.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            controlZ.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlZ.PreviewKeyDown += new KeyEventHandler(childWin.TextBoxEnterPressed_PreviewKeyDown);

            //Create rectangle/border around textbox
            Border Zborder = new Border();
            Zborder.Padding = new Thickness(1.0, 1.0, 1.0, 1.0);
            Zborder.CornerRadius = new CornerRadius(5.0);
            Zborder.BorderThickness = new Thickness(1.0, 1.0, 1.0, 1.0);
            Zborder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            Zborder.SnapsToDevicePixels = true;
            Zborder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            Zborder.Margin = new Thickness(96.0, 110.0, 0.0, 0.0);
            Zborder.Width = 100;
            Zborder.Height = 33;
            Zborder.VerticalAlignment = VerticalAlignment.Top;
            Zborder.HorizontalAlignment = HorizontalAlignment.Center;
            Zborder.Child = controlZ;

            Label XA = new Label();
            XA.Content = "Curr Lo (A)";
            XA.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            XA.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            XA.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            XA.Margin = new Thickness(14.0, 145.0, 0.0, 0.0);
            XA.Width = 90;
            XA.Height = 28;
            XA.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
            XA.FontWeight = FontWeights.Bold;

            // Create the XA textbox control.
            TextBox controlXA = new TextBox();
            // The current-low box, sent as LIM:CURR:LOW on the instrument path or saved as
            // NGLimitCurrLow plus the module otherwise.
            controlXA.Name = "xTxtCurrLo" + module;
            controlXA.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            controlXA.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            controlXA.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            controlXA.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            controlXA.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlXA.Width = 100;
            controlXA.Height = 30;
            controlXA.TextWrapping = System.Windows.TextWrapping.NoWrap;
            dmCmd.QueryNumberFormat(lcCurrLo, out formatStr);
            controlXA.Text = Double.Parse(lcCurrLo).ToString(formatStr); 
            controlXA.FontFamily = new System.Windows.Media.FontFamily("Arial");
            controlXA.FontSize = 20;
            controlXA.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlXA.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlXA.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            controlXA.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlXA.PreviewKeyDown += new KeyEventHandler(childWin.TextBoxEnterPressed_PreviewKeyDown);

            //Create rectangle/border around textbox
            Border XAborder = new Border();
            XAborder.Padding = new Thickness(1.0, 1.0, 1.0, 1.0);
            XAborder.CornerRadius = new CornerRadius(5.0);
            XAborder.BorderThickness = new Thickness(1.0, 1.0, 1.0, 1.0);
            XAborder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            XAborder.SnapsToDevicePixels = true;
            XAborder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            XAborder.Margin = new Thickness(96.0, 145.0, 0.0, 0.0);
            XAborder.Width = 100;
            XAborder.Height = 33;
            XAborder.VerticalAlignment = VerticalAlignment.Top;
            XAborder.HorizontalAlignment = HorizontalAlignment.Center;
            XAborder.Child = controlXA;

            Label ZA = new Label();
            ZA.Content = "Power Hi (W)";
            ZA.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            ZA.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            ZA.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            ZA.Margin = new Thickness(14.0, 180.0, 0.0, 0.0);
            ZA.Width = 90;
            ZA.Height = 28;
            ZA.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
            ZA.FontWeight = FontWeights.Bold;


            // Create the ZA textbox control.
            TextBox controlZA = new TextBox();
            // The power-high box in watts; UpdateLimitSettings sends it as LIM:POW:HIGH or stores
            // it in dNGLimitPowerHigh.
            controlZA.Name = "xTxtPowerHi" + module;
            controlZA.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            controlZA.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            controlZA.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            controlZA.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            controlZA.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlZA.Width = 100;
            controlZA.Height = 30;
            controlZA.TextWrapping = System.Windows.TextWrapping.NoWrap;
            dmCmd.QueryNumberFormat(lcPowerHi, out formatStr);
            controlZA.Text = Double.Parse(lcPowerHi).ToString(formatStr); 
            controlZA.FontFamily = new System.Windows.Media.FontFamily("Arial");
            controlZA.FontSize = 20;
            controlZA.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlZA.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlZA.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            controlZA.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlZA.PreviewKeyDown += new KeyEventHandler(childWin.TextBoxEnterPressed_PreviewKeyDown);

            //Create rectangle/border around textbox
            Border ZAborder = new Border();
            ZAborder.Padding = new Thickness(1.0, 1.0, 1.0, 1.0);
            ZAborder.CornerRadius = new CornerRadius(5.0);
            ZAborder.BorderThickness = new Thickness(1.0, 1.0, 1.0, 1.0);
            ZAborder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            ZAborder.SnapsToDevicePixels = true;
            ZAborder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            ZAborder.Margin = new Thickness(96.0, 180.0, 0.0, 0.0);
            ZAborder.Width = 100;
            ZAborder.Height = 33;
            ZAborder.VerticalAlignment = VerticalAlignment.Top;
            ZAborder.HorizontalAlignment = HorizontalAlignment.Center;
            ZAborder.Child = controlZA;

            Label XB = new Label();
            XB.Content = "Power Lo (W)";
            XB.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            XB.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            XB.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            XB.Margin = new Thickness(14.0, 215.0, 0.0, 0.0);
            XB.Width = 90;
            XB.Height = 28;
            XB.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
            XB.FontWeight = FontWeights.Bold;

            // Create the XB textbox control.
            TextBox controlXB = new TextBox();
            // The power-low box in watts, paired with LIM:POW:LOW and dNGLimitPowerLow.
            controlXB.Name = "xTxtPowerLo" + module;
            controlXB.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            controlXB.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            controlXB.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            controlXB.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            controlXB.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlXB.Width = 100;
            controlXB.Height = 30;
            controlXB.TextWrapping = System.Windows.TextWrapping.NoWrap;
            dmCmd.QueryNumberFormat(lcPowerLo, out formatStr);
            controlXB.Text = Double.Parse(lcPowerLo).ToString(formatStr); 
            controlXB.FontFamily = new System.Windows.Media.FontFamily("Arial");
            controlXB.FontSize = 20;
            controlXB.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlXB.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlXB.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            controlXB.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlXB.PreviewKeyDown += new KeyEventHandler(childWin.TextBoxEnterPressed_PreviewKeyDown);

            //Create rectangle/border around textbox
            Border XBborder = new Border();
            XBborder.Padding = new Thickness(1.0, 1.0, 1.0, 1.0);
            XBborder.CornerRadius = new CornerRadius(5.0);
            XBborder.BorderThickness = new Thickness(1.0, 1.0, 1.0, 1.0);
            XBborder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            XBborder.SnapsToDevicePixels = true;
            XBborder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            XBborder.Margin = new Thickness(96.0, 215.0, 0.0, 0.0);
            XBborder.Width = 100;
            XBborder.Height = 33;
            XBborder.VerticalAlignment = VerticalAlignment.Top;
            XBborder.HorizontalAlignment = HorizontalAlignment.Center;
            XBborder.Child = controlXB;


            Label ZB = new Label();
            ZB.Content = "Power Hi (VA)";
            ZB.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            ZB.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            ZB.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            ZB.Margin = new Thickness(14.0, 250.0, 0.0, 0.0);
            ZB.Width = 90;
            ZB.Height = 28;
            ZB.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
            ZB.FontWeight = FontWeights.Bold;


            // Create the ZB textbox control.
            TextBox controlZB = new TextBox();
            // The label reads Power Hi (VA), and this box feeds the VA limit. UpdateLimitSettings
            // sends it as LIM:VA:HIGH or stores it in dNGLimitAppPowerHigh and saves it as
            // NGLimitAppPowerHigh.
            controlZB.Name = "xTxtVAHi" + module;
            controlZB.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            controlZB.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            controlZB.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            controlZB.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            controlZB.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlZB.Width = 100;
            controlZB.Height = 30;
            controlZB.TextWrapping = System.Windows.TextWrapping.NoWrap;
            dmCmd.QueryNumberFormat(lcPowerViHi, out formatStr);
            controlZB.Text = Double.Parse(lcPowerViHi).ToString(formatStr); 
            controlZB.FontFamily = new System.Windows.Media.FontFamily("Arial");
            controlZB.FontSize = 20;
            controlZB.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlZB.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlZB.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            controlZB.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlZB.PreviewKeyDown += new KeyEventHandler(childWin.TextBoxEnterPressed_PreviewKeyDown);

            //Create rectangle/border around textbox
            Border ZBborder = new Border();
            ZBborder.Padding = new Thickness(1.0, 1.0, 1.0, 1.0);
            ZBborder.CornerRadius = new CornerRadius(5.0);
            ZBborder.BorderThickness = new Thickness(1.0, 1.0, 1.0, 1.0);
            ZBborder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            ZBborder.SnapsToDevicePixels = true;
            ZBborder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            ZBborder.Margin = new Thickness(96.0, 250.0, 0.0, 0.0);
            ZBborder.Width = 100;
            ZBborder.Height = 33;
            ZBborder.VerticalAlignment = VerticalAlignment.Top;
            ZBborder.HorizontalAlignment = HorizontalAlignment.Center;
            ZBborder.Child = controlZB;

            Label XC = new Label();
            XC.Content = "Power Lo (VA)";
            XC.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            XC.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            XC.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            XC.Margin = new Thickness(14.0, 285.0, 0.0, 0.0);
            XC.Width = 90;
            XC.Height = 28;
            XC.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
            XC.FontWeight = FontWeights.Bold;

            // Create the XC textbox control.
            TextBox controlXC = new TextBox();
            // The VA low box, paired with LIM:VA:LOW and dNGLimitAppPowerLow.
            controlXC.Name = "xTxtVALo" + module;
            controlXC.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            controlXC.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            controlXC.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            controlXC.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            controlXC.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlXC.Width = 100;
            controlXC.Height = 30;
            controlXC.TextWrapping = System.Windows.TextWrapping.NoWrap;
            dmCmd.QueryNumberFormat(lcPowerViLo, out formatStr);
            controlXC.Text = Double.Parse(lcPowerViLo).ToString(formatStr); 
            controlXC.FontFamily = new System.Windows.Media.FontFamily("Arial");
            controlXC.FontSize = 20;
            controlXC.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlXC.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlXC.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            controlXC.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlXC.PreviewKeyDown += new KeyEventHandler(childWin.TextBoxEnterPressed_PreviewKeyDown);

            //Create rectangle/border around textbox
            Border XCborder = new Border();
            XCborder.Padding = new Thickness(1.0, 1.0, 1.0, 1.0);
            XCborder.CornerRadius = new CornerRadius(5.0);
            XCborder.BorderThickness = new Thickness(1.0, 1.0, 1.0, 1.0);
            XCborder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            XCborder.SnapsToDevicePixels = true;
            XCborder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            XCborder.Margin = new Thickness(96.0, 285.0, 0.0, 0.0);
            XCborder.Width = 100;
            XCborder.Height = 33;
            XCborder.VerticalAlignment = VerticalAlignment.Top;
            XCborder.HorizontalAlignment = HorizontalAlignment.Center;
            XCborder.Child = controlXC;


            // Create the CANCEL button control.
            Button XBTN = new Button();
            // Cancel also carries the module in its name and is registered below. Its handler only
            // closes the dialog.
            XBTN.Name = "xBtnCancel" + module;
            XBTN.FontWeight = FontWeights.Bold;
            XBTN.Content = "Cancel";
            XBTN.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            XBTN.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            XBTN.Width = 95;
            XBTN.Height = 30;
            XBTN.Margin = new Thickness(14.0, 335.0, 0.0, 0.0);
            XBTN.Click += new RoutedEventHandler(childWin.xBtnCancel_Click);


            // Create the UPDATE button control.
            Button YBTN = new Button();
            // This name is what UpdateLimitSettings_Click passes to QueryChannel. The prefix and
            // module suffix together decide which channel index and which boxes the update uses.
            YBTN.Name = "xLimitOk" + module;
            YBTN.FontWeight = FontWeights.Bold;
            YBTN.Content = "Update";
            YBTN.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            YBTN.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            YBTN.Width = 95;
            YBTN.Height = 30;
            YBTN.Margin = new Thickness(120.0, 335.0, 0.0, 0.0);
            // The child's handler runs on the child, so it finds the boxes in the child's name
            // scope and closes the child.
            YBTN.Click += new RoutedEventHandler(childWin.UpdateLimitSettings_Click);


            //Create Window Grid
            Grid WindowGrid = new Grid();
            WindowGrid.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);

             // Manage child control names for code behind
            childWin.RegisterName(controlX.Name, controlX);
            childWin.RegisterName(controlY.Name, controlY);
            childWin.RegisterName(controlZ.Name, controlZ);
            childWin.RegisterName(controlXA.Name, controlXA);
            childWin.RegisterName(controlZA.Name, controlZA);
            childWin.RegisterName(controlXB.Name, controlXB);
            childWin.RegisterName(controlZB.Name, controlZB);
            childWin.RegisterName(controlXC.Name, controlXC);
            childWin.RegisterName(XBTN.Name, XBTN);
            childWin.RegisterName(YBTN.Name, YBTN);

            // Add the interior controls to the window grid
            WindowGrid.Children.Add(X);      
            WindowGrid.Children.Add(Y);
            WindowGrid.Children.Add(Z);
            WindowGrid.Children.Add(XA);
            WindowGrid.Children.Add(ZA);
            WindowGrid.Children.Add(XB);
            WindowGrid.Children.Add(ZB);
            WindowGrid.Children.Add(XC);
            WindowGrid.Children.Add(Xborder);
            WindowGrid.Children.Add(Yborder);
            WindowGrid.Children.Add(Zborder);
            WindowGrid.Children.Add(XAborder);
            WindowGrid.Children.Add(ZAborder);
            WindowGrid.Children.Add(XBborder);
            WindowGrid.Children.Add(ZBborder);
            WindowGrid.Children.Add(XCborder);
            WindowGrid.Children.Add(XBTN);
            WindowGrid.Children.Add(YBTN);
            
    

            //Create window's parent grid
            Grid LayoutGrid = new Grid();
            LayoutGrid.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#cacac3"));
            LayoutGrid.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            // Later children of a Grid are drawn on top, so the title and the rectangle are
            // painted first and WindowGrid's controls over them.
            LayoutGrid.Children.Add(lblTitle);
            LayoutGrid.Children.Add(outsideRect);
            LayoutGrid.Children.Add(WindowGrid);
          

            //Implement window grid and place in guiMngt location
            childWin.Content = LayoutGrid;

            //Place window on screen by equipment type and initiate screen location params
            if (chanNum == 1)
            {
                // Channels 1 to 4 open 400 pixels apart starting at left 200, all at top 100, so
                // channel 3 opens at left 1000. Any other chanNum assigns neither Top nor Left.
                childWin.Top = 100;
                childWin.Left = 200;
            }
            else if (chanNum == 2)
            {
                childWin.Top = 100;
                childWin.Left = 600;
            }
            else if (chanNum == 3)
            {
                childWin.Top = 100;
                childWin.Left = 1000;
            }
            else if (chanNum == 4)
            {
                childWin.Top = 100;
                childWin.Left = 1400;
            }
            // ShowDialog blocks until the dialog closes, so this method returns only after Cancel,
            // a successful Update, or any other close.
            childWin.ShowDialog();
            
        }


     
        public void QueryDYNsettings(string module)
        {

        }


        public void QueryShortSettings(string module)
        {

        }

        public void QueryOPPsettings(string module)
        {

        }

        public void QueryOCPsettings(string module)
        {
        }

        //Show and update CC, CR and LIN resolution settings
        public void QueryResSettings(string module)
        {
            // chanNum keeps its initial 0 only until the parse below, which always runs before it
            // is used.
            int chanNum = 0;
            string slotStr, lcKeyStr, formatStr;

            dmCmd = new DisplayClass.displayMethods();
            //Create new window class
            GenericWin childWin = new GenericWin();

            //Define nested registry & communication methods
            wrCommand = new CommClass.procCommands();
            // As in QueryLimitSettings, dmCmd, wrCommand and rrMethod are set on the calling
            // window. The child creates its own instances when its Update button is clicked.
            rrMethod = new RegClass.registryCall();


            // The step sizes are read under the module the user clicked, which is where
            // UpdateResSettings_Click saves them. They are kept by the program, not the instrument.
            slotStr = module;

            //Read the Backup values
            rrMethod.getRegResolution(slotStr);

            // Every A and B is removed, leaving the number: 2A gives 2 and 1B gives 1. Any other
            // non-digit left behind makes the Int32.Parse below throw FormatException here, before
            // the dialog is built. UpdateResSettings_Click gets its index from QueryChannel
            // instead, and both must agree for the values to be saved at the index shown.
            lcKeyStr = slotStr.Replace("A", "").Replace("B", "");

            // The result indexes the resolution arrays and picks the dialog position below.
            chanNum = Int32.Parse(lcKeyStr);

            //Window layout parameters
            childWin.AllowsTransparency = true;
            childWin.WindowStyle = WindowStyle.None;
            childWin.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#cacac3"));
            childWin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            childWin.ResizeMode = ResizeMode.NoResize;
            childWin.Width = 229;
            // 235 pixels hold three rows at 40, 75 and 110 plus the buttons at 192.
            childWin.Height = 235;
            childWin.MouseLeftButtonDown += new MouseButtonEventHandler(childWin.ConfigWinMove);

            // Create the elements and set their properties.
            Label lblTitle = new Label();
            lblTitle.Name = "GenericWinTitle";
            // Only the 3A series names the module in the title, as in the limits dialog.
            if (globalVar.sModelSeries == "3A")
            {
                lblTitle.Content = "Inc/Dec Resolution - Module " + module;
            }
            else
            {
                lblTitle.Content = "Inc/Dec Resolution";
            }
            lblTitle.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            lblTitle.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            lblTitle.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            lblTitle.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            lblTitle.Width = 235;
            lblTitle.Height = 28;
            lblTitle.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            lblTitle.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            lblTitle.FontWeight = FontWeights.Bold;

            //window outside line
            Rectangle outsideRect = new Rectangle();
            outsideRect.Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#b2b2af"));
            outsideRect.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#b2b2af"));
            outsideRect.Margin = new Thickness(0.0, 33.0, 0.0, 0.0);
            outsideRect.StrokeThickness = 10;
            outsideRect.HorizontalAlignment = HorizontalAlignment.Center;
            outsideRect.VerticalAlignment = VerticalAlignment.Top;
            outsideRect.RadiusX = 5;
            outsideRect.RadiusY = 5;
            // Height 196 instead of 339 in the limits dialog, matching three rows and the buttons.
            outsideRect.Height = 196;
            outsideRect.Width = 219;


            Label X = new Label();
            X.Content = "CC Mode (A)";
            X.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            X.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            X.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            X.Margin = new Thickness(8.0, 40.0, 0.0, 0.0);
            X.Width = 110;
            X.Height = 28;
            X.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
            X.FontWeight = FontWeights.Bold;

            // Create the X textbox control.
            TextBox controlX = new TextBox();
            // Must equal xTxtCCmode plus the slotStr that UpdateResSettings_Click gets from
            // QueryChannel for the Update button below.
            controlX.Name = "xTxtCCmode" + module;
            controlX.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            controlX.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            controlX.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            controlX.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            controlX.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlX.Width = 95;
            controlX.Height = 30;
            controlX.TextWrapping = System.Windows.TextWrapping.NoWrap;
            // The format is picked from the stored number turned into text, then applied to that
            // same number. No parsing happens, so these lines raise no FormatException. A chanNum
            // outside the array bounds would throw IndexOutOfRangeException instead.
            dmCmd.QueryNumberFormat(globalVar.dCCresolution[chanNum].ToString(), out formatStr);
            controlX.Text = globalVar.dCCresolution[chanNum].ToString(formatStr);
            controlX.FontFamily = new System.Windows.Media.FontFamily("Arial");
            controlX.FontSize = 20;
            controlX.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlX.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlX.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            controlX.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            // Enter in this box reformats it through the child's handler, using the child's name
            // scope.
            controlX.PreviewKeyDown += new KeyEventHandler(childWin.TextBoxEnterPressed_PreviewKeyDown);


            //Create rectangle/border around textbox
            Border controlBX = new Border();
            controlBX.Padding = new Thickness(1.0, 1.0, 1.0, 1.0);
            controlBX.CornerRadius = new CornerRadius(5.0);
            controlBX.BorderThickness = new Thickness(1.0, 1.0, 1.0, 1.0);
            controlBX.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlBX.SnapsToDevicePixels = true;
            controlBX.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            // Box borders sit at tops 38, 74 and 110, close to the label tops of 40, 75 and 110.
            controlBX.Margin = new Thickness(101.0, 38.0, 0.0, 0.0);
            controlBX.Width = 95;
            controlBX.Height = 33;
            controlBX.VerticalAlignment = VerticalAlignment.Top;
            controlBX.HorizontalAlignment = HorizontalAlignment.Center;
            controlBX.Child = controlX;

            Label Y = new Label();
            Y.Content = "CR Mode (Ohms)";
            Y.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            Y.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            Y.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            Y.Margin = new Thickness(8.0, 75.0, 0.0, 0.0);
            Y.Width = 110;
            Y.Height = 28;
            Y.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
            Y.FontWeight = FontWeights.Bold;

            // Create the Y textbox control.
            TextBox controlY = new TextBox();
            // The CR box in ohms, read back as xTxtCRmode plus the suffix and stored in
            // dCRresolution.
            controlY.Name = "xTxtCRmode" + module;
            controlY.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            controlY.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            controlY.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            controlY.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            controlY.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlY.Width = 95;
            controlY.Height = 30;
            controlY.TextWrapping = System.Windows.TextWrapping.NoWrap;
            // Formatted the same way as the CC box, from dCRresolution at the same chanNum.
            dmCmd.QueryNumberFormat(globalVar.dCRresolution[chanNum].ToString(), out formatStr);
            controlY.Text = globalVar.dCRresolution[chanNum].ToString(formatStr);
            controlY.FontFamily = new System.Windows.Media.FontFamily("Arial");
            controlY.FontSize = 20;
            controlY.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlY.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlY.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            controlY.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlY.PreviewKeyDown += new KeyEventHandler(childWin.TextBoxEnterPressed_PreviewKeyDown);

            //Create rectangle/border around textbox
            Border controlBY = new Border();
            controlBY.Padding = new Thickness(1.0, 1.0, 1.0, 1.0);
            controlBY.CornerRadius = new CornerRadius(5.0);
            controlBY.BorderThickness = new Thickness(1.0, 1.0, 1.0, 1.0);
            controlBY.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlBY.SnapsToDevicePixels = true;
            controlBY.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlBY.Margin = new Thickness(101.0, 74.0, 0.0, 0.0);
            controlBY.Width = 95;
            controlBY.Height = 33;
            controlBY.VerticalAlignment = VerticalAlignment.Top;
            controlBY.HorizontalAlignment = HorizontalAlignment.Center;
            controlBY.Child = controlY;

  

            Label XA = new Label();
            XA.Content = "LIN Mode (A)";
            XA.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            XA.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            XA.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            XA.Margin = new Thickness(8.0, 110.0, 0.0, 0.0);
            XA.Width = 110;
            XA.Height = 28;
            XA.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
            XA.FontWeight = FontWeights.Bold;

            // Create the XA textbox control.
            TextBox controlXA = new TextBox();
            // The LIN box, read back as xTxtLINmode plus the suffix and stored in dLINresolution.
            controlXA.Name = "xTxtLINmode" + module;
            controlXA.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            controlXA.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            controlXA.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            controlXA.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            controlXA.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlXA.Width = 95;
            controlXA.Height = 30;
            controlXA.TextWrapping = System.Windows.TextWrapping.NoWrap;
            // Formatted from dLINresolution at chanNum, the same as the other two boxes.
            dmCmd.QueryNumberFormat(globalVar.dLINresolution[chanNum].ToString(), out formatStr);
            controlXA.Text = globalVar.dLINresolution[chanNum].ToString(formatStr); 
            controlXA.FontFamily = new System.Windows.Media.FontFamily("Arial");
            controlXA.FontSize = 20;
            controlXA.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
            controlXA.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlXA.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            controlXA.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlXA.PreviewKeyDown += new KeyEventHandler(childWin.TextBoxEnterPressed_PreviewKeyDown);

            //Create rectangle/border around textbox
            Border controlBXA = new Border();
            controlBXA.Padding = new Thickness(1.0, 1.0, 1.0, 1.0);
            controlBXA.CornerRadius = new CornerRadius(5.0);
            controlBXA.BorderThickness = new Thickness(1.0, 1.0, 1.0, 1.0);
            controlBXA.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlBXA.SnapsToDevicePixels = true;
            controlBXA.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2f2f6d"));
            controlBXA.Margin = new Thickness(101.0, 110.0, 0.0, 0.0);
            controlBXA.Width = 95;
            controlBXA.Height = 33;
            controlBXA.VerticalAlignment = VerticalAlignment.Top;
            controlBXA.HorizontalAlignment = HorizontalAlignment.Center;
            controlBXA.Child = controlXA;



            // Create the CANCEL button control.
            Button XBTN = new Button();
            XBTN.Name = "xBtnCancel" + module;
            XBTN.FontWeight = FontWeights.Bold;
            XBTN.Content = "Cancel";
            XBTN.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            XBTN.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            XBTN.Width = 95;
            XBTN.Height = 30;
            XBTN.Margin = new Thickness(14.0, 192.0, 0.0, 0.0);
            XBTN.Click += new RoutedEventHandler(childWin.xBtnCancel_Click);


            // Create the UPDATE button control.
            Button YBTN = new Button();
            // Named xResOk plus the module. UpdateResSettings_Click hands this name to
            // QueryChannel to get the channel index and suffix it uses.
            YBTN.Name = "xResOk" + module;
            YBTN.FontWeight = FontWeights.Bold;
            YBTN.Content = "Update";
            YBTN.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            YBTN.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            YBTN.Width = 95;
            YBTN.Height = 30;
            YBTN.Margin = new Thickness(120.0, 192.0, 0.0, 0.0);
            // The child's handler parses, stores and saves the three values, then closes the
            // child.
            YBTN.Click += new RoutedEventHandler(childWin.UpdateResSettings_Click);


            //Create Window Grid
            Grid WindowGrid = new Grid();
            WindowGrid.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);


            // Manage child control names for code behind
            childWin.RegisterName(controlX.Name, controlX);
            childWin.RegisterName(controlY.Name, controlY);
            childWin.RegisterName(controlXA.Name, controlXA);
            childWin.RegisterName(XBTN.Name, XBTN);
            childWin.RegisterName(YBTN.Name, YBTN);

            // Add the interior controls to the window grid
            WindowGrid.Children.Add(X);
            WindowGrid.Children.Add(Y);
            WindowGrid.Children.Add(XA);
            WindowGrid.Children.Add(controlBX);
            WindowGrid.Children.Add(controlBY);
            WindowGrid.Children.Add(controlBXA);
            WindowGrid.Children.Add(XBTN);
            WindowGrid.Children.Add(YBTN);
         

            //Create window's parent grid
            Grid LayoutGrid = new Grid();
            LayoutGrid.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#cacac3"));
            LayoutGrid.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            // Added in drawing order: title and rectangle first, then the controls on top.
            LayoutGrid.Children.Add(lblTitle);
            LayoutGrid.Children.Add(outsideRect);
            LayoutGrid.Children.Add(WindowGrid);
          

            //Implement window grid and place in guiMngt location
            childWin.Content = LayoutGrid;

            //Place window on screen by equipment type and initiate screen location params
            if (chanNum == 1)
            {
                // Same placement as the limits dialog: channels 1 to 4 at left 200, 600, 1000 and
                // 1400, top 100. Other channels get no Top or Left.
                childWin.Top = 100;
                childWin.Left = 200;
            }
            else if (chanNum == 2)
            {
                childWin.Top = 100;
                childWin.Left = 600;
            }
            else if (chanNum == 3)
            {
                childWin.Top = 100;
                childWin.Left = 1000;
            }
            else if (chanNum == 4)
            {
                childWin.Top = 100;
                childWin.Left = 1400;
            }
            // Blocks until the dialog closes; the step sizes, if updated, are already in globalVar
            // and the saved settings by then.
            childWin.ShowDialog();
        }




        public void QueryDIMsettings(string module)
        {
           
        }

        public void UpdateDIMsettings_Click(object sender, RoutedEventArgs e)
        {
           

        }

        public void QueryLEDsettings(string module)
        {

        }

        public void UpdateLEDsettings_Click(object sender, RoutedEventArgs e)
        {
           

        }

    }



}
