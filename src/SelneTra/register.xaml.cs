/*
 * Stores a registration code typed by the user in License.dat in the application's base directory.
 * When the file is missing it is created with a two-line header followed by the code. When it
 * already exists, the general helper's ReadFileContent is asked about the code, and the code is
 * appended on a new line only if that call returns false. An empty box shows a warning and leaves
 * the window open.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Security.Cryptography;
using System.Management;

namespace SelneTra
{
    /// <summary>
    /// Interaction logic for register.xaml
    /// </summary>
    public partial class Register : System.Windows.Window
    {
        GeneralClass.generalMethods gmCmd;

        public Register()
        {
            InitializeComponent();
        }
        
        private void CancelRegWin_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        
        private void RegisterRegWin_Click(object sender, RoutedEventArgs e)
        {
            gmCmd = new GeneralClass.generalMethods();

            string fileName = AppDomain.CurrentDomain.BaseDirectory + @"\License.dat";
            
            if (txtCpuID.Text != "")
            {
                if (!System.IO.File.Exists(fileName))
                {
                    FileStream fs1 = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                    StreamWriter m_streamWriter = new StreamWriter(fs1);
                    // The seek changes nothing here, because the file was just created and is
                    // empty.
                    m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);

                    m_streamWriter.Write("# Contoso Instruments\n");
                    m_streamWriter.Write("# GARMENIX AC/DC Load Registration Codes");
                    m_streamWriter.Write("\n\n");

                    string val = txtCpuID.Text;
                    m_streamWriter.Write(val);

                    m_streamWriter.Close();
                    // This branch returns before Close, so the window stays open after the file is
                    // first created.
                    return;
                }
                else
                {
                    // A false result leads to appending the code, while a true result writes
                    // nothing and only closes the window.
                    bool result = gmCmd.ReadFileContent(fileName, txtCpuID.Text);

                    if (!result)
                    {
                        FileStream fs1 = new FileStream(fileName, FileMode.Append, FileAccess.Write);
                        StreamWriter m_streamWriter = new StreamWriter(fs1);
                        m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                        
                        // The line break is written before the code, so codes stay on separate
                        // lines and the file never ends with a line break.
                        m_streamWriter.Write("\n");
                        string val = txtCpuID.Text;
                        m_streamWriter.Write(val);
                        m_streamWriter.Close();
                    }
                }
                
                Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please enter registration code...", "Entry Error",
                                                                                    System.Windows.MessageBoxButton.OK,
                                                                                    System.Windows.MessageBoxImage.Warning);
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
