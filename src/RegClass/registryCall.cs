using System;
using Microsoft.Win32;

namespace RegClass
{
    public class registryCall
    {
        private static string FormRegKey(String sSect)
        {
            return sSect;
        }

        /// <summary>
        /// Writes under HKEY_CURRENT_USER and creates the section subkey if it is absent. Any
        /// SetValue exception is swallowed, so a failed save keeps the previous value without any
        /// notice.
        /// </summary>
        public static void SaveSetting(string Section, String Key, String Setting)
        {
            String REG_KEY = FormRegKey(Section);
            RegistryKey objRegistryKey = Registry.CurrentUser;
            RegistryKey objSubKey = objRegistryKey.CreateSubKey("Software\\MelneNex\\SelneTra\\" + REG_KEY);
            if (objSubKey == null) return;
            try
            {
                objSubKey.SetValue(Key, Setting);
            }
            catch { return; }
            finally { objSubKey.Close(); }
        }

        /// <summary>
        /// Opening with CreateSubKey creates the section even on a read. A missing value returns
        /// Default, and a null Default becomes "". A value stored as a non-string type returns
        /// null.
        /// </summary>
        public static String GetSetting(string Section, String Key, String Default)
        {
            String REG_KEY = FormRegKey(Section);
            if (Default == null) Default = "";
            RegistryKey objRegistryKey = Registry.CurrentUser;
            RegistryKey objSubKey =
                objRegistryKey.CreateSubKey("Software\\MelneNex\\SelneTra\\" + REG_KEY);
            if (objSubKey == null)
                return Default;
            
            Object objValue = objSubKey.GetValue(Key, Default);
            objSubKey.Close();
            if (objValue != null)
            {
                if (!(objValue is String))
                    return null;
                return (String)objValue;
            }
            else
                return null;
        }


        /// <summary>
        /// queryChan such as "2A" becomes array index 2. Module 2 with suffix A and with suffix B
        /// therefore share one slot, and the last call wins. The full "2A" is still used in the
        /// section and key names. A non-numeric stored string makes double.Parse throw. Defaults are
        /// written in the current culture, as GenericWin saves the values.
        /// </summary>
        public void getRegResolution(string queryChan)
        {

            int intChan = int.Parse(queryChan.Replace("A", "").Replace("B", ""));

            string regModSec = "ModuleResolution" + queryChan;
            string regModParCCKey = "dCCresolution" + queryChan;
            string sdccres = GetSetting(regModSec, regModParCCKey, (0.100).ToString());
            SelneTra.globalVar.dCCresolution[intChan] = double.Parse(sdccres);
            string regModParCRKey = "dCRresolution" + queryChan;
            string sdCRres = GetSetting(regModSec, regModParCRKey, "100");
            SelneTra.globalVar.dCRresolution[intChan] = double.Parse(sdCRres);


            //Load Interrupter
            string regModParLINKey = "dLINresolution" + queryChan;
            string sdLINres = GetSetting(regModSec, regModParLINKey, (0.100).ToString());
            SelneTra.globalVar.dLINresolution[intChan] = double.Parse(sdLINres);
        }

    }
}
