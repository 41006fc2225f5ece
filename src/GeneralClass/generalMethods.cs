/*
 * Reads a text file line by line and returns true when one whole line exactly equals the search
 * text, or false at end of file or after showing a message box when reading throws.
 */
using System;
using System.Windows;
using System.IO;
using System.Management;
using System.Timers;
using System.Windows.Controls;
using NationalInstruments.NI4882;


namespace GeneralClass
{
   internal class generalMethods
    {
        public Boolean ReadFileContent(String filePath, String searchContent)
        {
            FileStream fileStream = null;
            StreamReader fileReader = null;
            // Opening happens before the try, so a missing or locked file throws to the caller
            // instead of showing the message box.
            fileStream = new FileStream(filePath, FileMode.Open);
            fileReader = new StreamReader(fileStream);
            try
            {
                String aLine;
                while (true)
                {
                    aLine = fileReader.ReadLine();

                    // Because this check runs before the null test, a null searchContent matches
                    // end of file and returns true.
                    if (aLine == searchContent)
                        return true;

                    if (aLine == null) return false;

                }
            }
            catch (Exception theException)
            {
                MessageBox.Show(theException.Message, "Reading File Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            finally
            {
                // Both objects are closed here even after an early return from the loop.
                if (fileReader != null)
                    fileReader.Close();
                if (fileStream != null)
                    fileStream.Close();
            }
        }

    }
}
