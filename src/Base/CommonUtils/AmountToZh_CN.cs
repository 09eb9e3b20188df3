/*
 * Spells a string of decimal digits in formal Chinese numerals. GetUpperDigits walks the digits
 * left to right, writing each nonzero digit with its place unit and adding 万 or 亿 after each
 * four-digit group that holds a nonzero digit; runs of zeros mostly collapse into one 零.
 * GetUpperDigit maps one character and returns non-digits unchanged.
 */
using System;
using System.Windows;
using System.Text;

namespace W.Client.Base.CommonUtils
{
    public class AmountToZh_CN
    {
        public static string GetUpperDigits(string digits)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < digits.Length; i++)
            {
                char n = digits[i];
                int power = (digits.Length - i) - 1;
                // True if the up-to-four digits ending at i hold a nonzero one; it only matters
                // where power % 4 is 0, which is a group's last digit.
                bool group = digits.Substring(Math.Max(0, i - 3), Math.Min(4, i + 1)).Trim('0').Length > 0;
                // A zero is written only for the input "0", or when the next digit is nonzero and
                // the zero is not the last digit of a nonempty group; e.g. 1001 traces to 壹仟零壹,
                // skipping the zero at power 2 because the digit after it is also zero.
                if ((n != '0') || ((digits.Length == 1) || ((((i + 1) < digits.Length) && (digits[i + 1] != '0')) && (((power % 4) != 0) || !group))))
                {
                    builder.Append(GetUpperDigit(n));
                }
                if (n != '0')
                {
                    switch ((power % 4))
                    {
                        case 1:
                            builder.Append("拾");
                            break;

                        case 2:
                            builder.Append("佰");
                            break;

                        case 3:
                            builder.Append("仟");
                            break;
                    }
                }
                if (((power % 4) == 0) && (power > 0) && group)
                {
                    // Powers 4, 12, 20… get 万 and powers 8, 16… get 亿; e.g. 100000 gives 壹拾万.
                    builder.Append(((power % 8) == 4) ? "万" : "亿");
                }
            }
            return builder.ToString();
        }

        private static char GetUpperDigit(char n)
        {
            if (!char.IsDigit(n))
            {
                return n;
            }
            switch (n)
            {
                case '1':
                    return '壹';

                case '2':
                    return '贰';

                case '3':
                    return '叁';

                case '4':
                    return '肆';

                case '5':
                    return '伍';

                case '6':
                    return '陆';

                case '7':
                    return '柒';

                case '8':
                    return '捌';

                case '9':
                    return '玖';
            }
            return '零';
        }
    }
}
