/*
 * Shows a modal window whose progress bar runs for a time derived from the sequence just sent,
 * then shows the test result once that time has passed. StartProgressBar sets everything up before
 * the constructor calls ShowDialog. The bar is animated on the UI thread, while a pool thread
 * sleeps for half of the planned duration. A continuation scheduled back on the UI thread then
 * fills in the result, reading the device buffer when a bus is configured. The duration comes from
 * globalVar.dAutoSeqExeTime, so that value must be set before this window is created.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Threading.Tasks;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Threading;
using Microsoft.Win32;
using CommClass;

namespace SelneTra
{
    /// <summary>
    /// Interaction logic for AutoSeqProgressBar
    /// </summary>
    public partial class AutoSeqProgressBar : Window
    {
        private ProgressBar progress = new ProgressBar();
        private procCommands wrCommand { get; set; }

        public AutoSeqProgressBar()
        {
            InitializeComponent();
            StartProgressBar();
            // ShowDialog blocks until the window closes, and its message loop is what runs the UI
            // continuation queued in StartProgressBar.
            ShowDialog();
        }

        /// <summary>
        /// Create and start progress bar using Task to call thread
        /// </summary>
        private void StartProgressBar()
        {
            string bufferData = "PASS";
            wrCommand = new procCommands();

            progress.IsIndeterminate = false;
            progress.Orientation = Orientation.Horizontal;
            progress.Width = 280;
            progress.Height = 12;

            // Twice the sequence time plus 3 s of margin, e.g. dAutoSeqExeTime 1.5 gives 6 s; the
            // sleep below truncates this to whole seconds before halving, so 6.9 s waits 3000 ms.
            double SecondsToComplete = (globalVar.dAutoSeqExeTime * 2.0) + 3.0;
            Duration duration = new Duration(TimeSpan.FromSeconds(SecondsToComplete));
            // The bar keeps its default Maximum of 100, so animating to 200 over the full duration
            // fills it at the halfway point, about when the background sleep ends; with 6 s the
            // bar is full after 3 s.
            DoubleAnimation doubleAnimation = new DoubleAnimation(200, duration);

            autoSeqStatusBar.Items.Add(progress);
            try
            {

                // Must be captured while running on the UI thread, which holds because the
                // constructor calls this method.
                var ui = TaskScheduler.FromCurrentSynchronizationContext();

                //use a function to bundle the task and the result since it's going to be used in two tasks
                //remember, only the task run by FromCurrentSynchronizationContext can interact with the UI

                Action BackgroundDoWork = () => { Thread.Sleep((int)SecondsToComplete * 1000/2); };

                // BeginAnimation returns at once and the animation clock keeps running while the
                // dialog is shown.
                Action AnimationDoWork = () =>
                {
                    progress.BeginAnimation(ProgressBar.ValueProperty, doubleAnimation);
                };

                Action FinalThreadDoWork = () =>
                {
                    btnAutoSeqOk.Visibility = Visibility.Visible;
                    lblAutoSeqResult.Visibility = Visibility.Visible;

                    // Without a bus no buffer is read, and bufferData keeps its initial PASS, so
                    // the label is drawn green.
                    if (globalVar.iInterfaceBus > 0)
                    {
                        // The text returned by ClearBuffer is shown as is; only the exact string
                        // PASS is drawn green, anything else red.
                        bufferData = wrCommand.ClearBuffer(globalVar.iDeviceComm);
                        lblAutoSeqResult.Content = bufferData;
                    }
                    else lblAutoSeqResult.Content = "PASS";

                    if (bufferData == "PASS")
                    {
                        lblAutoSeqResult.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#07f007"));
                    }
                    else
                    {
                        lblAutoSeqResult.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Red"));
                    }

                    txtBlkAutoSeq.Text = "Test Completed";
                    txtBlkAutoSeq.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    txtBlkAutoSeq.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    autoSeqStatusBar.Items.Remove(progress); 
                };
                
                //start both tasks
                var task = Task.Factory.StartNew(() => { BackgroundDoWork(); });
                var ui_task = new Task(AnimationDoWork);
                // Starts the animation on this thread before the method returns, while the sleep
                // is already running on the pool.
                ui_task.RunSynchronously();
                // Queued on the UI scheduler, so FinalThreadDoWork runs on the UI thread after the
                // sleep finishes, inside the dialog's message loop.
                task.ContinueWith((t) => { FinalThreadDoWork(); }, ui);
            }
            catch (Exception e)
            {
                // Covers the setup steps run inside this call.
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }            
        }

        private void btnCloseAsWin_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove lets the window be moved by dragging anywhere on it with the left button.
            this.DragMove();
        }       
    }
}
