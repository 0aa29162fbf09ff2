// 代替部品（スタブ）：市販のExcel出力部品 ExcelCreator の代わりです。
// どのパッケージ配布元からも入手できないため、Dorbebex.Tools の XlsSmall.cs が呼ぶメンバーだけを、
// メモリ上のブックに対して実際に行います（ファイルの読み書きはしません）。
using System;
using System.Collections.Generic;

namespace ExcelCreator
{
    /// <summary>
    /// メモリ上のブック
    /// </summary>
    public class XlsCreator
    {
        internal class Sheet
        {
            public string Name;
            public Dictionary<long, object> Cells = new Dictionary<long, object>();
            public HashSet<int> Breaks = new HashSet<int>();
        }
        private readonly List<Sheet> sheets = new List<Sheet>();
        private int sheetNo;

        public XlsCreator()
        {
            sheets.Add(new Sheet { Name = "Sheet1" });
        }
        /// <summary>
        /// 現在のシート番号
        /// </summary>
        public int SheetNo
        {
            get { return sheetNo; }
            set
            {
                if (value < 0 || value >= sheets.Count)
                    throw new ArgumentOutOfRangeException("SheetNo", "シート番号が不正です。");
                sheetNo = value;
            }
        }
        /// <summary>
        /// シート名からシート番号を返す。ないシートは末尾に追加する。
        /// </summary>
        public int SheetNo2(string name)
        {
            int no = sheets.FindIndex(s => s.Name == name);
            if (no >= 0) return no;
            sheets.Add(new Sheet { Name = name });
            return sheets.Count - 1;
        }
        /// <summary>
        /// 現在のシートのセル（"B67"）または範囲（"A1:C50"）
        /// </summary>
        public XlsCell Cell(string address)
        {
            return new XlsCell(sheets[sheetNo], address);
        }
    }

    /// <summary>
    /// セルまたはセル範囲
    /// </summary>
    public class XlsCell
    {
        private readonly XlsCreator.Sheet sheet;
        private readonly int col1, row1, col2, row2;

        internal XlsCell(XlsCreator.Sheet sheet, string address)
        {
            this.sheet = sheet;
            string[] parts = address.Split(':');
            Parse(parts[0], out col1, out row1);
            Parse(parts[parts.Length - 1], out col2, out row2);
        }
        /// <summary>
        /// 値（文字列または数値）。範囲へ設定すると全セルに入り、範囲から読むと左上のセルの値を返す。
        /// </summary>
        public object Value
        {
            get
            {
                object v;
                sheet.Cells.TryGetValue(Key(col1, row1), out v);
                return v;
            }
            set
            {
                for (int r = row1; r <= row2; r++)
                    for (int c = col1; c <= col2; c++)
                        Put(Key(c, r), value);
            }
        }
        /// <summary>
        /// 文字列としての値
        /// </summary>
        public string Str
        {
            get { return Value == null ? "" : Convert.ToString(Value); }
            set { Value = value; }
        }
        /// <summary>
        /// この行の上に改ページがあるか
        /// </summary>
        public bool Break
        {
            get { return sheet.Breaks.Contains(row1); }
            set
            {
                if (value) sheet.Breaks.Add(row1);
                else sheet.Breaks.Remove(row1);
            }
        }
        /// <summary>
        /// 範囲の値を、左上をdestinationの左上に合わせて複写する（空のセルは空として複写する）
        /// </summary>
        public void Copy(string destination)
        {
            int dc, dr;
            Parse(destination.Split(':')[0], out dc, out dr);
            List<KeyValuePair<long, object>> copies = new List<KeyValuePair<long, object>>();
            for (int r = row1; r <= row2; r++)
                for (int c = col1; c <= col2; c++)
                {
                    object v;
                    sheet.Cells.TryGetValue(Key(c, r), out v);
                    copies.Add(new KeyValuePair<long, object>(Key(dc + c - col1, dr + r - row1), v));
                }
            foreach (KeyValuePair<long, object> copy in copies)
                Put(copy.Key, copy.Value);
        }

        private void Put(long key, object value)
        {
            if (value == null) sheet.Cells.Remove(key);
            else sheet.Cells[key] = value;
        }
        private static long Key(int col, int row)
        {
            return (long)row * 100000 + col;
        }
        private static void Parse(string address, out int col, out int row)
        {
            string a = address.Trim().ToUpperInvariant();
            int i = 0;
            col = 0;
            while (i < a.Length && a[i] >= 'A' && a[i] <= 'Z')
                col = col * 26 + (a[i++] - 'A' + 1);
            if (col == 0 || i == a.Length || !int.TryParse(a.Substring(i), out row) || row < 1)
                throw new ArgumentException("セル位置が不正です。[" + address + "]");
        }
    }
}
