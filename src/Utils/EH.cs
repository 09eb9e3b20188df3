/*
 * Turns an error message into display text: a message containing one of three known codes maps to
 * its localized text, and any other message passes through unchanged.
 */
using System;

namespace W.Client.Utils
{
    public class EH
    {
        public static string Parse(string aMsg)
        {
            // Codes are checked in order, so a message holding both -1009 and -1001 gets the -1009
            // text.
            if (string.IsNullOrEmpty(aMsg)) return "";
            else if (aMsg.Contains("-1009")) return Language.TryGet("Lang.ExceptionCode.-1009");
            else if (aMsg.Contains("-1002")) return Language.TryGet("Lang.ExceptionCode.-1002");
            else if (aMsg.Contains("-1001")) return Language.TryGet("Lang.ExceptionCode.-1001");
            else return aMsg;
        }
    }
}
