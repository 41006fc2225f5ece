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
            InitializeComponent();
        }

        private void btnCloseAbout_Click(object sender, RoutedEventArgs e )
        {
            Close();
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The window has no border or title bar, so dragging its body or title is the only way
            // to move it.
            DragMove();
        }
        //END
    }       //end class
}            //end namesapce
