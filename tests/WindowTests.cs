/*
 * Drives the window program through a scripted Window helper. Each Then queues a step, usually
 * On<T> for the form expected next, and Run starts the program and plays the steps. Run records
 * shown message texts in Messages and whether the main window opened in MainShown. The tests cover
 * the first start, the first password, login, password change, key import and export, and encrypt
 * and decrypt. Files are cross-checked with the command line through Cli. The constructor points
 * the process's current directory at a fresh work folder, and Dispose restores it before deleting
 * that folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace DradaFen.Tests
{
    /// <summary>
    /// This class shares the "program" collection with the command-line tests, so xUnit never runs
    /// them in parallel. That matters because the current directory changed here belongs to the
    /// whole process.
    /// </summary>
    [Collection("program")]
    public class WindowTests : IDisposable
    {
        private readonly string strWork = Install.NewWorkFolder();
        /// <summary>
        /// Saved so that Dispose can restore the process-wide current directory.
        /// </summary>
        private readonly string strStartDir = Environment.CurrentDirectory;
        private readonly string strFiles;

        // The window's working folder is not the folder of the files that it encrypts and decrypts.
        public WindowTests()
        {
            Environment.CurrentDirectory = strWork;
            // The encrypt and decrypt tests keep their data files in this subfolder, and the zip
            // is expected beside each file rather than in the current folder.
            strFiles = Directory.CreateDirectory(Path.Combine(strWork, "files")).FullName;
        }

        public void Dispose()
        {
            // The directory is restored before the delete because on Windows a folder that is the
            // process's current directory may not be deletable.
            Environment.CurrentDirectory = strStartDir;
            Directory.Delete(strWork, true);
        }

        [Fact]
        public void Start_RefusesWithoutMarker_ThenWritesLoginInfoAndAsksToStartAgain()
        {
            Install.New();
            File.Move(Install.Marker, Install.Marker + ".off");
            Window refused = new Window();
            try
            {
                refused.Run();
            }
            finally
            {
                File.Move(Install.Marker + ".off", Install.Marker);
            }
            // The refused run shows the install message and writes no login info.
            Assert.Contains(refused.Messages, m => m.Contains("請按照正常程序安裝本系統。"));
            Assert.False(File.Exists(Install.LoginInfo));

            Window first = new Window();
            first.Run();
            Assert.Contains(first.Messages, m => m.Contains("登錄資訊已被重新設定，請重新執行本系統。"));
            // The first start after the marker returns writes login info but never opens the main
            // window.
            Assert.False(first.MainShown);
            Assert.True(File.Exists(Install.LoginInfo));
        }

        [Fact]
        public void FirstPassword_MustBeTypedTwiceAndNotBeTheInitialOne_ThenIsAskedAtTheNextStart()
        {
            Install.Started();
            // Steps run in order. The first answer has mismatched entries and the second reuses
            // the initial password, so both are refused and frmInitializePassword stays open. Only
            // the third, FirstPassword with pw1, is accepted.
            Window window = new Window()
                .Then(Window.On<frmInitializePassword>(f => Window.Answer(f, "btnOK", "txtNewPassword", "pw1", "txtConfirmPassword", "pw2")))
                .Then(Window.On<frmInitializePassword>(f => Window.Answer(f, "btnOK", "txtNewPassword", "syralor", "txtConfirmPassword", "syralor")))
                .Then(Window.FirstPassword("pw1"))
                .Then(Window.Exit);
            window.Run();
            Assert.Contains(window.Messages, m => m.Contains("兩次輸入的新密碼不一致"));
            Assert.Contains(window.Messages, m => m.Contains("新密碼不可與初始密碼相同"));

            // A second start must now ask for a login with pw1 instead of a first password.
            new Window().Then(Window.Login("pw1")).Then(Window.Exit).Run();
        }

        [Fact]
        public void FirstPassword_Cancelled_ClosesTheProgramAndKeepsTheInitialPassword()
        {
            Install.Started();
            // Cancelling is the only step, so the program ends without a main window.
            Window cancelled = new Window().Then(Window.On<frmInitializePassword>(f => Window.Click(f, "btnCancel")));
            cancelled.Run();
            Assert.False(cancelled.MainShown);

            // The next start still asks for a first password, which shows that the cancel saved
            // nothing.
            new Window().Then(Window.FirstPassword("pw1")).Then(Window.Exit).Run();
        }

        [Fact]
        public void Login_WrongOrCancelledClosesTheProgram_RightOneOpensTheWindowAndExitClosesIt()
        {
            // The second argument to Installed is false where no stored key is needed and true in
            // the key, encrypt and decrypt tests below.
            Window.Installed("pw1", false);

            // A wrong password is not retried: the run ends after the message with no main window.
            Window wrong = new Window().Then(Window.Login("nope"));
            wrong.Run();
            Assert.Contains(wrong.Messages, m => m.Contains("密碼錯誤"));
            Assert.False(wrong.MainShown);

            Window cancelled = new Window().Then(Window.On<frmLogin>(f => Window.Click(f, "btnCancel")));
            cancelled.Run();
            Assert.False(cancelled.MainShown);

            Window right = new Window().Then(Window.Login("pw1")).Then(Window.Exit);
            right.Run();
            Assert.True(right.MainShown);
        }

        [Fact]
        public void ChangePassword_NeedsTheCurrentOne_ThenTheNewOneIsAskedAtTheNextStart()
        {
            Window.Installed("pw1", false);
            // The first change attempt gives a bad old password and is refused. The second fills
            // only the old password, so the new and confirm boxes must still hold pw2 from the
            // first attempt.
            Window window = new Window()
                .Then(Window.Login("pw1"))
                .Then(Window.On<ClientEncryption>(f => Window.Menu(f, "更改密碼")))
                .Then(Window.On<frmChangePassword>(f => Window.Answer(f, "btnOK", "txtOldPassword", "bad", "txtNewPassword", "pw2", "txtConfirmPassword", "pw2")))
                .Then(Window.On<frmChangePassword>(f => Window.Answer(f, "btnOK", "txtOldPassword", "pw1")))
                .Then(Window.Exit);
            window.Run();
            Assert.Contains(window.Messages, m => m.Contains("舊密碼錯誤"));
            Assert.Contains(window.Messages, m => m.Contains("密碼更改成功"));

            // After the change, pw1 no longer opens the main window and pw2 does.
            Window old = new Window().Then(Window.Login("pw1"));
            old.Run();
            Assert.False(old.MainShown);
            new Window().Then(Window.Login("pw2")).Then(Window.Exit).Run();
        }

        [Fact]
        public void ImportKey_ShowsTheKeyAndKeepsIt_ForTheNextStartAndTheCommandLine()
        {
            Window.Installed("pw1", true);
            Encoding big5 = Encoding.GetEncoding(950);
            // The leading ASCII "A" is one byte in Big5, which shifts the following two-byte
            // characters by one. The name is 1 + 4 × 16 = 65 bytes, so it runs past a block
            // boundary with characters split across it.
            string strName = "A" + string.Concat(Enumerable.Repeat("範例股份有限公司", 4));
            string strLongName = Path.Combine(strWork, "longname.txt");
            // The file is written back in Big5, the same encoding the sample key is read in.
            File.WriteAllText(strLongName, File.ReadAllText(Install.SampleKey, big5).Replace("範例股份有限公司", strName), big5);
            string strStatus = null, strDept = null, strDate = null, strLongDept = null;
            bool blnCodeBoxes = false;
            Window window = new Window();
            // The import step picks the long-name file in ofdImport, then runs the menu. The
            // following step reads the new unit name, then sets DialogAnswer to Cancel before a
            // second import. So exactly one success message may appear.
            window.Then(Window.Login("pw1"))
                .Then(Window.On<ClientEncryption>(f =>
                {
                    // These labels show the key installed by Installed(..., true). Switching to
                    // the second tab lets the next step check that both code boxes are visible.
                    strStatus = Window.Find(f, "lblKeyStatus").Text;
                    strDept = Window.Find(f, "lblDept").Text;
                    strDate = Window.Find(f, "lblKeyRenewDate").Text;
                    ((TabControl)Window.Find(f, "tabControl1")).SelectedIndex = 1;
                }))
                .Then(Window.On<ClientEncryption>(f => blnCodeBoxes = Window.Find(f, "txtDecHash1").Visible && Window.Find(f, "txtDecHash2").Visible))
                .Then(Window.On<ClientEncryption>(f => { Window.Pick(f, "ofdImport", strLongName); Window.Menu(f, "金鑰匯入"); }))
                .Then(Window.On<ClientEncryption>(f => { strLongDept = Window.Find(f, "lblDept").Text; window.DialogAnswer = DialogResult.Cancel; Window.Menu(f, "金鑰匯入"); }))
                .Then(Window.Exit)
                .Run();
            Assert.Equal("啟用", strStatus);
            Assert.Equal("範例股份有限公司", strDept);
            Assert.Equal("2026/12/31 17:30", strDate);
            Assert.True(blnCodeBoxes);
            // A unit name whose Big5 characters straddle the stored key's 58-byte blocks reads back whole.
            Assert.Equal(strName, strLongDept);
            // A cancelled import imports nothing.
            Assert.Single(window.Messages, m => m.Contains("匯入金鑰成功"));

            // The command line then encrypts with the key the window imported last.
            File.WriteAllText(Path.Combine(strWork, "a.txt"), "a");
            Cli.Encrypt(Path.Combine(strWork, "a.txt"), Path.Combine(strWork, "a.txt.zip"));
        }

        [Fact]
        public void ExportKey_WritesTheStoredKeyBackAsAPlainKeyFile()
        {
            Window.Installed("pw1", true);
            string strKey = Path.Combine(strWork, "key.txt");
            // DialogAnswer starts as Cancel, so the first export must write nothing. The second
            // step checks that, switches to OK and exports again.
            Window window = new Window { DialogAnswer = DialogResult.Cancel };
            window.Then(Window.Login("pw1"))
                .Then(Window.On<ClientEncryption>(f => { Window.Pick(f, "sfdExport", strKey); Window.Menu(f, "金鑰匯出"); }))
                .Then(Window.On<ClientEncryption>(f => { Assert.False(File.Exists(strKey)); window.DialogAnswer = DialogResult.OK; Window.Menu(f, "金鑰匯出"); }))
                .Then(Window.Exit)
                .Run();
            // The exported file must equal the sample key byte for byte.
            Assert.Equal(File.ReadAllBytes(Install.SampleKey), File.ReadAllBytes(strKey));
        }

        [Fact]
        public void Encrypt_WritesTheZipBesideTheFileAndShowsItsCode_WhichTheCommandLineDecrypts()
        {
            Window.Installed("pw1", true);
            // The file name contains Chinese characters, so such paths go through both the window
            // and the command line.
            string strData = Path.Combine(strFiles, "股利.txt");
            File.WriteAllText(strData, "股利代發資料");
            byte[] arrOriginal = File.ReadAllBytes(strData);
            string strCode = null;
            // Picking the file and clicking btnEncOrgFile loads it, and btnEncrypt writes strData
            // + ".zip" beside it. The code is then read back from the two boxes and joined.
            Window window = new Window()
                .Then(Window.Login("pw1"))
                .Then(Window.On<ClientEncryption>(f => { Window.Pick(f, "ofdFindFile", strData); Window.Click(f, "btnEncOrgFile"); }))
                .Then(Window.On<ClientEncryption>(f => Window.Click(f, "btnEncrypt")))
                .Then(Window.On<ClientEncryption>(f => strCode = Window.Find(f, "txtEncHash1").Text + Window.Find(f, "txtEncHash2").Text))
                .Then(Window.Exit);
            window.Run();
            Assert.Contains(window.Messages, m => m.Contains("資料加密成功"));
            // The window shows the code in upper-case hex, unlike Cli.Encrypt's lower-case result.
            Assert.Matches("^[0-9A-F]{8}$", strCode);

            string strOut = Path.Combine(strWork, "out.txt");
            // The command line decrypts the window's zip using that upper-case code.
            Assert.Equal("0", Cli.Run("-d", strData + ".zip", strOut, strCode, strOut + ".xml")["ReturnCode"].InnerText);
            Assert.Equal(arrOriginal, File.ReadAllBytes(strOut));
        }

        [Fact]
        public void Decrypt_RefusesAWrongCode_ThenWritesTheFileThatTheCommandLineEncrypted()
        {
            Window.Installed("pw1", true);
            string strData = Path.Combine(strFiles, "data.txt");
            File.WriteAllText(strData, "股利代發資料");
            byte[] arrOriginal = File.ReadAllBytes(strData);
            string strCode = Cli.Encrypt(strData, strData + ".zip");
            // Deleting the original shows that the window's decrypt writes it again at the zip's
            // path minus ".zip".
            File.Delete(strData);
            // Only the last hex digit changes: "0" becomes "1" and any other digit becomes "0".
            // For example, 3fa91c20 becomes 3fa91c21, so the wrong code differs in exactly one
            // place.
            string strWrong = strCode.Substring(0, 7) + (strCode[7] == '0' ? "1" : "0");
            Window window = new Window()
                .Then(Window.Login("pw1"))
                .Then(Window.On<ClientEncryption>(f =>
                {
                    ((TabControl)Window.Find(f, "tabControl1")).SelectedIndex = 1;
                    // The zip is picked on the decrypt tab through the same ofdFindFile dialog
                    // used for encrypting.
                    Window.Pick(f, "ofdFindFile", strData + ".zip");
                    Window.Click(f, "btnDecOrgFile");
                }))
                .Then(Window.On<ClientEncryption>(f => Window.Answer(f, "btnDecrypt", "txtDecHash1", strWrong.Substring(0, 4), "txtDecHash2", strWrong.Substring(4))))
                .Then(Window.On<ClientEncryption>(f => Assert.False(File.Exists(strData))))
                .Then(Window.On<ClientEncryption>(f => Window.Answer(f, "btnDecrypt", "txtDecHash1", strCode.Substring(0, 4).ToUpper(), "txtDecHash2", strCode.Substring(4))))
                .Then(Window.Exit);
            // Between the two decrypt attempts, a step checks that the wrong code wrote no file.
            // The right code is entered with its first four digits upper-cased, so the code check
            // ignores case.
            window.Run();
            Assert.Contains(window.Messages, m => m.Contains("檔案驗證碼驗證失敗"));
            Assert.Contains(window.Messages, m => m.Contains("資料解密成功"));
            Assert.Equal(arrOriginal, File.ReadAllBytes(strData));
        }
    }
}
