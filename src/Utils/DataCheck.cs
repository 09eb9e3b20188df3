/*
 * Checks that a required value is present and, when it is missing, shows the localized Required
 * message with the field label aMsg filled in.
 */
using NPOI.SS.Formula.Functions;
using System.Windows;

namespace W.Client.Utils
{
    public static class DataCheck
    {
        public static bool IsNullOrEmpty(string aData, string aMsg)
        {
            // Returns true when the value is missing, so a caller stops on true.
            if (string.IsNullOrEmpty(aData))
            {
                MessageBox.Show(Language.Get("Lang.Validate.Required", aMsg));
                return true;
            }
            return false;
        }

        public static bool IsNull<T>(T aData, string aMsg)
        {
            // The object cast lets the null test compile for an unconstrained T, so a non-nullable
            // value type always passes.
            if ((object)aData == null)
            {
                MessageBox.Show(Language.Get("Lang.Validate.Required", aMsg));
                return true;
            }
            return false;
        }
    }
}
