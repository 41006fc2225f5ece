  /*
   * Fills four chart color combo boxes with the same list of color options and handles the events
   * those and other combo boxes raise on the main window. When a color option is picked, its text
   * selects one of several color option methods, and the box then drops back to its first "Color"
   * entry. Both the color handler and the channel drop-down handler put a new displayMethods
   * object into the shared dmCmd field and ask it for the channel that matches the sender's name.
   * The command line selection handler does nothing.
   */
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Media;
  using NationalInstruments.NI4882;

  using DisplayClass;
  using System.Management;
  using Microsoft.Win32;
  using System.Windows.Markup;
  using System.Diagnostics;

  using DataTable = System.Data.DataTable;
  using DataColumn = System.Data.DataColumn;
  using System.Data;

  namespace SelneTra
  {
      /// <summary>
      /// Interaction logic for the main window, which MainTab.Layout.cs builds in code
      /// </summary>
      public partial class MainTab : Window
      {
          /*****************************************************************************/
          private void tLoadAllComboColors()
          {
              // @04.10.12
              // load all color combo boxes

              try
              {
                  // Each chart box gets the same eight strings in the same order, and
                  // ComboSelectColor_SelectionChanged matches these exact texts, so renaming an
                  // entry here needs the same change there.
                  tcomboChartColor1.Items.Add("Color");
                  tcomboChartColor1.Items.Add("Default");
                  tcomboChartColor1.Items.Add("Custom Background");
                  tcomboChartColor1.Items.Add("Custom Header");
                  tcomboChartColor1.Items.Add("Custom Voltage Trace");
                  tcomboChartColor1.Items.Add("Custom Current Trace");
                  tcomboChartColor1.Items.Add("Custom App Power Trace");
                  tcomboChartColor1.Items.Add("Custom Power Trace");

                  tcomboChartColor2.Items.Add("Color");
                  tcomboChartColor2.Items.Add("Default");
                  tcomboChartColor2.Items.Add("Custom Background");
                  tcomboChartColor2.Items.Add("Custom Header");
                  tcomboChartColor2.Items.Add("Custom Voltage Trace");
                  tcomboChartColor2.Items.Add("Custom Current Trace");
                  tcomboChartColor2.Items.Add("Custom App Power Trace");
                  tcomboChartColor2.Items.Add("Custom Power Trace");

                  tcomboChartColor3.Items.Add("Color");
                  tcomboChartColor3.Items.Add("Default");
                  tcomboChartColor3.Items.Add("Custom Background");
                  tcomboChartColor3.Items.Add("Custom Header");
                  tcomboChartColor3.Items.Add("Custom Voltage Trace");
                  tcomboChartColor3.Items.Add("Custom Current Trace");
                  tcomboChartColor3.Items.Add("Custom App Power Trace");
                  tcomboChartColor3.Items.Add("Custom Power Trace");

                  tcomboChartColor4.Items.Add("Color");
                  tcomboChartColor4.Items.Add("Default");
                  tcomboChartColor4.Items.Add("Custom Background");
                  tcomboChartColor4.Items.Add("Custom Header");
                  tcomboChartColor4.Items.Add("Custom Voltage Trace");
                  tcomboChartColor4.Items.Add("Custom Current Trace");
                  tcomboChartColor4.Items.Add("Custom App Power Trace");
                  tcomboChartColor4.Items.Add("Custom Power Trace");

                  // Adding items leaves SelectedIndex at -1, so without these lines the boxes
                  // would start out blank instead of showing the "Color" entry.
                  tcomboChartColor1.SelectedIndex = 0;
                  tcomboChartColor2.SelectedIndex = 0;
                  tcomboChartColor3.SelectedIndex = 0;
                  tcomboChartColor4.SelectedIndex = 0;
              }

              catch (Exception ex)
              {
                  // Any exception while filling shows only its message and ends the loading, so
                  // boxes filled before the failure keep their items.
                  MessageBox.Show(ex.Message);
              }
          } // tLoadAllComboColors


          //********************************************************************
          //@03.31.12
          private void comboCmdLine_SelectionChanged(object sender, SelectionChangedEventArgs e)
          {

          } // comboCmdLine_SelectionChanged

          private void ComboToggleChan_DropDownClosed(object sender, EventArgs e)
          { 
              //@05.03.12
              // query the channel of the sender combo box

              int chan;
              string module;

              // The sender has to be a ComboBox.
              string comboName = (sender as ComboBox).Name;

              // Each call puts a fresh displayMethods instance in the shared dmCmd field, so
              // afterwards the field holds the object made by the latest handler call.
              dmCmd = new DisplayClass.displayMethods();
              // QueryChannel is given only the combo box name and returns the channel number and
              // module through out parameters.
              dmCmd.QueryChannel(comboName, out chan, out module);
          }  // ComboToggleChan_DropDownClosed
          /******************************************************************** */
          private void ComboSelectColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
          {
              // @04.10.12
              // changes trace colors

              int chan;
              string module;

              string comboName = (sender as ComboBox).Name;
              // FindName looks up that name in the window's namescope and returns the ComboBox
              // whose selected text is compared below.
              ComboBox combo = (ComboBox)this.FindName(comboName);   // find name of sender control

              dmCmd = new DisplayClass.displayMethods();
              dmCmd.QueryChannel(comboName, out chan, out module);

              // The selected text picks one option method, which receives the combo box name. For
              // example, choosing "Custom Header" in tcomboChartColor2 calls
              // HeaderColorOptions("tcomboChartColor2"). "Color" matches no branch.
              if (combo.SelectedValue.ToString() == "Default")
              {
                  DefaultColor(comboName);
              }
              else if (combo.SelectedItem.ToString() == "Custom Background")
              {
                  BGColorOptions(comboName);
              }
              else if (combo.SelectedItem.ToString() == "Custom Header")
              {
                  HeaderColorOptions(comboName);
              }
              else if (combo.SelectedItem.ToString() == "Custom Voltage Trace")
              {
                  VTColorOptions(comboName);
              }
              else if (combo.SelectedItem.ToString() == "Custom Current Trace")
              {
                  CTColorOptions(comboName);
              }
              else if (combo.SelectedItem.ToString() == "Custom App Power Trace")
              {
                  APTColorOptions(comboName);
              }
              else if (combo.SelectedItem.ToString() == "Custom Power Trace")
              {
                  PTColorOptions(comboName);
              }
              // Going back to index 0 shows "Color" again, so the same option can be picked a
              // second time and still raise SelectionChanged. The reset raises this handler once
              // more. That call finds "Color", matches no branch and sets index 0 again, which
              // does not change the selection, so no further event follows.
              combo.SelectedIndex = 0;
          }  // ComboSelectColor_SelectionChanged
          /********************************************************************/
      } // MainTab class
  } // SelneTra namespace
