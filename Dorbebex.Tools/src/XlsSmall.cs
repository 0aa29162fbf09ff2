/*
 * Writes values into spreadsheet cells through an XlsCreator, with cell positions taken from XML.
 * XlsPos holds a row number and column letters read from ROW and COL attributes.
 * XlsCellSupportBase writes to the cell named by a child node's text. XlsCellSupport places
 * repeated records into page blocks of Row lines, offsetting each record by page and by its index
 * within the page; LineAdd advances these counters after each record. SetPages copies the first
 * block onto later pages and inserts page breaks.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ExcelCreator;

namespace Dorbebex.Tools
{
    /// <summary>
    /// 出力位置を意味する
    /// </summary>
    public class XlsPos
    {
        public int Row;
        public string Col;

        public XlsPos() { }

        public XlsPos(int row, string col)
        {
            Row = row; Col = col;
        }
        
        /// <summary>
        /// ＸＭＬ値から出力位置を取得する。
        /// </summary>
        /// <param name="Node"></param>
        /// <param name="pos"></param>
        /// <param name="name"></param>
        public static void ReadPos(XmlNode Node, out XlsPos pos, string name)
        {
            // Row 0 and Col "" are the defaults, so a missing node or attribute yields a position
            // that XlsCellSupport's Value and HeaderValue skip because Col is empty.
            pos = new XlsPos();
            pos.Row = 0;
            pos.Col = "";
            XmlAttribute attr;
            XmlNode N = Node.SelectSingleNode(name);
            if (N == null) return;
            attr = N.Attributes["ROW"];
            // Convert.ToInt32 on the attribute text throws FormatException unless the text is an
            // integer.
            if (attr != null) pos.Row = Convert.ToInt32(attr.Value);
            attr = N.Attributes["COL"];
            if (attr != null) pos.Col = attr.Value;
        }
    }
    /// <summary>
    /// セル出力に特化したクラス
    /// </summary>
    public class XlsCellSupportBase
    {
        public XlsCreator xlsCreator;
        public XmlNode Node;
        public XlsCellSupportBase(XlsCreator xlsCreator)
        {
            this.xlsCreator = xlsCreator;
        }
        public XlsCellSupportBase(XlsCreator xlsCreator, XmlNode Node)
        {
            this.xlsCreator = xlsCreator;
            this.Node = Node;
        }
        public void Value(string name, double value)
        {
            XmlNode N= Node.SelectSingleNode(name);
            if (N == null) return;
            // Node must be set, and only the two-argument constructor sets it. The selected node's
            // InnerText is passed unchanged to Cell as the address.
            xlsCreator.Cell(N.InnerText).Value = value;
        }
        public void Value(string name, string value)
        {
            XmlNode N = Node.SelectSingleNode(name);
            if (N == null) return;
            xlsCreator.Cell(N.InnerText).Str = value;
        }
    }
    /// <summary>
    /// Excel出力のほとんどの処理を支援するクラスである。
    /// セグメント名：位置情報;
    /// </summary>
    public class XlsCellSupport
    {
        public XlsCreator xlsCreator;
        /// <summary>
        /// Row is the number of lines in one page block, PageDataMax the records per page, HeadRow
        /// the header lines at the top of a block, and DataDest the line spacing between records.
        /// </summary>
        public int Row, PageDataMax, HeadRow, DataDest;
        public string Col;
        public string SheetsName;
        public int DataCount;
        public int PageCount;
        public int Break;
        
        public XlsCellSupport(XlsCreator xlsCreator)
        {
            this.xlsCreator = xlsCreator;
            // A Break value of 1 makes SetPages put a page break before every copied page.
            Break = 1;
        }
        public XlsCellSupport(XlsCreator xlsCreator,XmlNode Node)
            :this(xlsCreator)
        {
            Row = Xml.GetAttributeInt(Node, "行数");
            Col = Xml.GetAttributeString(Node, "列数");
            PageDataMax = Xml.GetAttributeInt(Node, "ページデータ数");
            HeadRow = Xml.GetAttributeInt(Node, "ヘッダ行数");
            // Example: Row 50, HeadRow 10 and PageDataMax 20 give (50 - 10) / 20 = 2 lines per
            // record. This is integer division, so PageDataMax 0 throws DivideByZeroException.
            DataDest = (Row - HeadRow) / PageDataMax;
            // A missing 改ページ attribute reads as 0 here, replacing the default of 1 set by the
            // other constructor.
            Break = Xml.GetAttributeInt(Node, "改ページ");
            SheetsName = Xml.GetAttributeString(Node, "シート名");
            this.xlsCreator.SheetNo = this.xlsCreator.SheetNo2(SheetsName);
        }
        public void ClearDataCount()
        {
            DataCount = 0;
            PageCount = 0;
        }
        public void AddDataCount()
        {
            DataCount++;
            // After PageDataMax records, AddPageCount resets DataCount and moves to the next page
            // block, so the next record starts at the top of that block.
            if (DataCount == PageDataMax)
                AddPageCount();
        }
        public void AddPageCount()
        {
            DataCount = 0;
            PageCount++;
        }
        public void Value(XlsPos pos,string value)
        {
            if (pos.Col == "" || value == "") return;
            // Example: Row 50, DataDest 2, pos.Row 12, PageCount 1 and DataCount 3 give 50 + 12 +
            // 6 = 68, so column "C" writes to "C68". Empty strings are not written, while the
            // double overload writes even 0.
            xlsCreator.Cell(pos.Col + 
                (PageCount*Row+pos.Row + DataDest*DataCount).ToString()).Value = value;
        }
        public void Value(XlsPos pos, double value)
        {
            if (pos.Col == "") return;
            xlsCreator.Cell(pos.Col +
                (PageCount * Row + pos.Row + DataDest * DataCount).ToString()).Value = value;
        }
        public void HeaderValue(XlsPos pos, string value)
        {
            if (pos.Col == "") return;
            // Header cells ignore DataCount, so the value lands at pos.Row inside the current page
            // block.
            xlsCreator.Cell(pos.Col + (PageCount * Row + pos.Row).ToString()).Value = value;
        }
        public void HeaderValue(XlsPos pos, double value)
        {
            if (pos.Col == "") return;
            xlsCreator.Cell(pos.Col + (PageCount * Row + pos.Row).ToString()).Value = value;
        }
        /// <summary>
        /// ページ数を長さで判断するから注意。
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="value"></param>
        public void LineAdd(XlsPos[] pos, string[] value)
        {
            // value needs at least as many entries as pos. Each call counts as exactly one record,
            // however many cells it fills.
            for (int i = 0; i < pos.Length; i++)
                Value(pos[i], value[i]);

            AddDataCount();
        }
        public void LineAdd(List<XlsPos> pos, List<string> value)
        {
            for (int i = 0; i < pos.Count; i++)
                Value(pos[i], value[i]);

            AddDataCount();
        }
        public void LineAdd(XlsPos pos,string value)
        {
            Value(pos, value);
            AddDataCount();
        }
        public void LineAdd(XlsPos pos, double value)
        {
            Value(pos, value);
            AddDataCount();
        }
        public void LineAdd(XlsPos pos1, string value1, XlsPos pos2, string value2, XlsPos pos3, double value3)
        {
            Value(pos1, value1);
            Value(pos2, value2);
            Value(pos3, value3);
            AddDataCount();
        }
        public void LineAdd(XlsPos pos1, string value1, XlsPos pos2, string value2, XlsPos pos3, double value3
            , XlsPos pos4, double value4)
        {
            Value(pos1, value1);
            Value(pos2, value2);
            Value(pos3, value3);
            Value(pos4, value4);
            AddDataCount();
        }
        public void SetPages(int PageNum)
        {
            // The first page block is the copy source. For example, Col "H" and Row 50 give
            // "A1:H50"; for i = 1 it is copied to "A51:H100".
            string formula1 = "A1:" + Col + Row.ToString();
            string formula2;
            // PageNum is the total number of pages; page 0 is the source itself, so a PageNum of 1
            // or less copies nothing.
            for (int i = 1; i < PageNum; i++)
            {
                formula2 = "A" + Convert.ToString(i * Row + 1) + ":" 
                    + Col + Convert.ToString(i * Row + Row);
                xlsCreator.Cell(formula1).Copy(formula2);
                // A break is set before every Break-th copied page: Break 2 sets breaks at i = 2,
                // 4, and so on.
                if ((i % Break) == 0)
                {
                    xlsCreator.Cell("A" + Convert.ToString(i * Row + 1)).Break = true;
                }
            }
        }
    }
}
