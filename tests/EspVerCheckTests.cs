/*
 * Tests EspVerCheck's version logic through its shared GlobalType state. SetUp builds a temporary
 * install folder, an HKLM product key, and matching in-memory program, standard and DB entries, so
 * RunCheck starts with nothing to update and each test changes one thing. LoadVerTests instead
 * runs Python helper scripts to prepare a sample install and a local update server on a free port.
 * Calls that may open a MessageBox go through Answer.While, which keeps pressing Return with
 * xdotool, so these tests need an X display.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using NUnit.Framework;
using EspVerCheck;

namespace Tests
{
    /// <summary>
    /// MessageBoxが開いたら既定のボタンで答えながら呼ぶ（xdotool）
    /// </summary>
    internal static class Answer
    {
        public static T While<T>(Func<T> call)
        {
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                Thread answer = new Thread(() =>
                {
                    // WaitOne times out after 500 ms and returns false, so Return is pressed about
                    // twice a second until done is set.
                    while (!done.WaitOne(500))
                        Process.Start("xdotool", "key Return").WaitForExit();
                });
                answer.Start();
                // finally stops and joins the key-pressing thread even when call throws, so no key
                // presses leak into later tests.
                try { return call(); }
                finally { done.Set(); answer.Join(); }
            }
        }
    }

    public class EspVerCheckTests
    {
        private const string Product = "EspVerCheckTest";
        private string dir, wiz, skp;

        [SetUp]
        public void SetUp()
        {
            dir = Path.Combine(Path.GetTempPath(), Product);
            wiz = Path.Combine(dir, "WizTxt", "KOK1.TXT");
            skp = Path.Combine(dir, "SKP", "KOK", "KOK_1.SKP");
            Directory.CreateDirectory(Path.GetDirectoryName(wiz));
            Directory.CreateDirectory(Path.GetDirectoryName(skp));
            File.WriteAllText(wiz, "");
            File.WriteAllText(skp, "");
            // This makes DbInfo.GetInstallPath("2024", Product) return dir, where the .TXT and
            // .SKP files created above sit.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\" + Product + "\\2024"))
                key.SetValue("InstallPath", dir);

            GlobalType.PgInfoArray = new GlobalType.PgInfo[] {
                new GlobalType.PgInfo(DorbebexToolsTests.Node("<Pg ProductName='" + Product + "' Year='2024' NewVer='1.0.0.0'/>")),
                new GlobalType.PgInfo(DorbebexToolsTests.Node("<Pg NewVer='0.0.0.0'/>")) };
            GlobalType.KijyunArray = new GlobalType.KijyunInfo[GlobalType.KijyunMax];
            // Entry 0 names KOK and KOK_1, matching the two empty files created above, and its
            // year and DbVer match DbInfoArray[0], so RunCheck starts out false.
            GlobalType.KijyunArray[0] = new GlobalType.KijyunInfo(DorbebexToolsTests.Node("<Kijyun No='401' Name='国土交通省' Year='2024年' DbVer='2'" +
                " WizMk='KOK' WizDate='2024/04/01' PakMk='KOK_1' PakDate='2024/04/01'/>"));
            // Entry 1 has no DbInfo year, so it counts as unused: it appears in the list but
            // leaves the baseline RunCheck false.
            GlobalType.KijyunArray[1] = new GlobalType.KijyunInfo(DorbebexToolsTests.Node("<Kijyun No='406' Name='農林水産省' Year='2024年' DbVer='1'/>"));
            GlobalType.DbInfoArray = new GlobalType.DbInfo[GlobalType.KijyunMax];
            for (int i = 0; i < GlobalType.KijyunMax; i++)
                GlobalType.DbInfoArray[i] = new GlobalType.DbInfo { Year = "" };
            GlobalType.DbInfoArray[0].Year = "2024年";
            GlobalType.DbInfoArray[0].DbVer = 2;
            GlobalType.m_Check = new Check { FileVer = "1.0.0.0", OrgDbName = "テストDB" };
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(dir, true);
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\" + Product);
        }

        private void AssertOutdated(Action change)
        {
            // Rebuilds fresh state first, because NUnit runs SetUp only once for the whole test
            // that calls this repeatedly.
            SetUp();
            change();
            Assert.That(GlobalType.m_Check.RunCheck(), Is.True);
        }

        [Test]
        public void RunCheck_UpToDateOrEachKindOfUpdate()
        {
            // The baseline is up to date. Each following case changes one thing (an older year, a
            // lower DbVer, a missing .TXT, a missing .SKP, or an older program version) and
            // expects an update.
            Assert.That(GlobalType.m_Check.RunCheck(), Is.False);
            AssertOutdated(() => GlobalType.DbInfoArray[0].Year = "2023年");
            AssertOutdated(() => GlobalType.DbInfoArray[0].DbVer = 1);
            AssertOutdated(() => File.Delete(wiz));
            AssertOutdated(() => File.Delete(skp));
            AssertOutdated(() => GlobalType.m_Check.FileVer = "0.9.0.0");
        }

        [Test]
        public void CheckProductVer_ComparesEachPart()
        {
            // Parts compare as numbers, so 2 is below 10, and text that is not a version expects
            // 0, the same result as equal versions.
            Assert.That(Check.CheckProductVer("1.2.0.0", "1.10.0.0"), Is.EqualTo(-1));
            Assert.That(Check.CheckProductVer("2.0.0.0", "1.9.9.9"), Is.EqualTo(1));
            Assert.That(Check.CheckProductVer("1.0.0.0", "1.0.0.0"), Is.EqualTo(0));
            Assert.That(Check.CheckProductVer("***", "1.0.0.0"), Is.EqualTo(0));
        }

        [Test]
        public void VeCheckMain_OneRowPerListedStandardWithItsState()
        {
            // DbVer 1 against the standard's 2 should show 要更新 in the state column at index 5, and
            // restoring 2 below should show 最新.
            GlobalType.DbInfoArray[0].DbVer = 1;
            using (VeCheckMain form = new VeCheckMain())
            {
                ListView list = (ListView)form.Controls.Find("lvKijyun", true)[0];
                // There are only two rows, because the other KijyunArray slots are null.
                Assert.That(list.Items.Count, Is.EqualTo(2));
                Assert.That(list.Items[0].SubItems[0].Text, Is.EqualTo("国土交通省"));
                Assert.That(list.Items[0].SubItems[5].Text, Is.EqualTo("要更新"));
                Assert.That(list.Items[1].SubItems[5].Text, Is.EqualTo("未使用"));
                ListView programs = (ListView)form.Controls.Find("lvPg", true)[0];
                Assert.That(programs.Items[0].SubItems[3].Text, Is.EqualTo("最新"));
            }
            GlobalType.DbInfoArray[0].DbVer = 2;
            using (VeCheckMain form = new VeCheckMain())
                Assert.That(((ListView)form.Controls.Find("lvKijyun", true)[0]).Items[0].SubItems[5].Text, Is.EqualTo("最新"));
        }

        [Test]
        public void Splash_OpensAndCloses()
        {
            Splash.ShowSplash();
            Assert.That(Application.OpenForms.OfType<Splash>().Single().Visible, Is.True);
            Splash.CloseSplash();
            Assert.That(Application.OpenForms.OfType<Splash>(), Is.Empty);
        }

        [Test]
        public void Kakunin_StartupOffOrCheckedTodayAnswersNo()
        {
            // The settings file sits beside the executable, so the test writes it there and
            // deletes it in finally.
            string file = Path.Combine(Application.StartupPath, "EspVerCheck.xml");
            try
            {
                File.WriteAllText(file, "<Info><Check Startup=\"0\" /></Info>");
                // With startup checking off, the answer is expected to be No, and the call is
                // expected to stamp today's date into LastDate.
                Assert.That(Answer.While(() => new Check().Kakunin()), Is.EqualTo(DialogResult.No));
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                string today = DateTime.Today.ToShortDateString();
                Assert.That(doc.SelectSingleNode("/Info/Check/@LastDate").Value, Is.EqualTo(today));

                File.WriteAllText(file, "<Info><Check Startup=\"1\" LastDate=\"" + today + "\" /></Info>");
                // With checking on but already done today, the answer is again No.
                Assert.That(Answer.While(() => new Check().Kakunin()), Is.EqualTo(DialogResult.No));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }

    /// <summary>
    /// サンプルのインストールと更新サーバーの代替（stubs/）を通したLoadVer
    /// </summary>
    public class LoadVerTests
    {
        /// <summary>
        /// The folder four levels up from the test output folder is taken as the repository root
        /// that holds the stubs scripts.
        /// </summary>
        private static readonly string Repo = Path.GetFullPath(Path.Combine(TestContext.CurrentContext.TestDirectory, "../../../.."));
        private string install, root;
        private Process server;

        private static void Run(string script, string args)
        {
            Process p = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Repo, script) + "\" " + args) { UseShellExecute = false });
            p.WaitForExit();
            Assert.That(p.ExitCode, Is.EqualTo(0), script);
        }

        [OneTimeSetUp]
        public void Start()
        {
            // Binding port 0 lets the OS pick a free port, which is read and then released for the
            // server to use.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            install = Path.Combine(Path.GetTempPath(), "LoadVerTestInstall");
            root = Path.Combine(Path.GetTempPath(), "LoadVerTestServer");
            Directory.CreateDirectory(Path.Combine(root, "sekisan"));
            Run("stubs/sample/prepare.py", "\"" + install + "\" " + port);
            server = Process.Start(new ProcessStartInfo("python3",
                "\"" + Path.Combine(Repo, "stubs/update_server.py") + "\" \"" + root + "\" " + port) { UseShellExecute = false });
            for (int i = 0; ; i++)
            {
                // Polls until the server accepts a connection, up to 51 tries 100 ms apart, and
                // rethrows the last connection failure.
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch (SocketException) { if (i == 50) throw; Thread.Sleep(100); }
            }
        }

        [OneTimeTearDown]
        public void Stop()
        {
            server.Kill();
            Directory.Delete(install, true);
            Directory.Delete(root, true);
        }

        [Test]
        public void LoadVer_ReadsTheSample()
        {
            File.Copy(Path.Combine(Repo, "stubs/sample/sekisan/EspVerInfo.xml"), Path.Combine(root, "sekisan/EspVerInfo.xml"), true);
            Check check = new Check();
            GlobalType.m_Check = check;
            // LoadVer returns 0 here and fills the Check and the GlobalType arrays from the
            // sample; DbInfoArray[2], with an empty Year, is an unused standard.
            Assert.That(Answer.While(() => check.LoadVer()), Is.EqualTo(0));

            Assert.That(GlobalType.PgInfoArray[0].ProductVer, Is.EqualTo("2024.1.0.0"));
            Assert.That(GlobalType.PgInfoArray[1].ProductName, Is.EqualTo("EspVerCheck"));
            Assert.That(check.FileVer, Is.EqualTo("2024.1.0.0"));
            Assert.That(check.OrgDbName, Is.EqualTo("積算DB 2024年版"));
            Assert.That(GlobalType.KijyunArray[1].Name, Is.EqualTo("農林水産省"));
            Assert.That(GlobalType.KijyunArray[3].WizMk, Is.EqualTo("SUI"));
            Assert.That(GlobalType.DbInfoArray[0].Year, Is.EqualTo("2024年"));
            Assert.That(GlobalType.DbInfoArray[1].DbVer, Is.EqualTo(1));
            Assert.That(GlobalType.DbInfoArray[2].Year, Is.EqualTo(""));
            Assert.That(GlobalType.DbInfoArray[3].DbVer, Is.EqualTo(2));
            // The sample is expected to need at least one update.
            Assert.That(check.RunCheck(), Is.True);
        }

        [Test]
        public void SetProxy_WithoutProxyEnableGoesDirect()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings", true))
            {
                // Without ProxyEnable, SetProxy is expected to return 0 and leave Proxy null,
                // meaning a direct connection; finally writes the value back as 1.
                key.DeleteValue("ProxyEnable");
                try
                {
                    WebClient wc = new WebClient();
                    Assert.That(new Check().SetProxy(ref wc), Is.EqualTo(0));
                    Assert.That(wc.Proxy, Is.Null);
                }
                finally { key.SetValue("ProxyEnable", 1); }
            }
        }

        [Test]
        public void LoadVer_InfoFileWithoutNodeFails()
        {
            // An info file holding only a Pg element is expected to make LoadVer return -1.
            File.WriteAllText(Path.Combine(root, "sekisan/EspVerInfo.xml"), "<EspInfo><Pg ProductName='x' /></EspInfo>");
            Assert.That(Answer.While(() => new Check().LoadVer()), Is.EqualTo(-1));
        }
    }
}
