/*
 * Display helpers: maps a mode string to its unit symbol, splits a name into a module suffix and
 * channel number, and picks a fixed-width numeric format from the digit count of a value's integer
 * part. BusClass.busMethods uses QueryNumberWidthFormat to format measured and set values.
 */
using System;
using System.Windows;

namespace DisplayClass
{
    public partial class displayMethods
    {
        /// <summary>
        /// Unrecognised modes return an empty string.
        /// </summary>
        public string GetModeUnit(string currMode)
        {
            string strMUnit = "";
            if (currMode == "CC" || currMode == "LIN")
            {
                strMUnit = "A";
            }
            else if (currMode == "CR")
            {
                strMUnit = "Ω";
            }
            else if (currMode == "CV")
            {
                strMUnit = "V";
            }
            else if (currMode == "CP" || currMode == "LED")
            {
                strMUnit = "W";
            }
            return strMUnit;
        }

        /// <summary>
        /// Defaults to channel 1 and the full name. The A and B checks use a position above 0, so a
        /// leading A or B does not count.
        /// </summary>
        public void QueryChannel(string name, out int channel, out string module)
        {
            module = name;
            channel = 1;

            try
            {
                int idxA = module.IndexOf("A");
                int idxB = module.IndexOf("B");

                
                // Only the last two characters are kept. For example, "Load2A" gives module "2A"
                // and channel 2.
                if (idxA > 0)
                {
                    module = module.Substring((module.Length - 2));
                    channel = int.Parse(module.Replace("A", ""));
                }
                else if (idxB > 0)
                {
                    module = module.Substring((module.Length - 2));
                    channel = int.Parse(module.Replace("B", ""));
                }
                else
                {
                    // Without a suffix, only the last character is used. For example, "Load3"
                    // gives module "3" and channel 3.
                    module = module.Substring((module.Length - 1));
                    channel = int.Parse(module);
                }

            }
            catch (Exception ex)
            {
                // On a parse failure, channel remains 1, but module may already hold the shortened
                // substring.
                MessageBox.Show(ex.Message);
            }

        }



        /// <summary>
        /// The format keeps about four digits in total. The integer part's length picks it: 1 gives
        /// "0.000", 2 gives "00.00", 3 gives "000.0", 4 gives "0000" and 5 gives "00000". Any other
        /// length, including 0 or 6 or more, keeps "0.0000".
        /// </summary>
        public void QueryNumberWidthFormat(string input, out string digitFormat)
        {
            digitFormat = "0.0000";
            try
            {
                string[] s;
                // The split on '-' drops the sign, so "-12.3" is measured from "12" and gets
                // "00.00".
                if (input.IndexOf("-") > -1) //checks if value is negative
                {
                    string[] n = input.Split(new Char[] { '-' });
                    s = n[1].Split(new Char[] { '.' });
                }
                else
                {
                    s = input.Split(new Char[] { '.' });
                }

                if (s[0].Length == 1)
                {
                    digitFormat = "0.000";
                }
                else if (s[0].Length == 2)
                {
                    digitFormat = "00.00";
                }
                else if (s[0].Length == 3)
                {
                    digitFormat = "000.0";
                }
                else if (s[0].Length == 4)
                {
                    digitFormat = "0000";
                }
                else if (s[0].Length == 5)
                {
                    digitFormat = "00000";
                }
            }
            catch (Exception ex)
            {
                // On an exception, such as null input, the message is shown and digitFormat keeps
                // "0.0000".
                MessageBox.Show(ex.Message);
            }

        }

    }

}
