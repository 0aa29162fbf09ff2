/*
 * Numeric helpers. IsNumeric tests whether text parses as a double. Rounds and RoundsMargin choose
 * a rounding routine from a type code. The decimal-place routines scale by 10^digits in decimal,
 * apply Floor or Ceiling by sign, and scale back, so they behave symmetrically about zero.
 * ToValidUp and ToValidDown instead work on the value's string form, zeroing every character past
 * a given position.
 */
using System;

namespace Dorbebex.Tools
{
    public static class SMath
    {
        /// <summary>
        /// 文字列が数字であるか判定するメソッド
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static bool IsNumeric(string target)
        {
            // NumberStyles.Any accepts signs, group separators, currency symbols, exponents and
            // parentheses; the null provider means the current culture is used, so text such as
            // "1,000" counts as numeric.
            double result;
            return double.TryParse(
                target,
                System.Globalization.NumberStyles.Any,
                null,
                out result);
        }
        public static bool IsNumeric(object target)
        {
            // The object's ToString supplies the text, so a null target throws
            // NullReferenceException.
            return IsNumeric(target.ToString());
        }
        /// <summary>
        /// フォームの計数端数処理メソッド
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="RoundType">１：四捨五入２：繰上げ３繰下げ４端数切捨</param>
        /// <param name="digits">端数処理を行う桁数</param>
        /// <returns></returns>
        public static double Rounds(double value, int RoundType, int digits)
        {
            // For codes 1 to 3, digits means decimal places. For code 4 it means a count of
            // leading characters kept by ToValidDown.
            if (RoundType == 1)
                return ToHalfAdjust(value, digits);
            else if (RoundType == 2)
                return ToRoundUp(value, digits);
            else if (RoundType == 3)
                return ToRoundDown(value, digits);
            else if (RoundType == 4)
                return ToValidDown(value, digits);
            // Any code other than 1 to 4 returns 0, not the input value.
            return 0;
        }
        /// <summary>
        /// Example for type 1: value 2.345 at 2 digits rounds to 2.35, so the result is 2.345 -
        /// 2.35, about -0.005; a value that rounds down, like 2.344, gives about +0.004.
        /// </summary>
        public static double RoundsMargin(double value, int RoundType, int digits)
        {
            // Type 1 gives the amount removed. Types 2 to 4 give the adjustment to add, which is
            // positive for up and negative for down.
            if (RoundType == 1)
                return value - ToHalfAdjust(value, digits);
            else if (RoundType == 2)
                return ToRoundUp(value, digits) - value;
            else if (RoundType == 3)
                return -(value - ToRoundDown(value, digits));
            else if (RoundType == 4)
                return -(value - ToValidDown(value, digits));
            // Unknown codes give a margin of 0.
            return 0;
        }
        /// <summary>
        /// ０のとき、切り上げがおきてしまいだめだった。。
        /// 数学関数Roundとは少し違う、切り捨て切り上げもらえるじゃん
        /// </summary>
        /// <param name="value"></param>
        /// <param name="digits"></param>
        /// <returns></returns>
        public static double ToHalfAdjust(double value, int digits)
        {
            // Example: value 2.345 at 2 digits gives num 100; 234.5 + 0.5 floors to 235, then
            // 2.35. For -2.345, the Ceiling branch gives -2.35, so halves move away from zero.
            // Zero takes the Ceiling branch, where Ceiling(-0.5) is 0. The casts to decimal throw
            // OverflowException for magnitudes outside the decimal range.
            double num = Math.Pow(10, digits);
            if (value > 0)
                return (double)(Math.Floor((decimal)value * (decimal)num + 0.5m) / (decimal)num);
            else
                return (double)(Math.Ceiling((decimal)value * (decimal)num - 0.5m) / (decimal)num);
        }
        /// <summary>
        /// 切り上げメソッド
        /// </summary>
        public static double ToRoundUp(double value, int digits)
        {
            // Rounds away from zero: 1.231 at 2 digits becomes 123.1, ceiling 124, result 1.24.
            // -1.231 takes the Floor branch and gives -1.24.
            double num = Math.Pow(10, digits);
            if(value > 0)
                return (double)(Math.Ceiling((decimal)value * (decimal)num) / (decimal)num);
            else
                return (double)(Math.Floor((decimal)value * (decimal)num) / (decimal)num);
        }
        /// <summary>
        /// 切り捨てメソッド
        /// </summary>
        public static double ToRoundDown(double value, int digits)
        {
            // Rounds toward zero: 1.239 at 2 digits gives 1.23, and -1.239 gives -1.23.
            double num = Math.Pow(10, digits);
            if(value > 0)
                return (double)(Math.Floor((decimal)value * (decimal)num) / (decimal)num);
            else
                return (double)(Math.Ceiling((decimal)value * (decimal)num) / (decimal)num);
        }

        /// <summary>
        /// 指定した整数部分の桁で有効桁数に切り上げ
        /// </summary>
        /// <param name="value">切り上げ対象の数値</param>
        /// <param name="digits">整数部分の桁数</param>
        /// <returns>1011.0398から、整数部分の桁数で3を指定の場合は 1020を返す</returns>
        public static double ToValidUp(double value, int digits)
        {
            // Negative inputs give 0. Inputs below 10^digits, such as 999 when digits is 3, are
            // returned unchanged.
            if (value < 0)
            {
                return 0;
            }

            double ts = Math.Pow(10, digits);
            if (value < ts)
            {
                return value;
            }

            int addT = 0;
            bool check = false;
            // Trace for 1011.0398 at 3 digits: the string is "1011.0398". Every character from
            // position 3 on, except '.', becomes '0', giving "1010.0000". addT counts the zeroed
            // characters before the point, which is 1 here.
            char[] charAry = value.ToString().ToCharArray();
            for (int i = 0; i < charAry.Length; i++)
            {

                if ('.' == charAry[i])
                {
                    check = true;
                }
                if (i >= digits && '.' != charAry[i])
                {
                    charAry[i] = '0';

                    if (!check)
                    {
                        addT++;
                    }
                }
            }

            double chg = Convert.ToDouble(new string(charAry));
            // If zeroing removed nothing, as with 1000 at 3 digits, the value is already at that
            // precision and is returned as is. Otherwise 10^addT is added, giving 1010 + 10 =
            // 1020.
            if (chg == value)
            {
                return value;
            }

            return chg + Math.Pow(10, addT);
        }
        /// <summary>
        /// 指定した整数部分の桁で有効桁数に切り捨て
        /// </summary>
        /// <param name="value">切り捨て対象の数値</param>
        /// <param name="digits">整数部分の桁数</param>
        /// <returns>1011.0398から、整数部分の桁数で3を指定の場合は 1010を返す</returns>
        public static double ToValidDown(double value, int digits)
        {
            // Keeps the first digits characters of the string form and zeroes the rest, except
            // '.'. For example, 1011.0398 at 3 digits becomes "1010.0000", which is 1010. A minus
            // sign uses one position: -1011.5 at 3 digits becomes "-1000.0", which is -1000.
            char[] charAry = value.ToString().ToCharArray();
            for (int i = 0; i < charAry.Length; i++)
            {

                if (i >= digits && '.' != charAry[i])
                {
                    charAry[i] = '0';
                }
            }

            return Convert.ToDouble(new string(charAry));

        }
    }
}
