/*
 * Decides whether the installed main program, this checker, or the local data for any standard is
 * older than what a downloaded XML list announces. Kakunin asks the user first, and a local
 * settings file limits that question to once per day. LoadVer must run before RunCheck. It
 * downloads the list, fills the static arrays in GlobalType, and reads the installed executable's
 * file version into FileVer. It then reads each standard's year and DB version from the local
 * Access database, and the original DB name from a .DSL file. RunCheck compares these values and
 * returns true at the first item that needs an update.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Xml;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using EspInfo;
using Dorbebex.Tools;

namespace EspVerCheck
{
	public class Check
	{
		#region Windows内容
		#region Check_Form0 : Kakunin（バージョン確認実行確認）
		/// <summary>
		/// バージョン確認実行確認
		/// </summary>
		/// <returns></returns>
		public DialogResult Kakunin()
		{
			StringBuilder sb = new StringBuilder();
			// Defaults: ask unless the settings file says Startup is "0"; an empty LastDate means
			// no earlier run has been recorded.
			string sKakunin	= "1";
			string sLastDate = "";
			sb.Length = 0;
			sb.Append(Application.StartupPath);
			sb.Append("\\EspVerCheck.xml");
			string File = sb.ToString();
			if (System.IO.File.Exists(File))
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(File);
				if (doc != null)
				{
					XmlNode node = doc.SelectSingleNode("/Info/Check");
					if (node != null)
					{
						sKakunin = Xml.GetAttribute<String>(node, "Startup");
						sLastDate = Xml.GetAttribute<String>(node, "LastDate");
						// Today's date is saved before the decision below, so after one call
						// passes, later calls on the same day return No. The date is saved even
						// when Startup is "0".
						Xml.SetAttribute(node, "LastDate", DateTime.Today.ToShortDateString());
						doc.Save(File);
					}
				}
			}
			if (sKakunin == "0")
				return DialogResult.No;
			if (sLastDate != "")
			{
				// LastDate was written by ToShortDateString, so Parse reads it back in the same
				// current culture. A LastDate of today or later suppresses the question.
				DateTime cLastDate = DateTime.Parse(sLastDate);
				if (DateTime.Compare(cLastDate, DateTime.Today) >= 0)
					return DialogResult.No;
			}
			#region 表示情報設定
			sb.Length = 0;
			sb.Append("バージョンの確認を行いますか?\n");
			sb.Append("最新版の場合はバージョン確認ツールを表示せずそのまま起動します。\n");
			sb.Append("(バージョン情報の確認には若干時間を要します。)");
			#endregion
			// The box appears on the default desktop with Yes as the default button; the caller
			// gets Yes or No.
			DialogResult result = MessageBox.Show(
							sb.ToString(),
							Application.ProductName, MessageBoxButtons.YesNo,
							MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1,
							MessageBoxOptions.DefaultDesktopOnly);
			sb = null;
			return result;
		}
		#endregion
		#endregion
		/// <summary>
		/// ファイルバージョン
		/// </summary>
		public string FileVer;
		public String OrgDbName;
		/// <summary>
		/// バージョン情報の取得処理
		/// </summary>
		/// <returns>0:正常,-1:異常</returns>
		public int LoadVer()
		{
			int result = 0;
			string file;
			StringBuilder sb = new StringBuilder();
			sb.Length = 0;
			sb.Append(Application.StartupPath);
			sb.Append("\\EspVerInfo.xml");
			file = sb.ToString();
			// A list left from an earlier run is deleted first, so the existence check after the
			// download only passes for a fresh copy.
			if (System.IO.File.Exists(file))
				System.IO.File.Delete(file);
			#region ファイルバージョン情報
			string DirPath;
			string FilePath;
			FileVersionInfo info;
			#endregion
			WebClient wc;
			using (wc = new WebClient())
			{
				// The proxy must be set before DownloadFile; the download is attempted whatever
				// SetProxy returns.
				SetProxy(ref wc);
				try
				{
					wc.DownloadFile("http://www.vendor.example//sekisan/EspVerInfo.xml", file);
				}
				catch (SystemException ex)
				{
					sb.Length = 0;
					sb.Append("サーバーから情報ファイルの取得に失敗しました。(インターネットへの接続状況を確認下さい。)\n");
					sb.Append("原因 [");
					sb.Append(ex.Message);
					sb.Append("]");
					MessageBox.Show(	sb.ToString(),
										Application.ProductName
									);
					return (-1);
				}

			}
			if (!System.IO.File.Exists(file))
			{
				MessageBox.Show("情報ファイルが見つかりません。", Application.ProductName);
				return (-1);
			}
			XmlDocument doc = new XmlDocument();
			// With XmlResolver null, Load does not fetch external DTDs or entities that the
			// downloaded file refers to.
			doc.XmlResolver = null;
			doc.Load(file);
			if (doc == null)
				return (-1);
			//ログイン/本体/バージョン確認プログラム情報を取得
			GlobalType.PgInfoArray = new GlobalType.PgInfo[GlobalType.PgMax];
			result = LoadPgInfo(doc, "/EspInfo/Pg", (int)GlobalType.ePgIdx.Esp);
			if (result != 0)
			{
				MessageBox.Show("情報ファイル(プログラム情報・本体)の取得に失敗", Application.ProductName);
				return (-1);
			}
			GlobalType.PgInfo PgIP = GlobalType.PgInfoArray[(int)GlobalType.ePgIdx.Esp];
			result = LoadPgInfo(doc, "/EspInfo/ExPg/Pg", (int)GlobalType.ePgIdx.Vck);
			if (result != 0)
			{
				MessageBox.Show("情報ファイル(プログラム情報・バージョン確認)の取得に失敗", Application.ProductName);
				return (-1);
			}
			// Standards fill KijyunArray in KijyunNoArray slot order, which RunCheck later pairs
			// with DbInfoArray.
			result = LoadKijyunInfo(doc);
			if (result != 0)
			{
				MessageBox.Show("情報ファイル(DB情報)の取得に失敗", Application.ProductName);
				return (-1);
			}
			doc = null;
			#region ファイルバージョン情報
			// This lookup uses a display name built from a fixed prefix plus the year. LoadDbInfo
			// and LoadDSLInfo use PgIP.ProductName instead.
			DirPath = DbInfo.GetInstallPath(PgIP.Nendo, "最新版 ESCON Plus " + PgIP.Nendo);
			if (DirPath == null)
			{
				MessageBox.Show("最新版 ECON Plus情報の取得に失敗", Application.ProductName);
				return (-1);
			}
			FilePath = DirPath + "\\" + PgIP.ExeName;
			// ExeName must be a bare file name. A name containing a separator, "." or ".." falls
			// through to the placeholder "***".
			if (IsPlainName(PgIP.ExeName) && System.IO.File.Exists(FilePath))
			{
				info = FileVersionInfo.GetVersionInfo(FilePath);
				// ファイルバージョンの取得
				this.FileVer = info.FileVersion;
			}
			else
				this.FileVer = "***";
			#endregion
			// DbInfoArray is reset before the database is read. A standard with no database row
			// keeps Year "" and IsKijyunUpdate skips it.
			InitDbInfo();
			result = LoadDbInfo();
			// The .DSL file is read only after the database read succeeds, and its result does not
			// change the returned value.
			if (result == 0)
				LoadDSLInfo();
			return (result);
		}
		/// <summary>
		/// プログラム情報の取得
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="Path"></param>
		/// <param name="idx"></param>
		/// <returns></returns>
		private int LoadPgInfo(XmlDocument doc, string Path, int idx)
		{
			//Login/Main情報を取得
			XmlNode node = doc.SelectSingleNode(Path);
			if (node == null)
				return (-1);
			// Replaces the slot. For the main program slot it also keeps a shortcut in
			// GlobalType.ESPInfo. Returns -1 when Path matches no node.
			GlobalType.PgInfoArray[idx] = new GlobalType.PgInfo(node);
			if (idx == (int)GlobalType.ePgIdx.Esp)
			{
				GlobalType.ESPInfo = GlobalType.PgInfoArray[idx];
			}
			node = null;
			return (0);
		}
		private int LoadKijyunInfo(XmlDocument doc)
		{
			// Each Kijyun element's No is mapped to a fixed slot from 0 to 17 in KijyunNoArray
			// order; for example No=412 (Sui) goes to slot 3. Unknown numbers are skipped, a
			// repeated number overwrites the earlier entry, and slots with no element stay null.
			XmlNodeList nodeList = doc.SelectNodes("/EspInfo/Db/Kijyun");
			if (nodeList == null)
				return (-1);
			GlobalType.KijyunArray = new GlobalType.KijyunInfo[GlobalType.KijyunMax];
			foreach (XmlNode node in nodeList)
			{
				int idx = 0;
				int iKijyunNo = Xml.GetAttribute<Int32>(node, "No");
				eKijyunNo eKijyunNo = (eKijyunNo)iKijyunNo;
				switch (eKijyunNo)
				{
					case eKijyunNo.Kok:
						idx = 0;
						break;
					case eKijyunNo.Nor:
						idx = 1;
						break;
					case eKijyunNo.Ges:
						idx = 2;
						break;
					case eKijyunNo.Sui:
						idx = 3;
						break;
					case eKijyunNo.Zou:
						idx = 4;
						break;
					case eKijyunNo.Sin:
						idx = 5;
						break;
					case eKijyunNo.Jyo:
						idx = 6;
						break;
					case eKijyunNo.Nis:
						idx = 7;
						break;
					case eKijyunNo.Kas:
						idx = 8;
						break;
					case eKijyunNo.Tek:
						idx = 9;
						break;
					case eKijyunNo.His:
						idx = 10;
						break;
					case eKijyunNo.Hns:
						idx = 11;
						break;
					case eKijyunNo.Hsi:
						idx = 12;
						break;
					case eKijyunNo.Hnr:
						idx = 13;
						break;
					case eKijyunNo.Kis:
						idx = 14;
						break;
					case eKijyunNo.Kns:
						idx = 15;
						break;
					case eKijyunNo.Ksi:
						idx = 16;
						break;
					case eKijyunNo.Knr:
						idx = 17;
						break;
					default:
						continue;
				}
				GlobalType.KijyunArray[idx] = new GlobalType.KijyunInfo(node);
				if (eKijyunNo == eKijyunNo.Kok)
				{
					GlobalType.KokInfo = GlobalType.KijyunArray[idx];
				}
			}
			nodeList = null;
			return (0);
		}
		public int LoadDSLInfo()
		{
			// Reads the OrgName attribute of the installed program's <install>\DB\<name>.DSL file
			// into the OrgDbName field, where ESWX.DLL supplies <name>. PgInfoArray must already
			// be filled. The local StringBuilder named OrgDbName hides the field until the final
			// assignment.
			string dir;
			GlobalType.PgInfo PgIP = GlobalType.PgInfoArray[(int)GlobalType.ePgIdx.Esp];
			dir = DbInfo.GetInstallPath(PgIP.Nendo, PgIP.ProductName);
			StringBuilder sb = new StringBuilder();
			sb.Length = 0;
			sb.Append(dir);
			sb.Append("\\ESWX.DLL");
			string sESWXPath = sb.ToString();
			sb.Length = 0;
			sb.Append(dir);
			sb.Append("\\DB\\");
			StringBuilder OrgDbName = new StringBuilder(256);
			EVC.GetDbNameEVC(sESWXPath, OrgDbName, (uint)OrgDbName.Capacity);
			sb.Append(OrgDbName);
			sb.Append(".DSL");
			string dslPath = sb.ToString();
			if(!System.IO.File.Exists(dslPath))
			{
				sb.Length = 0;
				sb.Append("DB選択情報 [");
				sb.Append(dslPath);
				sb.Append("]の取得に失敗");
				MessageBox.Show(sb.ToString(),Application.ProductName);
				return (-1);
			}
			XmlDocument doc = new XmlDocument();
			doc.Load(dslPath);
			if (doc == null)
				return (-1);
			// Takes the document's second top-level node and then its first child. The file is
			// therefore expected to start with a declaration followed by the root element, whose
			// first child carries OrgName.
			XmlNode node = doc.ChildNodes[1].ChildNodes[0];
			if (node == null)
			{
				doc = null;
				return (-1);
			}
			// If no OrgName attribute is present, the field keeps its previous value.
			foreach (XmlAttribute attr in node.Attributes) 
			{
				if (attr.Name == "OrgName")
					this.OrgDbName = attr.Value;
			}
			node = null;
			doc = null;
			return (0);
		}

        private void InitDbInfo()
        {
            // Creates one DbInfo per standard slot, KijyunMax in all, each holding Year "" and
            // DbVer 0 as the "not used" state.
            GlobalType.DbInfoArray = new GlobalType.DbInfo[GlobalType.KijyunMax];
            for (int i = 0; i < GlobalType.DbInfoArray.Length; i++)
            {
                GlobalType.DbInfoArray[i] = new GlobalType.DbInfo();
                GlobalType.DbInfoArray[i].Year = "";
                GlobalType.DbInfoArray[i].DbVer = 0;
            }
        }
        private int LoadDbInfo()
		{
			// Finds the local Access database through ESWX.DLL in the install folder. The DLL
			// supplies the DB name and password into 256-character buffers, and
			// <install>\db\<name>.MDB must exist before a connection string is built. Only
			// DllNotFoundException from the name lookup is caught. On success, Get_WK_Work fills
			// DbInfoArray.
			string dir;
			GlobalType.PgInfo PgIP = GlobalType.PgInfoArray[(int)GlobalType.ePgIdx.Esp];
			//ローカルDB情報の取得
			dir = DbInfo.GetInstallPath(PgIP.Nendo, PgIP.ProductName);
			StringBuilder sb = new StringBuilder();
			sb.Length = 0;
			sb.Append(dir);
			sb.Append("\\ESWX.DLL");
			string sESWXPath = sb.ToString();
			if (!System.IO.File.Exists(sESWXPath))
			{
				MessageBox.Show(	"インストール先プログラム情報の取得に失敗",Application.ProductName);
				return (-1);
			}
			StringBuilder OrgDbName = new StringBuilder(256);
			try
			{
				EVC.GetDbNameEVC(sESWXPath, OrgDbName, (uint)OrgDbName.Capacity);
			}
			catch (DllNotFoundException ex)
			{
				MessageBox.Show(ex.Message, Application.ProductName);
				return (-1);
			}
			StringBuilder DbPass = new StringBuilder(256);
			EVC.GetPassEVC(sESWXPath, DbPass, (uint)DbPass.Capacity);
			sb.Length = 0;
			sb.Append(dir);
			sb.Append("\\db\\");
			// inpDir keeps the folder before the file name is appended, because the connection
			// string takes the folder, name and password as separate parts.
			String inpDir = sb.ToString();
			sb.Append(OrgDbName);
			sb.Append(".MDB");
			string dbPath = sb.ToString();
			string ConString;
			if(System.IO.File.Exists(dbPath))
			{
				ConString = DbInfo.GetEspConnectionString(inpDir, OrgDbName.ToString(), DbPass.ToString());
			}
			else
			{
				MessageBox.Show(	"ロカールDBの取得に失敗",Application.ProductName);
				return (-1);
			}
			using (OleDbConnection Con = new OleDbConnection(ConString))
			{
				Con.Open();
				Get_WK_Work(Con);
				Con.Close();
				Con.Dispose();
			}
			return 0;
		}
		private void Get_WK_Work(OleDbConnection cn)
		{
			// Reads work table rows ordered by the id column and looks up each id in KijyunNoArray
			// to find its slot; for example, id 405 gives slot 2 (Ges). Ids not in the array are
			// ignored. The second column becomes Year, trimmed. The third becomes DbVer only when
			// it parses as a double; otherwise DbVer stays as it was.
			double dVal;
			StringBuilder sb = new StringBuilder();
			OleDbCommand cm = new OleDbCommand();
			cm.Connection = cn;
			sb.Length = 0;
			sb.Append("select 識別連番,文字列,数字列 from WK_ワーク1 order by 識別連番");
			cm.CommandText = sb.ToString();
			OleDbDataReader dr = cm.ExecuteReader();
			while (dr.Read()) 
			{
				// long.Parse throws if the id column is empty or not numeric.
				long iKijyunNo = long.Parse(dr[0].ToString());
				int idx = -1;
				for (int i = 0; i < GlobalType.KijyunNoArray.Length; i++)
				{
					if (iKijyunNo == (int)GlobalType.KijyunNoArray[i])
					{
						idx = i;
						break;
					}
				}
				if (idx != -1)
				{
					GlobalType.DbInfoArray[idx].Year = dr[1].ToString().Trim();
					if (double.TryParse(dr[2].ToString(), out dVal))
						GlobalType.DbInfoArray[idx].DbVer = dVal;
				}
			}
			dr.Close();
			dr.Dispose();
			cm.Dispose();
		}
		public static bool IsFindWiztxt(string InstallPath, GlobalType.KijyunInfo ki)
		{
			// Returns true, meaning an update is needed, when WizMk is set but no file
			// <WizMk>*.<ext> in <install>\WizTxt was written on or after WizDate. The extension
			// defaults to TXT when WizExt is empty. An empty WizMk means nothing is checked, and
			// the result is false.
			StringBuilder sb = new StringBuilder();
			string sPath;
			if (!string.IsNullOrEmpty(ki.WizMk))
			{
				sb.Length = 0;
				sb.Append(InstallPath);
				sb.Append("\\WizTxt");
				sPath = sb.ToString();
				if (string.IsNullOrEmpty(ki.WizExt))
				{
					if (!FindFiles(sPath, "TXT", ki.WizMk, ki.WizDate))
						return true;
				}
				else
				{
					if (!FindFiles(sPath, ki.WizExt, ki.WizMk, ki.WizDate))
						return true;
				}
			}

			return false;
		}
		//==============================================================
		public static bool IsFindSKP(string InstallPath, GlobalType.KijyunInfo ki)
		{
			// The SKP subfolder is the part of PakMk before the first underscore; for example,
			// PakMk "AB_12" searches <install>\SKP\AB for "AB_12*.SKP". Without an underscore the
			// subfolder part stays empty and the search runs in <install>\SKP itself. A subfolder
			// part that is not a plain name counts as needing an update.
			string sPath;
			StringBuilder sb = new StringBuilder();
			string sPakMk = "";
			if (!string.IsNullOrEmpty(ki.PakMk))
			{
				if (ki.PakMk.IndexOf("_") != (-1))
				{
					sPakMk = ki.PakMk.Substring(0, ki.PakMk.IndexOf("_"));
				}
			}
			if (!IsPlainName(sPakMk))
				return true;

			sb.Length = 0;
			sb.Append(InstallPath);
			sb.Append("\\SKP");
			sb.Append("\\");
			sb.Append(sPakMk);
			sPath = sb.ToString();
			// The rest follows IsFindWiztxt, with SKP as the default extension and PakDate as the
			// cut-off date.
			if (!string.IsNullOrEmpty(ki.PakMk))
			{
				if (string.IsNullOrEmpty(ki.PakExt))
				{
					if (!FindFiles(sPath, "SKP", ki.PakMk, ki.PakDate))
						return true;
				}
				else
				{
					if (!FindFiles(sPath, ki.PakExt, ki.PakMk, ki.PakDate))
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// バージョン確認処理
		/// </summary>
		/// <returns>true:要更新 , false:最新</returns>
		public bool RunCheck()
		{
			// Checks in order: the installed FileVer against the list's NewVer, this checker's own
			// version against its NewVer, then each of the 18 standard slots. Index i pairs
			// DbInfoArray[i] with KijyunArray[i], both in KijyunNoArray order. LoadVer must have
			// succeeded first.
			int iCheck;
			string sInstallPath;
			GlobalType.DbInfo cDbInfo;
			GlobalType.KijyunInfo cKijyunInfo;
			GlobalType.PgInfo ESP = GlobalType.PgInfoArray[(int)GlobalType.ePgIdx.Esp];
			GlobalType.PgInfo VCK = GlobalType.PgInfoArray[(int)GlobalType.ePgIdx.Vck];
			//バージョンチェック
			//本体
			iCheck = CheckProductVer(FileVer, ESP.NewVer);
			// Only an older result (-1) triggers an update. Equal, newer, or versions with
			// different part counts (which return 0) do not.
			if (iCheck < 0)
				return (true);
			//バージョン確認
			iCheck = CheckProductVer(Application.ProductVersion, VCK.NewVer);
			if (iCheck < 0)
				return (true);
			//インストールパス取得
			sInstallPath = DbInfo.GetInstallPath(ESP.Nendo, ESP.ProductName);
			//基準ごと
			for (int i = 0; i < GlobalType.DbInfoArray.Length; i++)
			{
				cDbInfo = GlobalType.DbInfoArray[i];
				cKijyunInfo = GlobalType.KijyunArray[i];
				if (IsKijyunUpdate(sInstallPath, cDbInfo, cKijyunInfo))
					return (true);
			}
			return (false);
		}
		/// <summary>
		/// 基準ごとのバージョン確認
		/// </summary>
		/// <returns>true:要更新 , false:最新（使用していない基準を含む）</returns>
		public static bool IsKijyunUpdate(string sInstallPath, GlobalType.DbInfo cDbInfo, GlobalType.KijyunInfo cKijyunInfo)
		{
			// An empty Year means the local database had no row for this standard, so it counts as
			// current. Otherwise the code checks year, DB version, then update files, and stops at
			// the first one that is behind.
			if (cDbInfo.Year != "")
			{
				//年度チェック
				if (ADConverter.CompYear(cDbInfo.Year, cKijyunInfo.Year) < 0)
					return (true);
				//Dbバージョンチェック
				if (cDbInfo.DbVer < cKijyunInfo.DbVer)
					return (true);
				//更新ファイルチェック
				//txtファイル
				if (IsFindWiztxt(sInstallPath, cKijyunInfo))
					return (true);
				if (IsFindSKP(sInstallPath, cKijyunInfo))
					return (true);
			}
			return (false);
		}
		/// <summary>
		/// IEからのプロキシの取得
		/// </summary>
		/// <param name="bProxyUse"></param>
		/// <param name="ProxyServer"></param>
		/// <returns></returns>
		int GetProxyFromIE(ref bool bProxyUse, ref String ProxyServer)
		{
			// Reads the current user's Internet Settings key. ProxyEnable defaults to 0 when
			// absent, and ProxyServer is null when that value is missing. Returns -1 only when the
			// key itself cannot be opened.
			String subkeyname = "Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings";
			RegistryKey myKey = Registry.CurrentUser.OpenSubKey(subkeyname);
			
			if(myKey == null)
				return -1;
			bProxyUse = (int)myKey.GetValue("ProxyEnable", 0) != 0;
			ProxyServer = (String)myKey.GetValue("ProxyServer");
			myKey.Close();
			return 0;
		}
		/// <summary>
		/// プロキシの取得・設定処理
		/// </summary>
		/// <param name="wc"></param>
		/// <returns></returns>
		public int SetProxy(ref WebClient wc)
		{
			// When the proxy is enabled, wc gets a WebProxy for the configured server with fixed
			// credentials. Otherwise Proxy is set to null, so WebClient connects directly. When
			// the settings key is missing, it shows a message, returns -1 and leaves wc unchanged.
			bool bProxyUse = false;
			string sProxyServer = "";
			if (GetProxyFromIE(ref bProxyUse, ref sProxyServer) != 0)
			{
				MessageBox.Show("インターネット設定情報取得失敗");
				return (-1);
			}
			//IE設定にプロキシサーバー設定があるか
			if (bProxyUse)
			{
				//プロキシサーバーを使用するなら
				//Proxy設定
				WebProxy wp = new WebProxy(sProxyServer);
				//Proxyの認証設定
				System.Net.NetworkCredential proxycredential = new System.Net.NetworkCredential();
				proxycredential.UserName = "PROXY_USER";
				proxycredential.Password = "PROXY_PASSWORD";
				wp.Credentials = proxycredential;
				wc.Proxy = wp;

			}
			else
			{
				//プロキシサーバーを使用しない
				wc.Proxy = null;
				//Proxyの認証設定を行わない
			}
			return (0);
		}
		/// <summary>
		/// ファイルが存在する場合,Trueを
		/// </summary>
		/// <param name="FilePath"></param>
		/// <param name="FileMark"></param>
		/// <returns></returns>
		public static bool FindFiles(	string FilePath , string Ext , 
										string FileMark , string sInpDate)
		{
			// Builds the pattern <FileMark>*.<Ext> ("K" and "TXT" give "K*.TXT") and returns true
			// at the first matching file in FilePath whose last-write time is at or after
			// sInpDate. The date is parsed first, so an empty or invalid date throws even when the
			// names would be rejected. Names with path parts return false.
			string sWord;
			StringBuilder sb = new StringBuilder();
			DateTime cmpDate = DateTime.Parse(sInpDate);
			if (!IsPlainName(FileMark) || !IsPlainName(Ext))
				return false;
			sb.Length = 0;
			sb.Append(FileMark);
			sb.Append("*.");
			sb.Append(Ext);
			sWord = sb.ToString();
			string[] Files = Directory.GetFiles(FilePath, sWord);
			bool bFind = false;
			foreach (string file in Files)
			{
				DateTime cFileDate;
				cFileDate = File.GetLastWriteTime(file);
				if (cFileDate >= cmpDate)
				{
					bFind = true;
					break;
				}
			}

			return bFind;
		}
		private static bool IsPlainName(string name)
		{
			// Null or empty counts as plain. Otherwise any directory or volume separator, ".", or
			// ".." is refused, so "a\b" and "C:x" fail while "ABC" passes.
			if (string.IsNullOrEmpty(name))
				return true;
			return name.IndexOfAny(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, Path.VolumeSeparatorChar }) < 0
				&& name != "." && name != "..";
		}
		//バージョンチェック  0:同じ:-1:古い:1:新しい
		public static int CheckProductVer(string OrgVer , string CmpVer)
		{
			// Compares dotted versions part by part as integers: "1.2.3" against "1.2.10" stops at
			// 3 versus 10 and returns -1. When part counts differ, as with "1.2" against "1.2.0",
			// the result is 0 without any comparison. int.Parse throws on a non-numeric part.
			string [] EspVer = OrgVer.Split('.');
			string [] NewVer = CmpVer.Split('.');
			int cEsp , cNew;
			//バージョンの数が違うなら同じという判定
			if (EspVer.Length != NewVer.Length)
				return (0);
			for (int i = 0; i < EspVer.Length; i++)
			{
				cEsp = int.Parse(EspVer[i]);
				cNew = int.Parse(NewVer[i]);
				if (cEsp != cNew)
					return (cEsp.CompareTo(cNew));
			}
			return(0);
		}
		/// <summary>
		/// Private copy of the standard numbers used by the switch in LoadKijyunInfo; each value
		/// matches GlobalType.eKijyunNo.
		/// </summary>
		private enum eKijyunNo
		{
			Kok = 401,
			Nor = 406,
			Ges = 405,
			Zou = 407,
			Sin = 403,
			Jyo = 404,
			Sui = 412,
			Nis = 410,
			Kas = 414,
			Tek = 415,
			His = 10401,
			Hns = 10410,
			Hsi = 10403,
			Hnr = 10406,
			Kis = 20401,
			Kns = 20410,
			Ksi = 20403,
			Knr = 20406
		};
	}
}
