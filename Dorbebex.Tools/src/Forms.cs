/*
 * Helpers for WinForms controls. GetDisplayFormat picks a thousands-grouped numeric format string
 * from a count of decimal places. SetCheck and GetCheck map a group of radio buttons to and from a
 * zero-based position, with -1 meaning none is checked. Enabled turns a set of buttons on or off
 * together.
 */
using System.Windows.Forms;

namespace Dorbebex.Tools
{
    /// <summary>
    /// Ｗｉｎｄｏｗｓへの依存処理窓
    /// </summary>
    public static class Forms
    {
        public static string GetDisplayFormat(int n)
        {
            // Counts 1 to 4 add that many decimal places. Any other value, including 0 and
            // negatives, falls through to the integer format.
            switch (n)
            {
                case 1: return "###,###,###,##0.0";
                case 2: return "###,###,###,##0.00";
                case 3: return "###,###,###,##0.000";
                case 4: return "###,###,###,##0.0000";
            }
            return "###,###,###,##0";
        }
        public static bool SetCheck(int value, params RadioButton[] param)
        {
            // -1 is the value GetCheck returns when nothing is checked. That value, and any
            // position past the end of the array, return false without changing any button.
            if (value == -1) return false;
            if (param.Length <= value) return false;
            param[value].Checked = true;
            return true;
        }
        public static int GetCheck(params RadioButton[] param)
        {
            int no = 0;
            foreach (RadioButton obj in param)
            {
                // The result is the position of the first checked button in argument order, so the
                // caller's argument order defines the numbering.
                if (obj.Checked) return no;
                no++;
            }
            return -1;
        }
        public static void Enabled(bool enabled,params ButtonBase[] param)
        {
            foreach (ButtonBase obj in param)
            {
                obj.Enabled = enabled;
            }
        }
    }
}
