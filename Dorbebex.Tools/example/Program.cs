/*
 * Reads a layout XML and a comma-separated detail file, writes a title and one row per detail line
 * into a spreadsheet through XlsCellSupport, then prints each non-empty cell. Cell positions come
 * from the layout's root element. Calls run in order: title, page count, counter reset, then one
 * LineAdd per detail line.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Dorbebex.Tools;
using ExcelCreator;

namespace Dorbebex.Tools.Example
{
    /// <summary>
    /// Dorbebex.Tools の使用例：レイアウトXMLと明細ファイルから帳票のセルを書き、書いたセルを表示する
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Exactly two arguments are needed; otherwise usage goes to stderr and the exit code
            // is 1.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("使い方: Dorbebex.Tools.Example.exe レイアウト.xml 明細.txt");
                return 1;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(args[0]);
            XmlNode node = doc.DocumentElement;
            // 1行目は表題、2行目以降は「品名,数量,金額」
            string[] lines = File.ReadAllLines(args[1]);

            XlsCreator xls = new XlsCreator();
            XlsCellSupport cs = new XlsCellSupport(xls, node);
            XlsPos title, name, quantity, amount;
            XlsPos.ReadPos(node, out title, "表題");
            XlsPos.ReadPos(node, out name, "品名");
            XlsPos.ReadPos(node, out quantity, "数量");
            XlsPos.ReadPos(node, out amount, "金額");

            // 表題をマスターページに書いてから、明細の件数分のページへ複写する
            cs.HeaderValue(title, lines[0]);
            // Ceiling division over detail lines: 26 lines with PageDataMax 10 give (25+9)/10 = 3
            // pages.
            int pages = (lines.Length - 1 + cs.PageDataMax - 1) / cs.PageDataMax;
            cs.SetPages(pages);
            cs.ClearDataCount();
            for (int i = 1; i < lines.Length; i++)
            {
                string[] f = lines[i].Split(',');
                // 金額は整数に四捨五入
                cs.LineAdd(name, f[0], quantity, f[1], amount,
                    SMath.Rounds(double.Parse(f[2], CultureInfo.InvariantCulture), 1, 0));
            }

            for (int row = 1; row <= pages * cs.Row; row++)
            {
                // A page break is checked only on column A and reported above that row.
                if (xls.Cell("A" + row).Break)
                    Console.WriteLine("--- 改ページ（" + row + "行目の上） ---");
                // Walks single-letter columns from A up to cs.Col[0].
                for (char col = 'A'; col <= cs.Col[0]; col++)
                {
                    object value = xls.Cell(col.ToString() + row).Value;
                    if (value != null)
                        Console.WriteLine(col.ToString() + row + "\t" + value);
                }
            }
            return 0;
        }
    }
}
