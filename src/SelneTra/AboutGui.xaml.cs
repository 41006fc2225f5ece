using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SelneTra
{
    /// <summary>
    /// Interaction logic for AboutGui.xaml
    /// </summary>
    public partial class AboutGui : Window
    {
        public AboutGui()
        {
            // Must run first, because it creates the named labels that the lines below assign.
            InitializeComponent();

            // The labels come from the program's own assembly attributes
            Assembly assembly = Assembly.GetExecutingAssembly();
            string title = assembly.GetCustomAttribute<AssemblyTitleAttribute>().Title;
            lblTitle.Content = "About " + title;
            lblAPSACLoadGui.Content = title;
            lblAPSACLoadGuiPn.Content = assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
            // Reads the version from the file's version resource on disk rather than from the
            // assembly version.
            lblAPSACLoadGuiVersion.Content = "Version " + FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion;
            lblAPSACLoadGuiCopy.Content = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright;
            lblAPSACLoadGuiHttp.Content = "http://www.vendor.example";
        }

        private void btnCloseAbout_Click(object sender, RoutedEventArgs e )
        {
            Close();
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be held down, which this handler guarantees.
            DragMove();
        }
        //END
    }       //end class
}            //end namesapce
