/*
 * Main window that builds two lists and a label and fills them in its constructor from
 * GlobalType's shared state. GlobalType.m_Check and the PgInfo, Kijyun and DbInfo arrays must
 * therefore be loaded before the form is created, and loading the form closes the splash window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EspInfo;

namespace EspVerCheck
{
	/// <summary>
	/// バージョン確認メイン画面（LoadVerで読み込んだ内容を表示）
	/// </summary>
	public class VeCheckMain : Form
	{
		private ListView lvPg;
		private Label lblDb;
		private ListView lvKijyun;

		public VeCheckMain()
		{
			this.Text = Application.ProductName;
			this.ClientSize = new Size(800, 420);
			this.StartPosition = FormStartPosition.CenterScreen;
			lvKijyun = CreateList("lvKijyun", "基準", "使用中の年度", "使用中のDBバージョン", "最新の年度", "最新のDBバージョン", "状態");
			lvKijyun.Dock = DockStyle.Fill;
			lblDb = new Label();
			lblDb.Dock = DockStyle.Top;
			lblDb.Height = 28;
			lblDb.TextAlign = ContentAlignment.MiddleLeft;
			lvPg = CreateList("lvPg", "プログラム", "使用中のバージョン", "最新のバージョン", "状態");
			lvPg.Dock = DockStyle.Top;
			lvPg.Height = 80;
			// WinForms docks from the last-added control first, so lvPg takes the top edge, lblDb
			// sits under it, and lvKijyun, which was added first, fills the space that remains.
			this.Controls.Add(lvKijyun);
			this.Controls.Add(lblDb);
			this.Controls.Add(lvPg);
			LoadView();
		}
		protected override void OnLoad(EventArgs e)
		{
			Splash.CloseSplash();
			base.OnLoad(e);
		}
		private static ListView CreateList(string name, params string[] columns)
		{
			ListView lv = new ListView();
			lv.Name = name;
			lv.View = View.Details;
			lv.FullRowSelect = true;
			lv.GridLines = true;
			foreach (string column in columns)
				lv.Columns.Add(column, 130);
			return lv;
		}
		/// <summary>
		/// プログラム・DB・基準ごとの使用中と最新の情報を表示する
		/// </summary>
		private void LoadView()
		{
			Check check = GlobalType.m_Check;
			GlobalType.PgInfo ESP = GlobalType.PgInfoArray[(int)GlobalType.ePgIdx.Esp];
			GlobalType.PgInfo VCK = GlobalType.PgInfoArray[(int)GlobalType.ePgIdx.Vck];
			AddPg("本体", check.FileVer, ESP.NewVer);
			AddPg("バージョン確認ツール", Application.ProductVersion, VCK.NewVer);
			lblDb.Text = "使用中のDB：" + check.OrgDbName;
			string sInstallPath = DbInfo.GetInstallPath(ESP.Nendo, ESP.ProductName);
			for (int i = 0; i < GlobalType.KijyunArray.Length; i++)
			{
				GlobalType.KijyunInfo ki = GlobalType.KijyunArray[i];
				// Null slots are skipped, so only listed standards get a row, and KijyunArray and
				// DbInfoArray are read by the same index.
				if (ki == null)
					continue;
				GlobalType.DbInfo di = GlobalType.DbInfoArray[i];
				string state;
				// An empty Year marks an unused standard, and its DB version cell is left blank
				// too.
				if (di.Year == "")
					state = "未使用";
				else if (Check.IsKijyunUpdate(sInstallPath, di, ki))
					state = "要更新";
				else
					state = "最新";
				lvKijyun.Items.Add(new ListViewItem(new string[] {
					ki.Name, di.Year, di.Year == "" ? "" : di.DbVer.ToString(), ki.Year, ki.DbVer.ToString(), state }));
			}
		}
		private void AddPg(string name, string ver, string newVer)
		{
			string state = (Check.CheckProductVer(ver, newVer) < 0) ? "要更新" : "最新";
			lvPg.Items.Add(new ListViewItem(new string[] { name, ver, newVer, state }));
		}
	}
}
