/*
 * NUnit checks for the shared Dorbebex.Tools helpers, each tying concrete inputs to expected
 * outputs: rounding and numeric checks, form-control helpers, typed registry and XML reads with
 * their fallback defaults, and layout-driven writing into the in-memory XlsCreator. Node parses an
 * XML string into its root element, and both test classes build their configuration nodes with it.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using NUnit.Framework;
using Dorbebex.Tools;
using ExcelCreator;

namespace Tests
{
    public class DorbebexToolsTests
    {
        internal static XmlNode Node(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        [Test]
        public void PrevInstance_IsFalseForASingleRun()
        {
            // Expects false for a lone test run.
            Assert.That(Dorbebex.Tools.Program.PrevInstance(), Is.False);
        }

        [Test]
        public void SMath_IsNumericAndRoundsEachType()
        {
            // Thousands separators are accepted as numeric, and a boxed int counts as numeric too.
            Assert.That(SMath.IsNumeric("1,234.5"), Is.True);
            Assert.That(SMath.IsNumeric("abc"), Is.False);
            Assert.That(SMath.IsNumeric((object)12), Is.True);

            // Each case is paired with its negative, and every pair expects the same magnitude
            // with the sign kept; for example, 2.345 gives 2.35 and -2.345 gives -2.35.
            Assert.That(SMath.Rounds(2.345, 1, 2), Is.EqualTo(2.35));
            Assert.That(SMath.Rounds(-2.345, 1, 2), Is.EqualTo(-2.35));
            Assert.That(SMath.Rounds(1.231, 2, 2), Is.EqualTo(1.24));
            Assert.That(SMath.Rounds(-1.231, 2, 2), Is.EqualTo(-1.24));
            Assert.That(SMath.Rounds(1.239, 3, 2), Is.EqualTo(1.23));
            Assert.That(SMath.Rounds(-1.239, 3, 2), Is.EqualTo(-1.23));
            Assert.That(SMath.Rounds(1011.0398, 4, 3), Is.EqualTo(1010));
            Assert.That(SMath.Rounds(1.5, 9, 0), Is.EqualTo(0));

            Assert.That(SMath.RoundsMargin(2.344, 1, 2), Is.EqualTo(0.004).Within(1e-9));
            // Measured against the Rounds results above, these margins are the rounded value minus
            // the input: 1.24 − 1.231 = 0.009, 1.23 − 1.239 = −0.009, and 1010 − 1011.0398 =
            // −1.0398.
            Assert.That(SMath.RoundsMargin(1.231, 2, 2), Is.EqualTo(0.009).Within(1e-9));
            Assert.That(SMath.RoundsMargin(1.239, 3, 2), Is.EqualTo(-0.009).Within(1e-9));
            Assert.That(SMath.RoundsMargin(1011.0398, 4, 3), Is.EqualTo(-1.0398).Within(1e-9));
            Assert.That(SMath.RoundsMargin(1.5, 9, 0), Is.EqualTo(0));
        }

        [Test]
        public void SMath_ValidDigits()
        {
            // The expected values keep three digits from the left: 1011.0398 goes up to 1020 and
            // down to 1010, 1010 and 99.5 already fit and stay, and a negative input expects 0.
            Assert.That(SMath.ToValidUp(1011.0398, 3), Is.EqualTo(1020));
            Assert.That(SMath.ToValidUp(1010, 3), Is.EqualTo(1010));
            Assert.That(SMath.ToValidUp(99.5, 3), Is.EqualTo(99.5));
            Assert.That(SMath.ToValidUp(-5, 3), Is.EqualTo(0));
            Assert.That(SMath.ToValidDown(1011.0398, 3), Is.EqualTo(1010));
        }

        [Test]
        public void Forms_FormatChecksAndEnabled()
        {
            // The digit count sets the number of zeros after the decimal point, and 0 gives a
            // pattern with no point at all.
            Assert.That(Dorbebex.Tools.Forms.GetDisplayFormat(2), Is.EqualTo("###,###,###,##0.00"));
            Assert.That(Dorbebex.Tools.Forms.GetDisplayFormat(0), Is.EqualTo("###,###,###,##0"));

            RadioButton a = new RadioButton(), b = new RadioButton(), c = new RadioButton();
            // With no button checked, GetCheck expects -1. SetCheck refuses -1 and 3, which fall
            // outside the three buttons' indices 0 to 2, and returns false; index 1 checks b and
            // returns true.
            Assert.That(Dorbebex.Tools.Forms.GetCheck(a, b, c), Is.EqualTo(-1));
            Assert.That(Dorbebex.Tools.Forms.SetCheck(-1, a, b, c), Is.False);
            Assert.That(Dorbebex.Tools.Forms.SetCheck(3, a, b, c), Is.False);
            Assert.That(Dorbebex.Tools.Forms.SetCheck(1, a, b, c), Is.True);
            Assert.That(Dorbebex.Tools.Forms.GetCheck(a, b, c), Is.EqualTo(1));

            Button button = new Button();
            CheckBox check = new CheckBox();
            Dorbebex.Tools.Forms.Enabled(false, button, check);
            Assert.That(button.Enabled || check.Enabled, Is.False);
        }

        [Test]
        public void SRegistry_TypedReadsAndDefaults()
        {
            const string keyName = "Software\\DorbebexToolsTest";
            // The key is written under the current user, and finally deletes the whole key so that
            // a rerun starts empty.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(keyName);
            try
            {
                key.SetValue("Int", 5, RegistryValueKind.DWord);
                key.SetValue("Double", "2.5");
                key.SetValue("False", "False");
                key.SetValue("True", "True");
                key.SetValue("Text", "abc");
                key.SetValue("Empty", "");

                Assert.That(SRegistry.GetValueInt(key, "Int"), Is.EqualTo(5));
                // A missing value falls back to 0 or to the given default, and text that is not a
                // number falls back to the given default too.
                Assert.That(SRegistry.GetValueInt(key, "None"), Is.EqualTo(0));
                Assert.That(SRegistry.GetValueInt(key, "Int", 7), Is.EqualTo(5));
                Assert.That(SRegistry.GetValueInt(key, "None", 7), Is.EqualTo(7));
                Assert.That(SRegistry.GetValueInt(key, "Text", 7), Is.EqualTo(7));

                Assert.That(SRegistry.GetValueDouble(key, "Double"), Is.EqualTo(2.5));
                Assert.That(SRegistry.GetValueDouble(key, "Double", 1.5), Is.EqualTo(2.5));
                Assert.That(SRegistry.GetValueDouble(key, "None", 1.5), Is.EqualTo(1.5));

                Assert.That(SRegistry.GetValueBool(key, "False"), Is.False);
                // A missing bool with no default expects true, unlike GetValueInt, which gives 0.
                Assert.That(SRegistry.GetValueBool(key, "None"), Is.True);
                Assert.That(SRegistry.GetValueBool(key, "True", false), Is.True);
                Assert.That(SRegistry.GetValueBool(key, "Text", false), Is.False);
                Assert.That(SRegistry.GetValueBool(key, "None", true), Is.True);

                Assert.That(SRegistry.GetValueStr(key, "Text"), Is.EqualTo("abc"));
                Assert.That(SRegistry.GetValueStr(key, "None"), Is.EqualTo(""));
                // An empty string counts as absent, so the supplied default comes back.
                Assert.That(SRegistry.GetValueStr(key, "Empty", "def"), Is.EqualTo("def"));
            }
            finally
            {
                key.Close();
                Registry.CurrentUser.DeleteSubKeyTree(keyName);
            }
        }

        [Test]
        public void Xml_FindAndValues()
        {
            // The N elements carry id attributes for Find; E is present but empty and Z is absent,
            // so the two kinds of missing value can be told apart.
            XmlNode root = Node("<R><N id='1' v='a'/><N id='2' v='b'/><D>2.5</D><I>3</I><F>2.7</F><X>abc</X><B>False</B><E></E></R>");
            Assert.That(Xml.Find(root, "N", "id", "2").Attributes["v"].Value, Is.EqualTo("b"));
            Assert.That(Xml.Find(root, "N", "id", "3"), Is.Null);

            Assert.That(Xml.GetValueDouble(root, "D"), Is.EqualTo(2.5));
            Assert.That(Xml.GetValueDouble(root, "X"), Is.EqualTo(0));
            Assert.That(Xml.GetValueDouble(root, "Z", 9), Is.EqualTo(9));
            Assert.That(Xml.GetValueDouble(root, "X", 9), Is.EqualTo(9));
            Assert.That(Xml.GetValueInt(root, "I"), Is.EqualTo(3));
            Assert.That(Xml.GetValueInt(root, "Z"), Is.EqualTo(0));
            Assert.That(Xml.GetValueInt(root, "X", 9), Is.EqualTo(9));
            // 2.7 read as an int expects 3, so the text is rounded rather than truncated, and the
            // default is not used.
            Assert.That(Xml.GetValueInt(root, "F"), Is.EqualTo(3));
            Assert.That(Xml.GetValueInt(root, "F", 9), Is.EqualTo(3));
            Assert.That(Xml.GetValueBool(root, "B"), Is.False);
            // An empty element reads as true, while an absent one reads as false or the given
            // default.
            Assert.That(Xml.GetValueBool(root, "E"), Is.True);
            Assert.That(Xml.GetValueBool(root, "Z"), Is.False);
            Assert.That(Xml.GetValueBool(root, "Z", true), Is.True);
            Assert.That(Xml.GetValueString(root, "X"), Is.EqualTo("abc"));
            Assert.That(Xml.GetValueString(root, "Z"), Is.EqualTo(""));
            Assert.That(Xml.GetValueString(root, "Z", "def"), Is.EqualTo("def"));
        }

        [Test]
        public void Xml_Attributes()
        {
            XmlNode node = Node("<N i='4' d='1.5' s='x' bad='abc'/>");
            Assert.That(Xml.GetAttributeInt(node, "i"), Is.EqualTo(4));
            Assert.That(Xml.GetAttributeInt(node, "bad"), Is.EqualTo(0));
            Assert.That(Xml.GetAttributeInt(node, "none"), Is.EqualTo(0));
            // 1.5 read as an int expects 2, so attribute reads round the same way element reads
            // do, and the generic form below is held to the same results.
            Assert.That(Xml.GetAttributeInt(node, "d"), Is.EqualTo(2));
            Assert.That(Xml.GetAttributeDouble(node, "d"), Is.EqualTo(1.5));
            Assert.That(Xml.GetAttributeDouble(node, "bad"), Is.EqualTo(0));
            Assert.That(Xml.GetAttributeString(node, "s"), Is.EqualTo("x"));
            Assert.That(Xml.GetAttributeString(node, "none"), Is.EqualTo(""));

            Assert.That(Xml.GetAttribute<string>(node, "s"), Is.EqualTo("x"));
            Assert.That(Xml.GetAttribute<string>(node, "none"), Is.EqualTo(""));
            Assert.That(Xml.GetAttribute<double>(node, "d"), Is.EqualTo(1.5));
            Assert.That(Xml.GetAttribute<int>(node, "i"), Is.EqualTo(4));
            Assert.That(Xml.GetAttribute<int>(node, "none"), Is.EqualTo(0));
            Assert.That(Xml.GetAttribute<int>(node, "d"), Is.EqualTo(2));
            Assert.That(Xml.GetAttribute<double>(node, "bad"), Is.EqualTo(0));

            Xml.SetAttribute(node, "s", "y");
            Xml.SetAttribute(node, "LastDate", "2026/12/14");
            Assert.That(node.Attributes["s"].Value, Is.EqualTo("y"));
            Assert.That(node.Attributes["LastDate"].Value, Is.EqualTo("2026/12/14"));
        }

        /// <summary>
        /// The root attributes are read as layout settings, and each child element is one cell
        /// position given by ROW and a column letter; 空 has an empty COL.
        /// </summary>
        private const string Layout =
            "<L 行数='10' 列数='D' ページデータ数='3' ヘッダ行数='4' 改ページ='2' シート名='明細'>" +
            "<表題 ROW='2' COL='B'/><品名 ROW='5' COL='A'/><金額 ROW='5' COL='D'/><空 ROW='5' COL=''/></L>";

        [Test]
        public void XlsPos_ReadPos()
        {
            XlsPos pos;
            XlsPos.ReadPos(Node(Layout), out pos, "金額");
            Assert.That(pos.Row, Is.EqualTo(5));
            Assert.That(pos.Col, Is.EqualTo("D"));
            XlsPos.ReadPos(Node(Layout), out pos, "なし");
            Assert.That(pos.Row, Is.EqualTo(0));
            Assert.That(pos.Col, Is.EqualTo(""));
        }

        [Test]
        public void XlsCellSupport_RecordsAndHeadersAcrossPages()
        {
            XmlNode node = Node(Layout);
            XlsCreator xls = new XlsCreator();
            XlsCellSupport cs = new XlsCellSupport(xls, node);
            // The constructor is expected to switch to the layout's sheet, and SheetNo2 finds that
            // sheet or would add it, so the equality shows the current sheet is 明細.
            Assert.That(xls.SheetNo, Is.EqualTo(xls.SheetNo2("明細")));
            Assert.That(cs.DataDest, Is.EqualTo(2));
            XlsPos title, name, amount, empty;
            XlsPos.ReadPos(node, out title, "表題");
            XlsPos.ReadPos(node, out name, "品名");
            XlsPos.ReadPos(node, out amount, "金額");
            XlsPos.ReadPos(node, out empty, "空");

            for (int i = 1; i <= 4; i++)
                cs.LineAdd(new XlsPos[] { name, amount, empty }, new string[] { "品" + i, (i * 100).ToString(), "x" });
            cs.HeaderValue(title, "2ページ目");
            cs.Value(name, "");

            // The expected cells put records 2 rows apart starting at row 5, with the next page 10
            // rows lower: 品1 at A5, 品3's 300 at D9, 品4 on page two at A15, and the page-two title
            // at B12.
            Assert.That(xls.Cell("A5").Value, Is.EqualTo("品1"));
            Assert.That(xls.Cell("D9").Value, Is.EqualTo("300"));
            Assert.That(xls.Cell("A15").Value, Is.EqualTo("品4"));
            Assert.That(xls.Cell("B12").Value, Is.EqualTo("2ページ目"));
            Assert.That(cs.PageCount, Is.EqualTo(1));
            Assert.That(cs.DataCount, Is.EqualTo(1));
            // A17, the next record slot after 品4 by the same spacing, holds no value after the
            // empty write.
            Assert.That(xls.Cell("A17").Value, Is.Null);
        }

        [Test]
        public void XlsCellSupportBase_WritesAtTheNodesAddress()
        {
            XlsCreator xls = new XlsCreator();
            // Each child element's text is the cell address its name writes to; a name with no
            // element writes nothing and is not expected to throw.
            XlsCellSupportBase cs = new XlsCellSupportBase(xls, Node("<L><合計>C3</合計><名前>A1</名前></L>"));
            cs.Value("合計", 12.5);
            cs.Value("名前", "見積");
            cs.Value("なし", "x");
            Assert.That(xls.Cell("C3").Value, Is.EqualTo(12.5));
            Assert.That(xls.Cell("A1").Str, Is.EqualTo("見積"));
        }

        [Test]
        public void XlsCellSupport_SetPagesCopiesMasterAndBreaks()
        {
            XlsCreator xls = new XlsCreator();
            XlsCellSupport cs = new XlsCellSupport(xls, Node(Layout));
            cs.HeaderValue(new XlsPos(2, "B"), "表題");
            cs.HeaderValue(new XlsPos(10, "D"), 1.5);
            xls.Cell("A11").Value = "消える";
            // Header values written on page one are expected on each of the four pages, 10 rows
            // apart (B2 at B12 and B32, D10 at D40). A11, set before the call, is expected empty
            // afterwards, so page two is overwritten including its blank cells, and B42 lies past
            // the last page.
            cs.SetPages(4);

            Assert.That(xls.Cell("B12").Value, Is.EqualTo("表題"));
            Assert.That(xls.Cell("B32").Value, Is.EqualTo("表題"));
            Assert.That(xls.Cell("D40").Value, Is.EqualTo(1.5));
            Assert.That(xls.Cell("A11").Value, Is.Null);
            Assert.That(xls.Cell("B42").Value, Is.Null);
            Assert.That(xls.Cell("A11").Break, Is.False);
            // Only row 21, the first row of page three, is expected to carry a break.
            Assert.That(xls.Cell("A21").Break, Is.True);
            Assert.That(xls.Cell("A31").Break, Is.False);
        }
    }
}
