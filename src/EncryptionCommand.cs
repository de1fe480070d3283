/*
 * Encrypts and decrypts data files for the command-line and form front ends, and manages the RSA
 * key pair they use. The constructor checks for a marker file in the system folder and loads the
 * login information. When a key file is present it also loads the imported key, and it may delete
 * or rewrite both files before throwing. Encrypt zips a file, RSA-encrypts the zip with the stored
 * public key, hashes it into an eight-digit code and zips it again, and Decrypt undoes those steps
 * with the private key. ImportKey replaces the stored key, and every successful call writes a
 * small Big5 XML result file.
 */
using System;


using System.Text;

using System.IO;

using System.Security.Cryptography;

using System.Windows.Forms;

using System.Xml;



namespace DradaFen

{
    /// <summary>
    /// Encrypt and Decrypt refuse to run until the constructor or ImportKey has filled
    /// strCurrentKey, strCurrentPublicKey and strCurrentPrivateKey with non-empty values.
    /// </summary>
    public class EncryptionCommand

    {

        /// <summary>
        /// Path of the stored key file in the application folder; it holds the imported key text
        /// encrypted with strInternalKey and is read back by TestAndSetKey.
        /// </summary>
        private string strKeyLoc = "";

        /// <summary>
        /// Path of the login-information file, which decrypts with strInternalKey to a password and
        /// a date string separated by a tab.
        /// </summary>
        private string strLoginInfoLoc = "";

        /// <summary>
        /// Marker file in the Windows system folder; the constructor refuses to run when it is
        /// absent.
        /// </summary>
        private string strValidInstall = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\fbvalid.fb";

        /// <summary>
        /// RSA key in XML form, passed both as the encrypting and as the decrypting key for the
        /// login-information and key files, so those files are only read back with this same value.
        /// </summary>
        private string strInternalKey = "<RSAKeyValue><Modulus>2MIvY7JOWt2wmEsw0xVyl4fz/qEIM+6ZoIWtWi0nRJKqtqkZYG69+XzwmmVjg46SeHtCWnxBDubOGRcXpTNOqiHnfuZrPK0WFbnTTtkAGewIebTHS4I7v2rUux6OpguI8trOR6SjbCQWw/wn3Z0MyJKCzeRQ6UrSUCZDHqrpBME=</Modulus><Exponent>AQAB</Exponent><P>875jvDR6LyGy8igIzJoK+OFCa7a3kqzHI7+8YyWOGBPanAuvGqEu0w0NG2vUahV3Qic9fmgCVxCxwvHgQ9jMLQ==</P><Q>46htPTo4O0uilXnSdzQTJ8payq03GGGYkXlWG3BPTbBVSncTXqnYLW29DNQb0SdRxlxhgAUkzUXBMBz7BzGzZQ==</Q><DP>TiegJzrUasRtcoQvvhsupXrlJ1ChMCDCgc37A/eIxmOnVx3P+cPxFa87oq1CoPldEhMu/pcvGOe7d/zCoj6jyQ==</DP><DQ>E2zTpV3KXoTdopN6eeFfoQ2LIbAV+2aYdhE8X6r9mUtqe6gdZv5nC7lJYEbY+Me6GorXZu0Jbtp82XYflUWQYQ==</DQ><InverseQ>ZJmOeBOd9An/XapwhpyrRw+rynROr1ORMEeKrdnKHQpM0TLivUeMl581XbU65NV1iGzNfVZw8zmT9OcrdG8oXQ==</InverseQ><D>0KpPWJhkGdFkmZd4zxvMjteQKcX30ZaWShOmCDODo93VfbZX+Z9iPvTp4phMLm9nzZhLDjSjpKbILRsv5hb4V8YxDj4f9zGopi0rseskjRL+uDzrhoqW4ZZA3RnzM6VxP4RR10cc93BKTTyT/s+0nnnIMOuaUGMfxpfubhWyb2E=</D></RSAKeyValue>";



        /// <summary>
        /// Password field of the login information, carried over whenever ImportKey or the
        /// constructor rewrites that file.
        /// </summary>
        private string strCurrentPWD;

        /// <summary>
        /// Full decrypted key-file text as tab-separated fields: index 0 is the private key, 1 the
        /// public key, 2 the MD5 switch and 4 a date. An empty string means there is no usable key.
        /// </summary>
        private string strCurrentKey;

        private string strCurrentPublicKey;

        private string strCurrentPrivateKey;

        /// <summary>
        /// Set from field 2 of the key file; only a trimmed value of "1" turns on the hash check in
        /// Decrypt.
        /// </summary>
        private bool blnRequireMD5;

        /// <summary>
        /// Password written into a freshly reset login-information file.
        /// </summary>
        public string strInitialPWD = "syralor";



        /// <summary>
        /// The checks run in order: marker file, then login information, then key file. That order
        /// matters because a failed key test rewrites the login information using the password read
        /// just before. Any exception here is rewrapped with a reinstall message, including the
        /// ones thrown on purpose to ask for a restart or a key import, so the caller gets one
        /// combined text.
        /// </summary>
        public EncryptionCommand(string ApplicationPath)

        {

            try

            {

                strKeyLoc = ApplicationPath + "\\fubonkey.txt";

                strLoginInfoLoc = ApplicationPath + "\\logininfo.txt";



                if (!File.Exists(strValidInstall))

                {

                    throw new Exception("請按照正常程序安裝本系統。");

                }



                // Without login information the key file is removed as well, a default login file
                // is written, and construction stops so the next run starts from that reset state.
                if (!File.Exists(strLoginInfoLoc))

                {

                    if (File.Exists(strKeyLoc))

                    {

                        File.Delete(strKeyLoc);

                    }

                    resetLoginInfo();

                    throw new Exception("登錄資訊已被重新設定，請重新執行本系統。");

                }



                // An empty file decrypts to an empty string with no tab, so indexing [1] throws
                // and the catch below reports it.
                string strLoginInfo = RSACrypto.RSADecryptFileToString(strInternalKey, strLoginInfoLoc);

                // 讀取系統登入資訊

                strCurrentPWD = strLoginInfo.Split('\t')[0];

                string strOutDate = strLoginInfo.Split('\t')[1];



                //'-----------------------------------------------	

                //'   判斷是否檔案不存在                    	

                //'-----------------------------------------------	

                if (!File.Exists(strKeyLoc))

                {

                    // With no key file the object is built in the no-key state, which Encrypt and
                    // Decrypt detect by the empty strings.
                    strCurrentKey = "";

                    strCurrentPublicKey = "";

                    strCurrentPrivateKey = "";


                }

                else

                {

                    // A key file that cannot be decrypted or fails the public-key test is deleted.
                    // The login information is then rewritten with the same password and a date of
                    // twelve zeros, and the caller is told to import a key again.
                    if (!TestAndSetKey())

                    {

                        strCurrentKey = "";

                        strCurrentPublicKey = "";

                        strCurrentPrivateKey = "";

                        File.Delete(strKeyLoc);

                        strLoginInfo = RSACrypto.RSADecryptFileToString(strInternalKey, strLoginInfoLoc);

                        // 讀取系統登入資訊

                        strCurrentPWD = strLoginInfo.Split('\t')[0];

                        RSACrypto.RSAEncryptStringToFile(strInternalKey, strCurrentPWD + "\t" + "000000000000", strLoginInfoLoc);

                        throw new Exception("請重新匯入金鑰");

                    }

                }

            }

            catch (Exception ex)

            {

                throw new Exception("請重新安裝本系統\r\n" + ex.Message);

            }

        }



        /// <summary>
        /// Overwrites the login information with the initial password and a zero date, encrypted
        /// with the internal key.
        /// </summary>
        private void resetLoginInfo()

        {

            RSACrypto.RSAEncryptStringToFile(strInternalKey, strInitialPWD + "\t" + "00000000", strLoginInfoLoc);

        }



        /// <summary>
        /// Decrypts the key file, splits it on tabs and fills the three key fields and
        /// blnRequireMD5. It then checks the public key by encrypting a short test string to a
        /// scratch file beside the key file and deleting that file. Any failure clears the key
        /// strings and returns false instead of throwing, such as a key file with fewer than three
        /// fields or an XML key that FromXmlString rejects.
        /// </summary>
        private bool TestAndSetKey()

        {

            string strFileContent;

            string strMD5Record;

            try

            {

                strFileContent = "abc";



                // 讀取金鑰	

                strCurrentKey = RSACrypto.RSADecryptFileToString(strInternalKey, strKeyLoc);



                //用Tab作分隔符號將金鑰依私密金鑰、公開金鑰與MD5開關分開

                strMD5Record = strCurrentKey.Split('\t')[2];



                //判斷是否需要進行MD5檢查

                if (strMD5Record.Trim() == "1")

                {

                    blnRequireMD5 = true;

                }

                else

                {

                    blnRequireMD5 = false;

                }



                strCurrentPublicKey = strCurrentKey.Split('\t')[1];

                strCurrentPrivateKey = strCurrentKey.Split('\t')[0];



                //加入測試。

                RSACrypto.RSAEncryptStringToFile(strCurrentPublicKey, strFileContent, strKeyLoc + ".test");

                File.Delete(strKeyLoc + ".test");

                return true;



            }

            catch (Exception)

            {

                strCurrentKey = "";

                strCurrentPublicKey = "";

                strCurrentPrivateKey = "";

                return false;

            }

        }



        /// <summary>

        /// 計算檔案的MD5碼，並回傳8位數的十六進位字串。

        /// </summary>

        private string get8DigitMD5(string strFilePath)

        {

            //'----------------------------------------	

            //'   取得檔案HASH碼                     	

            //'----------------------------------------	



            //===========================================

            // 計算檔案的MD5

            FileStream fstmMD5 = new FileStream(strFilePath, FileMode.Open);

            // The whole file is hashed through the stream, which is closed before the digest is
            // folded.
            MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();

            byte[] btResult = MD5.ComputeHash(fstmMD5);

            fstmMD5.Close();



            // 縮減成4個Byte

            byte[] btResult2 = new Byte[4];

            for (int intCounter = 0; intCounter < btResult2.Length; intCounter++)

            {

                // Folds the 16-byte digest into 4 bytes by adding bytes that lie 4 apart: output
                // byte i is (b[i]+b[i+4]+b[i+8]+b[i+12]) mod 256. For example 0x10, 0x20, 0x30 and
                // 0xF0 sum to 416, and 416 mod 256 = 160 gives the byte a0.
                btResult2[intCounter] = Convert.ToByte((btResult[intCounter]

                    + btResult[4 + intCounter]

                    + btResult[8 + intCounter]

                    + btResult[12 + intCounter]) % 256);

            }



            // 16進位表示

            System.Text.StringBuilder txtHash = new System.Text.StringBuilder();

            for (int intCounter = 0; intCounter < btResult2.Length; intCounter++)

            {

                // "x2" gives two lowercase hex digits per byte, so the code is always 8
                // characters; Decrypt lowercases the caller's code before comparing.
                txtHash.Append(btResult2[intCounter].ToString("x2"));

            }

            return txtHash.ToString();

        }



        /// <summary>
        /// Produces TargetFilePath as a zip holding one RSA-encrypted zip of the source file. The
        /// eight-digit hash of that inner encrypted zip goes into the result file, and Decrypt
        /// expects exactly this nesting.
        /// </summary>
        public void Encrypt(string SourceFilePath, string TargetFilePath, string ResultFilePath)

        {

            if (strCurrentKey == "" || strCurrentPublicKey == "" || strCurrentPrivateKey == "")

            {

                throw new Exception("請先設定金鑰");

            }



            if (!File.Exists(SourceFilePath))

            {

                throw new Exception("要加密的檔案不存在");

            }





            try

            {

                //===========================================

                //=== 將檔案壓縮



                FileZipper fileZipper1 = new FileZipper();

                string[] arrFilesNeedZip = new string[] { SourceFilePath };

                // The intermediate zip sits beside the source, so C:\data\report.txt gives
                // C:\data\report_T.zip. It is deleted once it has been packed into the target.
                string strFirstZippedPath = Path.Combine(Path.GetDirectoryName(SourceFilePath), Path.GetFileNameWithoutExtension(SourceFilePath) + "_T.zip");

                fileZipper1.createZipFile(arrFilesNeedZip, strFirstZippedPath);



                //===========================================

                //===以RSA公開金鑰 將檔案加密



                RSACrypto.RSAEncryptFile(strCurrentPublicKey, strFirstZippedPath, strFirstZippedPath + "1");

                //傳出與讀入檔案後再把正式檔存出，避免虛擬記憶體的存取。

                File.Delete(strFirstZippedPath);

                // The encrypted copy takes over the plain zip's name, so the entry inside the
                // target zip keeps the _T.zip name.
                File.Move(strFirstZippedPath + "1", strFirstZippedPath);





                //===========================================

                //'取得檔案HASH碼               

                string strFileCode = get8DigitMD5(strFirstZippedPath);



                //===========================================

                //'將檔案Zip                    	

                string[] arrFilesNeedZip2 = new string[] { strFirstZippedPath };

                // The code computed just above covers the encrypted inner zip, which is the same
                // file Decrypt hashes after its first unzip, before any decryption.
                fileZipper1.createZipFile(arrFilesNeedZip2, TargetFilePath);

                File.Delete(strFirstZippedPath);

                // Only reached when every step succeeded; on failure the caller gets the rethrown
                // message and no result file is written here.
                WriteResultFile(CallType.Encrypt, strFileCode, ResultFilePath);



            }

            catch (Exception ex)

            {

                throw new Exception("檔案加密失敗\r\n" + ex.Message);

            }



        }



        /// <summary>
        /// Reverses Encrypt. It unzips the source beside itself, checks the hash of the encrypted
        /// inner file if required, and RSA-decrypts that file with the private key. It then unzips
        /// the result into the temporary folder and moves the single file found to TargetFilePath.
        /// FileCode is the eight-digit code Encrypt wrote, and it is only compared when the key
        /// file's MD5 switch is on.
        /// </summary>
        public void Decrypt(string SourceFilePath, string TargetFilePath, string ResultFilePath, string FileCode)

        {

            if (strCurrentKey == "" || strCurrentPublicKey == "" || strCurrentPrivateKey == "")

            {

                throw new Exception("請先設定金鑰");

            }



            if (!File.Exists(SourceFilePath))

            {

                throw new Exception("要解密的檔案不存在");

            }



            try

            {

                //===========================================

                //===將檔案解壓縮



                FileZipper fileZipper1 = new FileZipper();

                // Extracts into the source file's own folder; the returned paths are the extracted
                // files, which the checks below delete on failure.
                string[] arrFilesUnzipped = fileZipper1.UnZipFile(SourceFilePath, Path.GetDirectoryName(SourceFilePath) + "\\", false);

                fileZipper1 = null;



                // The expected package holds exactly one entry; any other count is treated as a
                // foreign file, and everything extracted is removed.
                if (arrFilesUnzipped.Length != 1)

                {

                    for (int i = 0; i < arrFilesUnzipped.Length; i++)

                    {

                        File.Delete(arrFilesUnzipped[i]);

                    }

                    throw new Exception("檔案解壓縮失敗，本程式只適用於範例銀行東區分行所傳來的加密壓縮檔。");

                }



                //===========================================

                //===比對檔案HASH碼是否一致



                string strFileHash;



                if (blnRequireMD5)

                {

                    strFileHash = get8DigitMD5(arrFilesUnzipped[0]);



                    // get8DigitMD5 emits lowercase hex, so a caller code of "A0B1C2D3" matches a
                    // computed "a0b1c2d3".
                    if (strFileHash != FileCode.ToLower())

                    {

                        File.Delete(arrFilesUnzipped[0]);

                        throw new Exception("檔案驗證碼驗證失敗，請聯絡範例銀行東區分行取得新的檔案與驗證碼");

                    }

                }



                //===========================================

                //===以RSA私密金鑰將檔案解密



                RSACrypto.RSADecryptFile(strCurrentPrivateKey, arrFilesUnzipped[0], arrFilesUnzipped[0] + "0");

                // The decrypted output was written to a sibling with "0" appended and is now
                // swapped into the original name, mirroring Encrypt.
                File.Delete(arrFilesUnzipped[0]);

                File.Move(arrFilesUnzipped[0] + "0", arrFilesUnzipped[0]);



                //===========================================

                fileZipper1 = new FileZipper();

                // The inner zip is extracted to the user's temporary folder, and the final file
                // reaches TargetFilePath by a move from there.
                string[] arrFilesUnzipped2 = fileZipper1.UnZipFile(arrFilesUnzipped[0], Path.GetTempPath(), false);

                fileZipper1 = null;



                // A wrong entry count removes both the extracted files and the decrypted inner zip
                // before failing.
                if (arrFilesUnzipped2.Length != 1)

                {

                    for (int i = 0; i < arrFilesUnzipped2.Length; i++)

                    {

                        File.Delete(arrFilesUnzipped2[i]);

                    }

                    File.Delete(arrFilesUnzipped[0]);

                    throw new Exception("檔案解壓縮失敗，本程式只適用於範例銀行東區分行所傳來的加密壓縮檔。");

                }



                //===========================================

                //===刪除被加密的壓縮檔



                File.Delete(arrFilesUnzipped[0]);



                //===========================================

                if (File.Exists(TargetFilePath) && Path.GetFullPath(TargetFilePath) != Path.GetFullPath(arrFilesUnzipped2[0]))

                {

                    // An existing target is removed so File.Move can succeed, except when the
                    // target is the extracted file itself, where deleting it would lose the
                    // result.
                    File.Delete(TargetFilePath);

                }

                File.Move(arrFilesUnzipped2[0], TargetFilePath);

                // WriteResultFile drops the FileCode element for any call other than Encrypt, so
                // this result carries only the return code.
                WriteResultFile(CallType.Decrypt, String.Empty, ResultFilePath);

            }

            catch (Exception ex)

            {

                // Every failure, including the ones thrown above, reaches the caller with this
                // common prefix.
                throw new Exception("檔案解壓縮失敗，本程式只適用於範例銀行東區分行所傳來的加密壓縮檔。\r\n" + ex.Message);

            }

        }



        /// <summary>
        /// Builds the success XML from a template holding all three elements. ReturnCode is set to
        /// 0, FileCode is kept only for Encrypt, and Message stays as an empty element. The text is
        /// written in code page 950, matching the declared big5 encoding.
        /// </summary>
        private void WriteResultFile(CallType enumCallType, string FileCode, string FilePath)

        {

            // e.g.(Encrypt):

            //<?xml version="1.0" encoding="Big5"?> 

            //<Result>

            //    <ReturnCode>0</ReturnCode> 

            //    <FileCode>abcdefgh</FileCode>

            //</Result>

            //e.g.(Decrypt):

            //<?xml version="1.0" encoding="Big5"?> 

            //<Result>

            //    <ReturnCode>0</ReturnCode> 

            //</Result>

            //e.g.(Failed):

            //<?xml version="1.0" encoding="Big5"?> 

            //<Result>

            //    <ReturnCode>1</ReturnCode> 

            //    <Message>錯誤訊息</Message>

            //</Result>



            XmlDocument xdoc = new XmlDocument();

            xdoc.LoadXml("<Result><ReturnCode /><FileCode /><Message /></Result>");



            XmlDeclaration xdelc = xdoc.CreateXmlDeclaration("1.0", null, null);

            xdelc.Encoding = "big5";



            XmlElement root = xdoc.DocumentElement;

            xdoc.InsertBefore(xdelc, root);



            // After the declaration is inserted before the root, ChildNodes[0] is the declaration
            // and ChildNodes[1] is the Result element, so this index depends on the insert above.
            xdoc.ChildNodes[1]["ReturnCode"].InnerText = "0";

            xdoc.ChildNodes[1]["FileCode"].InnerText = FileCode;



            if (enumCallType != CallType.Encrypt)

            {

                xdoc.ChildNodes[1].RemoveChild(xdoc.ChildNodes[1]["FileCode"]);

            }



            File.WriteAllText(FilePath, xdoc.OuterXml, System.Text.Encoding.GetEncoding(950));

        }





        /// <summary>
        /// Installs a new key by encrypting the plain key file with the internal key into the
        /// key-file location and testing it through TestAndSetKey. Its field 4 date is then stored
        /// in the login information as yyyyMMddHHmm. Any previous key file is copied to .bak first,
        /// and the catch restores it if a step fails.
        /// </summary>
        public void ImportKey(string FileName, string ResultFilePath)

        {

            try

            {

                if (!File.Exists(FileName))

                {

                    throw new Exception("匯入檔案不存在");

                }

                if (!File.Exists(strLoginInfoLoc))

                {

                    throw new Exception("登錄資訊不存在，請重新安裝本系統。");

                }



                //'-----------------------------------------------	

                //'   匯入金鑰檔                            	

                //'-----------------------------------------------	

                if (File.Exists(strKeyLoc))

                {

                    // The backup overwrites any .bak left from an earlier run.
                    File.Copy(strKeyLoc, strKeyLoc + ".bak", true);

                }



                // 加密後存檔

                RSACrypto.RSAEncryptFile(strInternalKey, FileName, strKeyLoc);



                //測試與設定並讀取金鑰

                string strLoginInfo = RSACrypto.RSADecryptFileToString(strInternalKey, strLoginInfoLoc);

                // 讀取系統登入資訊

                strCurrentPWD = strLoginInfo.Split('\t')[0];



                // TestAndSetKey returns false rather than throwing, so the failure becomes an
                // exception here to reach the restore in the catch.
                if (!TestAndSetKey())

                {

                    throw new Exception("金鑰錯誤，請重新匯入金鑰");

                }

                // Field 4 must parse as a date and is rewritten as twelve digits: four for the
                // year, then two each for month, day, hour and minute. A key with fewer than five
                // fields throws here and is rolled back as well.
                string strOutDate = Convert.ToDateTime(strCurrentKey.Split('\t')[4]).ToString("yyyyMMddHHmm");



                // The password read above is kept; only the date part of the login information
                // changes.
                RSACrypto.RSAEncryptStringToFile(strInternalKey, strCurrentPWD + "\t" + strOutDate, strLoginInfoLoc);



                if (File.Exists(strKeyLoc + ".bak"))

                {

                    File.Delete(strKeyLoc + ".bak");

                }



                WriteResultFile(CallType.ImportKey, String.Empty, ResultFilePath);



            }

            catch (Exception ex)

            {

                // Only a backup from this call's copy step is restored, replacing whatever key
                // file the failed import left.
                if (File.Exists(strKeyLoc + ".bak"))

                {

                    if (File.Exists(strKeyLoc))

                    {

                        File.Delete(strKeyLoc);

                    }

                    File.Move(strKeyLoc + ".bak", strKeyLoc);

                }

                throw new Exception("匯入金鑰失敗:\r\n" + ex.Message);

            }

        }



        /// <summary>
        /// Kind of operation being reported, which decides whether WriteResultFile keeps the
        /// FileCode element.
        /// </summary>
        private enum CallType

        {

            None = 0,

            Encrypt = 1,

            Decrypt = 2,

            ImportKey = 3

        }

    }

}
