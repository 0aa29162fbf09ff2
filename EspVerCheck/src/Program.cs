/*
 * Starts the version-check tool, which either opens its main window directly or first runs a check
 * for a calling main program. Before anything else, it refuses to run a second instance or more
 * than two arguments. When exactly two arguments are given, the user confirms first. Then the
 * version data is loaded while a splash screen shows. The check runs only if the first argument
 * matches the loaded main-program version. After a passing check, WM_QUIT is posted to the window
 * handle given as the second argument. With zero or one argument, the checks and the message are
 * skipped.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace EspVerCheck
{
    /// <summary>
    /// バージョンチェック用メインプログラム
    /// </summary>
    static class Program
    {
        /// <summary>プログラム終了時に送信するメッセージ</summary>
        private const int WM_QUIT = 0x0012;

        /// <summary>
        /// デフォルトのアプリケーションを開きます。
        /// </summary>
        /// <param name="args">
        /// 第一引数　・・・メインプログラムのバージョン番号
        /// 第二引数　・・・メインプログラムのハンドル番号
        /// </param>
        [STAThread]
        static void Main(string[] args)
        {
            // 多重起動防止処理
            if (Dorbebex.Tools.Program.PrevInstance())
            {
                // The product name is used as the message box caption.
                MessageBox.Show("このプログラムは複数個起動できません。", System.Windows.Forms.Application.ProductName);
                return;
            }

            // 引数チェック
            if (args.Length > 2)
            {
                // Only more than two arguments is rejected, so a single argument is accepted and
                // otherwise ignored.
                MessageBox.Show("無効な指定で呼び出されました。", System.Windows.Forms.Application.ProductName);
                return;
            }

            // WinFormeの初期設定
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            // チェック用インスタンスの生成
            GlobalType.m_Check = new Check();

            DialogResult ret;
            // Two arguments mean the tool was started by the main program, so the user must
            // confirm before the splash screen appears.
            if (args.Length == 2)
            {
                // 呼出方法の確認
                ret = GlobalType.m_Check.Kakunin();
                if (ret == DialogResult.No)
                {
                    // Clearing the shared check instance before returning leaves no half-started
                    // state.
                    GlobalType.m_Check = null;
                    return;
                }
            }

            // スプラッシュスクリーン表示
            Splash.ShowSplash();

            // チェック実施データの読込み
            if (GlobalType.m_Check.LoadVer() != 0)
            {
                // A non-zero result from LoadVer is treated as failure, so the splash screen is
                // closed before exiting.
                Splash.CloseSplash();
                GlobalType.m_Check = null;
                return;
            }

            // メインのバージョン情報
            GlobalType.PgInfo ver = GlobalType.PgInfoArray[(int)GlobalType.ePgIdx.Esp];
            // args[0] is compared as plain text with the loaded ProductVer, so it must match
            // exactly, including format.
            if (args.Length == 2)
            {
                // 本体からの呼び出しの場合はバージョンチェックを実施
                if (args[0] != ver.ProductVer)
                {
                    // エラー：バージョンが異なる
                    Splash.CloseSplash();
                    // A version mismatch exits without a message and without notifying the main
                    // program.
                    return;
                }

                // チェック実施
                if (GlobalType.m_Check.RunCheck() == false)
                {
                    Splash.CloseSplash();
                    return;
                }

                // メインにチェック完了を返す
                long mainHandle = long.Parse(args[1]);
                // args[1] must be a decimal handle value, because long.Parse throws on any other
                // text.
                WinAPI.API.PostMessage(new HandleRef(mainHandle, (IntPtr)mainHandle), WM_QUIT, IntPtr.Zero, IntPtr.Zero);
            }

            // メイン画面を開く
            Application.Run(new VeCheckMain());
        }
    }
}
