/*
 * Typed reads from a RegistryKey. Each getter fetches a named value with GetValue and turns it
 * into an int, double, bool or string. Overloads that take a default return it when the value is
 * absent or unusable. Overloads without a default let conversion errors propagate.
 */
using System;
using Microsoft.Win32;

namespace Dorbebex.Tools
{
    public static class SRegistry
    {
        public static int GetValueInt(RegistryKey rKey, string name)
        {
            // Convert.ToInt32(null) is 0, so an absent name reads as 0. A stored string that is
            // not an integer throws FormatException.
            return Convert.ToInt32(rKey.GetValue(name));
        }
        public static int GetValueInt(RegistryKey rKey, string name, int def)
        {
            int ret = def;
            try
            {
                // An absent name throws IOException on Windows and gives Unknown under Mono; either
                // way the default is returned. Conversion errors are also swallowed into the default.
                if (rKey.GetValueKind(name) == RegistryValueKind.Unknown) return def;
                ret = Convert.ToInt32(rKey.GetValue(name));
            }
            catch (Exception) { }
            return ret;
        }
        public static double GetValueDouble(RegistryKey rKey, string name)
        {
            // An absent name reads as 0, and non-numeric text throws FormatException.
            return Convert.ToDouble(rKey.GetValue(name));
        }
        public static double GetValueDouble(RegistryKey rKey, string name,double def)
        {
            double ret = def;
            try
            {
                // Same absence check and exception swallowing as the int overload.
                if (rKey.GetValueKind(name) == RegistryValueKind.Unknown) return def;
                ret = Convert.ToDouble(rKey.GetValue(name));
            }
            catch (Exception) { }
            return ret;
        }
        public static bool GetValueBool(RegistryKey rKey, string name)
        {
            // Only the exact string "False" gives false; an absent value or any other text gives
            // true. A stored value that is not a string, such as a DWORD, makes the cast throw
            // InvalidCastException.
            if ((string)rKey.GetValue(name) == "False")
                return false;

            return true;
        }
        public static bool GetValueBool(RegistryKey rKey, string name, bool def)
        {
            // Matching is case-sensitive: only "True" or "False" are recognised, and anything
            // else, including an absent value, gives def.
            string ret = (string)rKey.GetValue(name);
            if (ret == "False")
                return false;
            else if (ret == "True")
                return true;
            else
                return def;
        }
        public static string GetValueStr(RegistryKey rKey, string name)
        {
            string ret = (string)rKey.GetValue(name);
            // Null and empty are both returned as "".
            if (ret == null || ret == "")
                return "";
            else
                return ret;
        }
        public static string GetValueStr(RegistryKey rKey, string name,string def)
        {
            string ret = GetValueStr(rKey,name);
            // An empty stored string is treated like an absent one and also yields def.
            if (ret == "") ret = def; 
            return ret;
        }
    }


}
