/*
 * Drives the program's command line through Cli.Run and checks the XML result element it returns.
 * ReturnCode is "0" on success, or "1" with a Message on failure. Each test first sets up the
 * installation with an Install helper. It then runs the -e, -d and -i switches against files in a
 * fresh work folder, which Dispose deletes. Later tests pass the code that Cli.Encrypt returns to
 * -d.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Xunit;

namespace DradaFen.Tests
{
    /// <summary>
    /// xUnit runs classes in the same collection one at a time. That matters here because these
    /// tests move the shared marker file and change the stored key and login info.
    /// </summary>
    [Collection("program")]
    public class CommandLineTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, so outputs such as a.zip never collide between
        /// tests.
        /// </summary>
        private readonly string strWork = Install.NewWorkFolder();

        public void Dispose()
        {
            Directory.Delete(strWork, true);
        }

        private string Work(string strName)
        {
            return Path.Combine(strWork, strName);
        }

        /// <summary>
        /// The written text includes the file's own name, so two data files made here never have
        /// equal contents.
        /// </summary>
        private string WriteData(string strName)
        {
            File.WriteAllText(Work(strName), "股利代發資料 " + strName);
            return Work(strName);
        }

        /// <summary>
        /// The message is matched as a substring, so surrounding text such as a count does not
        /// break the check.
        /// </summary>
        private void AssertFails(XmlElement result, string strMessage)
        {
            Assert.Equal("1", result["ReturnCode"].InnerText);
            Assert.Contains(strMessage, result["Message"].InnerText);
        }

        [Fact]
        public void Start_RefusesWithoutMarker_ThenWritesLoginInfoAndAsksToStartAgain()
        {
            Install.New();
            string strData = WriteData("a.txt");
            // Hiding the marker makes the start refuse. The finally block puts it back even if the
            // assertion throws, because every later test needs it.
            File.Move(Install.Marker, Install.Marker + ".off");
            try
            {
                AssertFails(Cli.Run("-e", strData, Work("a.zip"), Work("r.xml")), "請按照正常程序安裝本系統。");
            }
            finally
            {
                File.Move(Install.Marker + ".off", Install.Marker);
            }
            // The refused start must write no login info. The next start writes it and still
            // fails, so a new install needs two runs before any command works.
            Assert.False(File.Exists(Install.LoginInfo));

            AssertFails(Cli.Run("-e", strData, Work("a.zip"), Work("r.xml")), "登錄資訊已被重新設定，請重新執行本系統。");
            Assert.True(File.Exists(Install.LoginInfo));
        }

        [Fact]
        public void ImportKey_OnANewInstall_StoresTheKeyThatEncryptNeeds()
        {
            Install.Started();
            string strData = WriteData("a.txt");
            // A started install with no imported key refuses to encrypt until -i has run.
            AssertFails(Cli.Run("-e", strData, Work("a.zip"), Work("r.xml")), "請先設定金鑰");

            Assert.Equal("0", Cli.Run("-i", Install.SampleKey, Work("i.xml"))["ReturnCode"].InnerText);
            Assert.True(File.Exists(Install.StoredKey));
            Cli.Encrypt(strData, Work("a.zip"));

            // The window's next start keeps the key that the command line stored.
            string strStatus = null;
            new Window().Then(Window.FirstPassword("pw1"))
                .Then(Window.On<ClientEncryption>(f => strStatus = Window.Find(f, "lblKeyStatus").Text))
                .Then(Window.Exit)
                .Run();
            Assert.Equal("啟用", strStatus);
            Cli.Encrypt(strData, Work("a.zip"));
        }

        [Fact]
        public void ImportKey_OfABadKeyFile_FailsAndKeepsTheStoredKey()
        {
            Install.WithSampleKey();
            // The file is tab-separated but is not a valid key. The import must fail and leave the
            // sample key stored, which the encrypt after it relies on.
            File.WriteAllText(Work("bad.txt"), "not\ta\tkey");
            AssertFails(Cli.Run("-i", Work("bad.txt"), Work("i.xml")), "金鑰錯誤");
            Cli.Encrypt(WriteData("a.txt"), Work("a.zip"));
        }

        [Fact]
        public void Encrypt_WritesTheZipAndAnEightHexDigitCode()
        {
            Install.WithSampleKey();
            string strCode = Cli.Encrypt(WriteData("a.txt"), Work("a.zip"));
            // The code comes back in lower-case hex. The decrypt test below feeds it back
            // upper-cased.
            Assert.Matches("^[0-9a-f]{8}$", strCode);
            Assert.True(File.Exists(Work("a.zip")));
            AssertFails(Cli.Run("-e", Work("missing.txt"), Work("m.zip"), Work("r.xml")), "要加密的檔案不存在");
        }

        [Fact]
        public void Decrypt_RefusesAWrongCode_AndWritesTheOriginalWithTheRightOne()
        {
            Install.WithSampleKey();
            byte[] arrOriginal = File.ReadAllBytes(WriteData("a.txt"));
            string strCode = Cli.Encrypt(Work("a.txt"), Work("a.zip"));

            // An all-zero code is wrong for this zip, and the failed decrypt must leave no out.txt
            // behind.
            AssertFails(Cli.Run("-d", Work("a.zip"), Work("out.txt"), "00000000", Work("r.xml")), "檔案解壓縮失敗");
            Assert.False(File.Exists(Work("out.txt")));

            Assert.Equal("0", Cli.Run("-d", Work("a.zip"), Work("out.txt"), strCode.ToUpper(), Work("r.xml"))["ReturnCode"].InnerText);
            Assert.Equal(arrOriginal, File.ReadAllBytes(Work("out.txt")));
            // Decrypting writes a new file and leaves the source data unchanged.
            Assert.Equal(arrOriginal, File.ReadAllBytes(Work("a.txt")));
        }

        [Fact]
        public void Decrypt_TakesAnyCodeWhenTheKeyTurnsTheCheckOff()
        {
            Install.Started();
            Encoding big5 = Encoding.GetEncoding(950);
            // Code page 950 is Big5, the encoding the key file is read and written in. Every
            // tab-delimited "1" field becomes "0", which the test name ties to turning the code
            // check off.
            File.WriteAllText(Work("key0.txt"), File.ReadAllText(Install.SampleKey, big5).Replace("\t1\t", "\t0\t"), big5);
            Cli.Run("-i", Work("key0.txt"), Work("i.xml"));
            byte[] arrOriginal = File.ReadAllBytes(WriteData("a.txt"));
            Cli.Encrypt(Work("a.txt"), Work("a.zip"));

            Assert.Equal("0", Cli.Run("-d", Work("a.zip"), Work("out.txt"), "00000000", Work("r.xml"))["ReturnCode"].InnerText);
            Assert.Equal(arrOriginal, File.ReadAllBytes(Work("out.txt")));
        }

        [Fact]
        public void Decrypt_RefusesAZipThatHoldsMoreThanOneFile()
        {
            Install.WithSampleKey();
            // The two-entry zip is built directly with FileZipper. -d must reject it with the same
            // message a wrong code gives and write no output.
            new FileZipper().createZipFile(new[] { WriteData("a.txt"), WriteData("b.txt") }, Work("two.zip"));
            AssertFails(Cli.Run("-d", Work("two.zip"), Work("out.txt"), "00000000", Work("r.xml")), "檔案解壓縮失敗");
            Assert.False(File.Exists(Work("out.txt")));
        }

        [Fact]
        public void WrongArguments_AreReportedInTheResultFile_OrInErrorLogBesideTheExe()
        {
            // The first argument must be a known switch, and only then is the count checked. The
            // reported count includes the switch itself, so -e plus two values reports 3.
            AssertFails(Cli.Run("-x", "a", Work("r.xml")), "第1個參數僅可為");
            AssertFails(Cli.Run("-e", "a", Work("r.xml")), "加密應傳入4個參數，實際傳入參數個數：3");
            AssertFails(Cli.Run("-i", "a", "b", Work("r.xml")), "金鑰匯入應傳入3個參數，實際傳入參數個數：4");
            // With "-d" alone there is no result path, so, as the test name says, the failure goes
            // to an error log beside the exe.
            AssertFails(Cli.Run("-d"), "參數個數錯誤");
        }
    }
}
