/*
 * Shows a message window while version information loads. A single static instance means a second
 * ShowSplash does nothing until CloseSplash has disposed it, and the main form closes it when it
 * loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EspVerCheck
{
	/// <summary>
	/// スプラッシュスクリーン（バージョン情報の読込み中に表示）
	/// </summary>
	public class Splash : Form
	{
		private static Splash m_Splash = null;

		public Splash()
		{
			this.Text = Application.ProductName;
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.ControlBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(400, 80);
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.TextAlign = ContentAlignment.MiddleCenter;
			label.Text = "バージョン情報を取得しています。しばらくお待ち下さい。";
			this.Controls.Add(label);
		}
		/// <summary>
		/// スプラッシュスクリーンを表示する
		/// </summary>
		public static void ShowSplash()
		{
			if (m_Splash != null)
				return;
			m_Splash = new Splash();
			m_Splash.Show();
			// Pumps pending messages so the window paints before the caller's blocking work
			// starts.
			Application.DoEvents();
		}
		/// <summary>
		/// スプラッシュスクリーンを閉じる
		/// </summary>
		public static void CloseSplash()
		{
			if (m_Splash == null)
				return;
			m_Splash.Close();
			m_Splash.Dispose();
			// Cleared so that a later ShowSplash can open a new window.
			m_Splash = null;
		}
	}
}
