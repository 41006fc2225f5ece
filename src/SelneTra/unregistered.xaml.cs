/*
 * Shows a notice window that closes on OK and can be dragged with the left mouse button. A clicked
 * hyperlink's address is handed to the system to open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Navigation;

namespace SelneTra
{
    /// <summary>
    /// Interaction logic for unregistered.xaml
    /// </summary>
    public partial class Unregistered : System.Windows.Window
    {
        public Unregistered()
        {
            InitializeComponent();
        }
        
        private void OkUnRegWin_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled stops WPF from also navigating to the link itself.
            e.Handled = true;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
