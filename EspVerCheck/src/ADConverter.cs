/*
 * Converts year strings written with a trailing '年' into Gregorian year numbers and compares two
 * such strings by year. GetDummyDate strips '年' and '/' and appends a fixed month and day so that
 * the text looks like a full date. ConvertToAD passes that text to DateTime.TryParse and keeps
 * only the year. CompYear relies on ConvertToAD for both inputs and returns 0 whenever either
 * input is null or cannot be converted.
 */
using System;

namespace EspVerCheck
{
    /// <summary>
    /// 西暦変換クラス
    /// </summary>
    public static class ADConverter
    {
        /// <summary>
        /// 読込む年月日に標準で追加される月と日
        /// 属性年月は、'年'で終わるので、
        /// ここで定義された月日を付加して、年月日とすることで、Parseが利用できるようになる
        /// </summary>
        private const string AppendDate = ".4.1";

        #region "西暦年への変換"

        /// <summary>
        /// 属性年月（和暦）を、年月日形式に変換する（ダミーの月日を付加する）
        /// </summary>
        /// <param name="Year">変換すべき和暦</param>
        /// <returns>年月日形式に変更した和暦</returns>
        public static string GetDummyDate(string Year)
        {
            // Argチェック
            if (Year == null) { return null; }

            // 和暦の年に属性月日を付加して、日付形式に変換した結果を返す
            return Year.Replace("年", "").Replace("/", "") + ADConverter.AppendDate;
        }

        /// <summary>
        /// 属性月日（和暦）を、西暦年に変換する
        /// </summary>
        /// <param name="Original">変換すべき和暦</param>
        /// <param name="AD">変換先の西暦年（変換エラーの場合は、int.MinValueがセットされる）</param>
        /// <returns>変換処理の成否</returns>
        public static bool ConvertToAD(string Original, out int AD)
        {
            // Argチェック
            if (string.IsNullOrEmpty(Original))
            {
                // 初期化
                AD = int.MinValue;
                // 異常を返す
                return false;
            }

            // 文字列の前後に空白がある場合は除去
            string TrimStr = Original.Trim();
            // A string made only of whitespace becomes empty after trimming, so it fails here just
            // like null or empty input.
            if (string.IsNullOrEmpty(TrimStr))
            {
                // 初期化
                AD = int.MinValue;
                // 異常を返す
                return false;
            }

            // 年月日の形式にするためのダミー年月日を付加する
            TrimStr = ADConverter.GetDummyDate(TrimStr);

            // 日付を表す文字列を年月日に変換する
            DateTime Date;
            // TryParse uses the current culture, so "2001年" becomes "2001.4.1" and yields 2001
            // only if that culture accepts the dotted form.
            if (DateTime.TryParse(TrimStr, out Date))
            {
                // The dummy month and day are dropped here, so any two strings for the same year
                // convert to the same value.
                AD = Date.Year;
                // 成功を返す
                return true;
            }

            // 初期化
            AD = int.MinValue;
            // 失敗を返す
            return false;
        }

        /// <summary>
        /// 文字列を年単位で比較し、一致するかどうかを返す
        /// </summary>
        /// <param name="str1">年（日付形式）1</param>
        /// <param name="str2">年（日付形式）2</param>
        /// <returns>0:同じ　0以外：結果として取得した年の差</returns>
        /// <remarks>文字列を年単位で比較可能な日付形式に変換し、変換後の年を比較して結果を返す</remarks>
        public static int CompYear(string str1, string str2)
        {
            // Argチェック
            if (str1 == null && str2 == null)
            {
                // Any null input compares as equal, so a result of 0 cannot tell equal years apart
                // from missing input.
                return 0;
            }
            if (str1 == null)
            {
                return 0;
            }
            if (str2 == null)
            {
                return 0;
            }

            // Because of the short-circuit, val2 is never filled when str1 fails to convert; that
            // case falls through to return 0.
            int val1;
            int val2;
            // 正しく西暦年に変換できたかをチェック
            if (ConvertToAD(str1, out val1) && ConvertToAD(str2, out val2))
            {
                // 変換できた場合は変換した西暦年を比較する
                return val1.CompareTo(val2);
            }

            // 正しく日付形式に変換できなかった
            return 0;
        }

        #endregion

    }
}
