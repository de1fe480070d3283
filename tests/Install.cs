using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Xunit;

namespace DradaFen.Tests
{
    // The program's folder as built: DradaFen.exe with the login info and the stored key beside it.
    static class Install
    {
        public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string LoginInfo = Path.Combine(Dir, "logininfo.txt");
        public static readonly string StoredKey = Path.Combine(Dir, "fubonkey.txt");
        public static readonly string Marker = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\fbvalid.fb";
        public static readonly string SampleKey = FindSampleKey();

        // As installed: no login info and no key yet.
        public static void New()
        {
            File.Delete(LoginInfo);
            File.Delete(StoredKey);
        }

        // Installed and started once, so the login info holds the initial password.
        public static void Started()
        {
            New();
            Cli.Run("-e", "none", "none.zip", Path.Combine(Dir, "start.xml"));
            Assert.True(File.Exists(LoginInfo));
        }

        // Started, with the sample key imported on the command line.
        public static void WithSampleKey()
        {
            Started();
            Assert.Equal("0", Cli.Run("-i", SampleKey, Path.Combine(Dir, "import.xml"))["ReturnCode"].InnerText);
        }

        public static string NewWorkFolder()
        {
            string strDir = Path.Combine(Path.GetTempPath(), "dradafen-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strDir);
            return strDir;
        }

        private static string FindSampleKey()
        {
            for (DirectoryInfo dir = new DirectoryInfo(Dir); dir != null; dir = dir.Parent)
            {
                string strPath = Path.Combine(dir.FullName, "stubs", "samplekey.txt");
                if (File.Exists(strPath))
                {
                    return strPath;
                }
            }
            throw new FileNotFoundException("stubs/samplekey.txt");
        }
    }

    // The command line as a user runs it.
    static class Cli
    {
        // Runs DradaFen.exe and reads the Big5 result: the file named by the last argument, else ErrorLog.xml.
        public static XmlElement Run(params string[] args)
        {
            string strResult = args.Length >= 3 && args.Length <= 5 ? args[args.Length - 1] : Path.Combine(Install.Dir, "ErrorLog.xml");
            File.Delete(strResult);
            string strArgs = string.Join(" ", new[] { Path.Combine(Install.Dir, "DradaFen.exe") }.Concat(args).Select(a => "\"" + a + "\""));
            using (Process process = Process.Start(new ProcessStartInfo("mono", strArgs) { UseShellExecute = false }))
            {
                Assert.True(process.WaitForExit(60000), "DradaFen.exe " + strArgs);
            }
            XmlDocument xdoc = new XmlDocument();
            xdoc.LoadXml(File.ReadAllText(strResult, Encoding.GetEncoding(950)));
            return xdoc.DocumentElement;
        }

        // Encrypts the file and returns its code.
        public static string Encrypt(string strSource, string strTarget)
        {
            XmlElement result = Run("-e", strSource, strTarget, strTarget + ".xml");
            Assert.Equal("0", result["ReturnCode"].InnerText);
            return result["FileCode"].InnerText;
        }
    }
}
