/*
 * Holds the shared static state that Check fills and reads. Program entries are indexed by ePgIdx.
 * Standard entries and local database values sit in 18 slots aligned with KijyunNoArray, and
 * shortcuts point to the main program and the Kok standard. PgInfo and KijyunInfo copy attributes
 * from nodes of the downloaded list, while DbInfo holds values read from the local database.
 * Check.LoadVer replaces these arrays on each load, so readers must run after it.
 */
using System;
using System.Xml;
using Dorbebex.Tools;

namespace EspVerCheck
{
	/// <summary>
	/// 定数/列挙体クラス 
	/// </summary>
	public class GlobalType
	{
		#region PgInfoクラス
		/// <summary>
		/// 本体・バージョン確認プログラム情報一覧
		/// </summary>
		public class PgInfo
		{
			/// <summary>
			/// プロダクト名
			/// </summary>
			public String ProductName;	
			/// <summary>
			/// プロダクトバージョン
			/// </summary>
			public String ProductVer;
			/// <summary>
			/// 会計年度
			/// </summary>
			public String Nendo;
			/// <summary>
			/// 実行ファイル名
			/// </summary>
			public String ExeName;
			/// <summary>
			/// UpMark
			/// </summary>
			public String UpMark;
			/// <summary>
			/// 最新バージョン
			/// </summary>
			public String NewVer;
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="Node"></param>
			public PgInfo(XmlNode Node)
			{
				this.ProductName = Xml.GetAttribute<String>(Node, "ProductName");
				this.ProductVer	= Xml.GetAttribute<String>(Node, "ProductVer");
				// Nendo comes from the Year attribute; the other fields use attributes of matching
				// names.
				this.Nendo	= Xml.GetAttribute<String>(Node, "Year");
				this.ExeName	= Xml.GetAttribute<String>(Node, "ExeName");
				this.UpMark = Xml.GetAttribute<String>(Node, "UpMark");
				this.NewVer = Xml.GetAttribute<String>(Node, "NewVer");
			}
		}
		/// <summary>
		/// Length of PgInfoArray; it must stay larger than every ePgIdx value.
		/// </summary>
		public const int PgMax = 2;
		public static PgInfo[] PgInfoArray;
		public enum ePgIdx
		{
			Esp = 0,
			Vck = 1
		};
		public static GlobalType.PgInfo ESPInfo = null;
		#endregion
		#region PgMark
		/// <summary>
		/// Slot count for KijyunArray and DbInfoArray, equal to the number of entries in
		/// KijyunNoArray.
		/// </summary>
		public const int KijyunMax = 18;
		public static KijyunInfo[] KijyunArray;
		public static KijyunInfo KokInfo = null;
		public enum eKijyunNo
		{
			Kok = 401,
			Nor =406,
			Ges =405,
			Zou =407,
			Sin =403,
			Jyo =404,
			Sui =412,
			Nis =410,
			Kas =414,
			Tek =415,
			His =10401,
			Hns =10410,
			Hsi =10403,
			Hnr =10406,
			Kis =20401,
			Kns =20410,
			Ksi =20403,
			Knr =20406
		};
		/// <summary>
		/// Position in this array is the slot index. Get_WK_Work searches it by number, and the
		/// switch in Check assigns the same order. Reordering one without the other misaligns
		/// DbInfoArray with KijyunArray.
		/// </summary>
		public static eKijyunNo[] KijyunNoArray = {
						eKijyunNo.Kok,
						eKijyunNo.Nor,
						eKijyunNo.Ges,
						eKijyunNo.Sui,
						eKijyunNo.Zou,
						eKijyunNo.Sin,
						eKijyunNo.Jyo,
						eKijyunNo.Nis,
						eKijyunNo.Kas,
						eKijyunNo.Tek,
						eKijyunNo.His,
						eKijyunNo.Hns,
						eKijyunNo.Hsi,
						eKijyunNo.Hnr,
						eKijyunNo.Kis,
						eKijyunNo.Kns,
						eKijyunNo.Ksi,
						eKijyunNo.Knr
		};
		public class KijyunInfo
		{
			public string No;
			public string Name;
			public string Year;
			public double DbVer;
			public double AkaVer;
			public string WizMk;
			public string WizDate;
			public String WizExt;
			public string PakMk;
			public string PakDate;
			public String PakExt;
			public string UpExe;
			public string UpExeSize;
			public string UpMark;
			public string UpDoc;
			public string UpDocSize;
			public string ModExe;
			public string ModExeSize;
			public string ModMark;
			public KijyunInfo(XmlNode Kij)
			{
				LoadMember(Kij);
			}
			public void LoadMember(XmlNode Kij)
			{
				No = Xml.GetAttribute<String>(Kij, "No");
				Name = Xml.GetAttribute<String>(Kij, "Name");
				Year = Xml.GetAttribute<String>(Kij, "Year");
				// Read as doubles; Check.IsKijyunUpdate compares DbVer with the local database
				// value.
				DbVer = Xml.GetAttribute<double>(Kij, "DbVer");
				AkaVer = Xml.GetAttribute<double>(Kij, "AkaVer");
				WizMk = Xml.GetAttribute<String>(Kij, "WizMk");
				// WizDate and PakDate stay strings until Check.FindFiles parses them as dates.
				WizDate = Xml.GetAttribute<String>(Kij, "WizDate");
				PakMk = Xml.GetAttribute<String>(Kij, "PakMk");
				PakDate = Xml.GetAttribute<String>(Kij, "PakDate");
				UpExe = Xml.GetAttribute<String>(Kij, "UpExe");
				UpExeSize = Xml.GetAttribute<String>(Kij, "UpExeSize");
				UpMark = Xml.GetAttribute<String>(Kij, "UpMark");
				UpDoc = Xml.GetAttribute<String>(Kij, "UpDoc");
				UpDocSize = Xml.GetAttribute<String>(Kij, "UpDocSize");
				ModExe = Xml.GetAttribute<String>(Kij, "ModExe");
				ModExeSize = Xml.GetAttribute<String>(Kij, "ModExeSize");
				ModMark = Xml.GetAttribute<String>(Kij, "ModMark");
				// An empty WizExt or PakExt makes the file search use TXT or SKP instead.
				WizExt = Xml.GetAttribute<String>(Kij, "WizExt");
				PakExt = Xml.GetAttribute<String>(Kij, "PakExt");
			}
		}
		#endregion

		#region DbInfoクラス
		public class DbInfo
		{
			/// <summary>
			/// Year "" marks a standard with no row in the local database.
			/// </summary>
			public string Year;
			public double DbVer;
            public DbInfo()
            {
            }
        }
		public static DbInfo[] DbInfoArray;
		#endregion

        /// <summary>
        /// Static reference to a Check instance; nothing in this class assigns it.
        /// </summary>
        public static Check m_Check;

    }
}
