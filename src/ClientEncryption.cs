/*
 * This form encrypts a chosen file for exchange and decrypts received ones, and access to it is
 * gated by a local login password. It keeps two local files, both encrypted with the built-in RSA
 * key. The login-info file holds the password and a key date separated by a tab, and the key file
 * holds the imported key pair and its settings. The Load handler must run first: it checks the
 * install marker, prompts for the password, then calls TestAndSetKey to fill the key fields. The
 * encrypt and decrypt buttons refuse to run while those key fields are empty. Encryption zips the
 * file, RSA-encrypts it with the public key, hashes it and zips it again, and decryption reverses
 * these steps, optionally checking an eight-character code typed by the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Text;
using System.Windows.Forms;
using DradaFen;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;
namespace DradaFen
{
    /// <summary>
    /// All session state lives in fields, and the three key strings being empty is the single
    /// signal that no usable key is loaded.
    /// </summary>
    public class ClientEncryption : Form
    {
        /// <summary>
        /// Login password read from the login-info file; it is compared with what the dialogs
        /// return and rewritten when it changes.
        /// </summary>
        private string strCurrentPWD = "";
        /// <summary>
        /// Whole decrypted key-file text, tab-separated: index 0 private key, 1 public key, 2 hash
        /// flag, 3 unit name, 4 date. Empty when no valid key is loaded.
        /// </summary>
        private string strCurrentKey = "";
        private string strCurrentPublicKey = "";
        private string strCurrentPrivateKey = "";
        /// <summary>
        /// Set by TestAndSetKey when key-file field 2 trims to "1"; when true, decryption demands a
        /// matching hash code.
        /// </summary>
        private bool blnRequireMD5 = false;

        /// <summary>
        /// This and the next path are set by the Load handler from the startup folder, so every
        /// handler relies on Load having run first.
        /// </summary>
        private string strKeyLoc = "";
        private string strLoginInfoLoc = "";
        /// <summary>
        /// Marker file in the system folder; the Load handler closes the form when it is absent.
        /// </summary>
        private string strValidInstall = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\fbvalid.fb";

        /// <summary>
        /// RSA key XML used both to encrypt and to decrypt the key file and the login-info file, so
        /// existing files stay readable only while this value is unchanged.
        /// </summary>
        string strInternalKey = "<RSAKeyValue><Modulus>2MIvY7JOWt2wmEsw0xVyl4fz/qEIM+6ZoIWtWi0nRJKqtqkZYG69+XzwmmVjg46SeHtCWnxBDubOGRcXpTNOqiHnfuZrPK0WFbnTTtkAGewIebTHS4I7v2rUux6OpguI8trOR6SjbCQWw/wn3Z0MyJKCzeRQ6UrSUCZDHqrpBME=</Modulus><Exponent>AQAB</Exponent><P>875jvDR6LyGy8igIzJoK+OFCa7a3kqzHI7+8YyWOGBPanAuvGqEu0w0NG2vUahV3Qic9fmgCVxCxwvHgQ9jMLQ==</P><Q>46htPTo4O0uilXnSdzQTJ8payq03GGGYkXlWG3BPTbBVSncTXqnYLW29DNQb0SdRxlxhgAUkzUXBMBz7BzGzZQ==</Q><DP>TiegJzrUasRtcoQvvhsupXrlJ1ChMCDCgc37A/eIxmOnVx3P+cPxFa87oq1CoPldEhMu/pcvGOe7d/zCoj6jyQ==</DP><DQ>E2zTpV3KXoTdopN6eeFfoQ2LIbAV+2aYdhE8X6r9mUtqe6gdZv5nC7lJYEbY+Me6GorXZu0Jbtp82XYflUWQYQ==</DQ><InverseQ>ZJmOeBOd9An/XapwhpyrRw+rynROr1ORMEeKrdnKHQpM0TLivUeMl581XbU65NV1iGzNfVZw8zmT9OcrdG8oXQ==</InverseQ><D>0KpPWJhkGdFkmZd4zxvMjteQKcX30ZaWShOmCDODo93VfbZX+Z9iPvTp4phMLm9nzZhLDjSjpKbILRsv5hb4V8YxDj4f9zGopi0rseskjRL+uDzrhoqW4ZZA3RnzM6VxP4RR10cc93BKTTyT/s+0nnnIMOuaUGMfxpfubhWyb2E=</D></RSAKeyValue>";

        /// <summary>
        /// Password written by resetLoginInfo; the Load handler treats a stored password equal to
        /// this one as not yet set and forces a change.
        /// </summary>
        public string strInitialPWD = "syralor";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblKeyStatus;
        private System.Windows.Forms.Label lblKeyRenewDate;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabDecrypt;
        private System.Windows.Forms.OpenFileDialog ofdImport;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 選單ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuImportKey;
        private System.Windows.Forms.ToolStripMenuItem mnuExportKey;
        private System.Windows.Forms.Button btnDecNewFile;
        private System.Windows.Forms.TextBox txtDecNewFile;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnDecrypt;
        private System.Windows.Forms.TextBox txtDecOrgFile;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnDecOrgFile;
        private System.Windows.Forms.SaveFileDialog sfdExport;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.TabPage tabEncrypt;
        private System.Windows.Forms.TextBox txtEncHash2;
        private System.Windows.Forms.TextBox txtEncHash1;
        private System.Windows.Forms.Label lblHash;
        private System.Windows.Forms.Button btnEncrypt;
        private System.Windows.Forms.Button btnEncNewFile;
        private System.Windows.Forms.TextBox txtEncNewFile;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtEncOrgFile;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ToolStripMenuItem 登入密碼管理ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 更改密碼ToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog ofdFindFile;
        private System.Windows.Forms.FolderBrowserDialog fbdExport;
        private System.Windows.Forms.TextBox txtDecHash2;
        private System.Windows.Forms.TextBox txtDecHash1;
        private System.Windows.Forms.Label lblHash2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblDept;


        public ClientEncryption()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Imports a key file, validates it, then stamps the key date into the login-info file.
        /// </summary>
        private void mnuImportKey_Click(object sender, EventArgs e)
        {
            ofdImport.Filter = "範例銀行金鑰檔|*.txt;";
            DialogResult dlgResult = ofdImport.ShowDialog();
            try
            {
                if (dlgResult == DialogResult.OK && ofdImport.FileName != "")
                {
                    // The encrypted copy of the chosen file replaces the key file before any
                    // validation happens.
                    RSACrypto.RSAEncryptFile(strInternalKey, ofdImport.FileName, strKeyLoc);                    
                }
                else
                {
                    return;
                }

                if (!File.Exists(strLoginInfoLoc))
                {
                    MessageBox.Show("登錄資訊不存在，請重新安裝本系統。", "系統錯誤",
    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                
                
                string strDecryptInfo = RSACrypto.RSADecryptFileToString(strInternalKey, strLoginInfoLoc);

                // The password is the first tab field; the date field is rewritten below.
                strCurrentPWD = strDecryptInfo.Split('\t')[0];

                // On failure TestAndSetKey has already shown its own error; the key fields are
                // cleared again here so both buttons refuse to run.
                if (!TestAndSetKey())
                {
                    MessageBox.Show("請重新匯入金鑰", "金鑰錯誤",
MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    strCurrentKey = "";
                    strCurrentPublicKey = "";
                    strCurrentPrivateKey = "";
                    return;
                }

                // TestAndSetKey has just put key-file field 4 into this label; it must parse as a
                // date or the exception reaches the catch. The twelve-digit yyyyMMddHHmm result is
                // the layout the Load handler slices.
                string expireDate = Convert.ToDateTime(lblKeyRenewDate.Text).ToString("yyyyMMddHHmm");
                RSACrypto.RSAEncryptStringToFile(strInternalKey, strCurrentPWD + '\t' + expireDate, strLoginInfoLoc);

                lblKeyStatus.Text = "啟用";
                MessageBox.Show("匯入金鑰成功", "金鑰匯入",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);


            }
            catch (Exception ex)
            {
                MessageBox.Show("匯入金鑰失敗:\r\n" + ex.Message, "金鑰匯入",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Writes the key file decrypted with the internal key to the chosen path, proposing
        /// key.txt as the default name.
        /// </summary>
        private void mnuExportKey_Click(object sender, EventArgs e)
        {
            sfdExport.FileName = "key.txt";
            if (sfdExport.ShowDialog() != DialogResult.OK || sfdExport.FileName == "")
            {
                return;
            }
            RSACrypto.RSADecryptFile(strInternalKey, strKeyLoc, sfdExport.FileName);
            MessageBox.Show("金鑰已被儲存至: \r\n" +  sfdExport.FileName, "金鑰匯出",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void ofdImport_FileOk(object sender, CancelEventArgs e)
        {

        }


        private void sfdExport_FileOk(object sender, CancelEventArgs e)
        {

        }

        private void mnuExit_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Decryption pipeline: outer archive, optional hash check, RSA decryption with the private
        /// key, inner archive, and finally the plain file.
        /// </summary>
        private void btnDecrypt_Click(object sender, EventArgs e)
        {
            if (strCurrentKey == "" || strCurrentPublicKey == "" || strCurrentPrivateKey == "")
            {
                MessageBox.Show("請先設定金鑰", "金鑰匯入",
               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }


            if (txtDecOrgFile.Text != "")
            {
                // Output folder is the source's directory with its trailing separator; when there
                // is no separator, LastIndexOf returns -1 and the result is empty.
                txtDecNewFile.Text = txtDecOrgFile.Text.Substring(0, txtDecOrgFile.Text.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            }

            try
            {
                
                if (!File.Exists(txtDecOrgFile.Text))
                {
                    MessageBox.Show("檔案不存在，請重新選取", "檔案解密",
MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                FileZipper fz = new FileZipper();

                string[] filelist = fz.UnZipFile(txtDecOrgFile.Text, txtDecNewFile.Text, false);
                fz = null;

                // Exactly one entry is expected; anything else is treated as a foreign archive,
                // and everything extracted is deleted.
                if (filelist.Length != 1)
                {
                    MessageBox.Show("檔案解壓縮失敗，本程式只適用於範例銀行服務分行所傳來的加密壓縮檔。", "解壓縮失敗",
    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    for (int i = 0; i < filelist.Length; i++)
                    {
                        File.Delete(filelist[i]);
                    }
                    return;
                }

                if (blnRequireMD5)
                {
                    string md5String = get8DigitMD5(filelist[0]);

                    // The encrypt side shows the code in uppercase halves while get8DigitMD5
                    // yields lowercase hex, so both boxes are lowercased: "1A2B" and "3C4D"
                    // compare as "1a2b3c4d".
                    if (md5String != (txtDecHash1.Text.ToLower() + txtDecHash2.Text.ToLower()))
                    {
                        MessageBox.Show("檔案驗證碼驗證失敗，請聯絡範例銀行服務分行取得新的檔案與驗證碼", "解壓縮失敗",
MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        File.Delete(filelist[0]);
                        return;
                    }
                }
                
                // Decrypts into a sibling file with a "0" suffix, then swaps it into the original
                // name, because the file cannot be overwritten while it is being read.
                RSACrypto.RSADecryptFile(strCurrentPrivateKey, filelist[0], filelist[0] + "0");
                File.Delete(filelist[0]);

                File.Move(filelist[0] + "0", filelist[0]);
                
                fz = new FileZipper();

                // The decrypted file is itself an archive and is extracted into the same folder.
                string[] filelist2 = fz.UnZipFile(filelist[0], txtDecNewFile.Text, false);
                fz = null;

                if (filelist2.Length != 1)
                {
                    MessageBox.Show("檔案解壓縮失敗，本程式只適用於範例銀行服務分行所傳來的加密壓縮檔。", "解壓縮失敗",
    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    for (int i = 0; i < filelist2.Length; i++)
                    {
                        File.Delete(filelist2[i]);
                    }
                    File.Delete(filelist[0]);
                    return;
                }

                // Only the final plain file is left behind; its path replaces the folder text.
                File.Delete(filelist[0]);
                txtDecNewFile.Text = filelist2[0];
                MessageBox.Show("資料解密成功!! \r\n檔案名稱:" + filelist2[0], "股利代發資料加密",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
            catch (Exception ex)
            {
                MessageBox.Show("檔案解壓縮失敗，本程式只適用於範例銀行服務分行所傳來的加密壓縮檔。" + "\r\n" + ex.Message, "解壓縮失敗",
    MessageBoxButtons.OK, MessageBoxIcon.Warning);


            }



        }

        /// <summary>
        /// Encryption pipeline whose outer layout is exactly what btnDecrypt_Click expects to
        /// unpack.
        /// </summary>
        private void btnEncrypt_Click(object sender, EventArgs e)
        {
            if (strCurrentKey == "" || strCurrentPublicKey == "" || strCurrentPrivateKey == "")
            {
                MessageBox.Show("請先設定金鑰", "檔案加密",
               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            //check input validity
            if (txtEncOrgFile.Text.Trim().Length == 0 || txtEncNewFile.Text.Trim().Length == 0)
            {
                MessageBox.Show("請先選擇檔案", "檔案加密",
               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (txtEncOrgFile.Text != "")
            {
                // Resets the output folder to the directory of the file last picked in the file
                // dialog.
                txtEncNewFile.Text = ofdFindFile.FileName.Substring(0, ofdFindFile.FileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            }

            try
            {
                           
                FileZipper fz = new FileZipper();

                string[] filelist = new string[] { txtEncOrgFile.Text };
                // The name holds only a file name, so the temporary archive is created in the
                // process's working directory; for example "C:\data\pay.csv" gives "pay.fb".
                string tempzipfilename = Path.GetFileNameWithoutExtension(txtEncOrgFile.Text) + ".fb";
                fz.createZipFile(filelist, tempzipfilename);

                // Encrypts into a "1"-suffixed sibling, then replaces the archive with it, leaving
                // one encrypted inner file under the .fb name.
                RSACrypto.RSAEncryptFile(strCurrentPublicKey, tempzipfilename, tempzipfilename + "1");

                File.Delete(tempzipfilename);
                File.Move(tempzipfilename + "1", tempzipfilename);                
                // The hash is taken on the encrypted inner file before the outer zip, which is the
                // same file that decryption hashes after its first extraction.
                string md5String = get8DigitMD5(tempzipfilename);
                
                string[] filelist2 = new string[] { tempzipfilename };

                fz.createZipFile(filelist2, tempzipfilename + "2");

                string newFolder = "";
                if (txtEncNewFile.Text.Substring(txtEncNewFile.Text.Length - 1) != "\\")
                {
                    newFolder = txtEncNewFile.Text + "\\";
                }
                else
                {
                    newFolder = txtEncNewFile.Text;
                }


                // The final output sits next to the source with ".zip" appended, for example
                // "C:\data\pay.csv.zip".
                txtEncNewFile.Text = txtEncOrgFile.Text + ".zip";

                File.Delete(tempzipfilename);
                // File.Move throws if the destination exists, so any earlier output is removed
                // first.
                File.Delete(txtEncNewFile.Text);
                File.Move(tempzipfilename + "2", txtEncNewFile.Text);


                lblHash.Visible = true;
                txtEncHash1.Visible = true;
                // The eight hex characters are shown as two uppercase halves of four, matching the
                // two four-character input boxes on the decrypt tab.
                txtEncHash1.Text = md5String.Substring(0, 4).ToUpper();
                txtEncHash2.Visible = true;
                txtEncHash2.Text = md5String.Substring(4, 4).ToUpper();

                string fileName = Path.GetFileName(txtEncNewFile.Text);
                MessageBox.Show("資料加密成功!! \r\n檔案名稱: " + fileName, "股利代發資料加密",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            catch (Exception ex)
            {
                MessageBox.Show("檔案加密失敗!! \r\n" + ex.Message, "股利代發資料加密",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }


        }



        /// <summary>
        /// Writes the initial password with an all-zero date of eight digits; the Load handler's
        /// padding check treats that date as no key date.
        /// </summary>
        private void resetLoginInfo()
        {
            RSACrypto.RSAEncryptStringToFile(strInternalKey, strInitialPWD + '\t' + "00000000", strLoginInfoLoc);
        }




        /// <summary>
        /// Start-up gate: install marker, login-info recovery, password set-up or login, then key
        /// loading. Any failure closes the form or leaves the key fields empty.
        /// </summary>
        private void ClientEncryption_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = this.Text + " (Ver:" + System.Windows.Forms.Application.ProductVersion + " 2013/01/30)";

                strKeyLoc = Application.StartupPath + @"\fubonkey.txt";
                strLoginInfoLoc = Application.StartupPath + @"\logininfo.txt";
                if (!File.Exists(strValidInstall))
                {
                    MessageBox.Show("請按照正常程序安裝本系統。", "執行錯誤",
                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.Close();
                    return;
                }


                bool checkpwd = true;
                // Without login info, the key file is deleted as well, both are reset together,
                // and the user must start the program again.
                if (!File.Exists(strLoginInfoLoc))
                {
                    if (File.Exists(strKeyLoc))
                    {
                        File.Delete(strKeyLoc);
                    }
                    resetLoginInfo();
                    MessageBox.Show("登錄資訊已被重新設定，請重新執行本系統。", "執行錯誤",
                       MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                    return;
                }


                string strDecryptInfo = RSACrypto.RSADecryptFileToString(strInternalKey, strLoginInfoLoc);

                strCurrentPWD = strDecryptInfo.Split('\t')[0];
                string renewdate = strDecryptInfo.Split('\t')[1];
                // Padding lets both zero forms mean no date: "00000000" from resetLoginInfo pads
                // to twelve zeros, equal to the twelve-zero form written further down. The key
                // file is then discarded.
                if (renewdate.PadRight(12, '0') == "000000000000")
                {
                    this.lblKeyRenewDate.Text = "";
                    File.Delete(strKeyLoc);
                }
                else
                {
                    // Slices yyyyMMddHHmm into "yyyy/MM/dd HH:mm"; a shorter value makes Substring
                    // throw into the catch.
                    this.lblKeyRenewDate.Text = renewdate.Substring(0, 4) + "/" + renewdate.Substring(4, 2) + "/" + renewdate.Substring(6, 2)
                                                    + " " + renewdate.Substring(8, 2) + ":" + renewdate.Substring(10, 2);

                }



                // A stored initial password forces the set-up dialog; if the dialog returns the
                // same value, the form closes.
                if (strInitialPWD == strCurrentPWD)
                {
                    DradaFen.frmInitializePassword frm = new DradaFen.frmInitializePassword();
                    frm.strPassword = strInitialPWD;
                    frm.ShowDialog();
                    frm.Dispose();
                    if (frm.strPassword == strInitialPWD)
                    {
                        this.Close();
                        return;
                    }
                    // Saves the new password with the existing date; clearing checkpwd skips the
                    // login prompt on this first run.
                    RSACrypto.RSAEncryptStringToFile(strInternalKey, frm.strPassword + '\t' + renewdate, strLoginInfoLoc);
                    strCurrentPWD = frm.strPassword;
                    checkpwd = false;

                }


                if (checkpwd)
                {

                    DradaFen.frmLogin frm = new DradaFen.frmLogin();
                    frm.strPassword = strCurrentPWD;
                    frm.ShowDialog();
                    frm.Dispose();

                    // The form stays open only when the dialog's strPassword still equals the
                    // stored password after it closes.
                    if (frm.strPassword != strCurrentPWD)
                    {
                        this.Close();
                        return;
                    }

                }

                // Without a key file the user can log in, but both buttons refuse until a key is
                // imported.
                if (!File.Exists(strKeyLoc))
                {
                    lblKeyStatus.Text = "尚未設定金鑰";
                    strCurrentKey = "";
                    strCurrentPublicKey = "";
                    strCurrentPrivateKey = "";
                    return;
                }
                else if (!TestAndSetKey())
                {
                    MessageBox.Show("請重新匯入金鑰", "執行錯誤",
MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    lblKeyStatus.Text = "請重新匯入金鑰";
                    strCurrentKey = "";
                    strCurrentPublicKey = "";
                    strCurrentPrivateKey = "";

                    File.Delete(strKeyLoc);

                    strDecryptInfo = RSACrypto.RSADecryptFileToString(strInternalKey, strLoginInfoLoc);

                    strCurrentPWD = strDecryptInfo.Split('\t')[0];
                    RSACrypto.RSAEncryptStringToFile(strInternalKey, strCurrentPWD + '\t' + "000000000000", strLoginInfoLoc);

                    return;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("請重新安裝本系統: \r\n" + ex.Message, "執行錯誤",
MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Close();
            }

        }
        /// <summary>
        /// Loads the key file into the key fields, the hash flag, the unit and date labels and the
        /// hash box visibility, and returns false with everything cleared on any failure.
        /// </summary>
        private bool TestAndSetKey()
        {

            string strTestString;

            string strCheckString;
            bool blnRtn;
            try
            {
                strTestString = "abc";
                strCurrentKey = RSACrypto.RSADecryptFileToString(strInternalKey, strKeyLoc);

                // A key file with too few tab fields throws on one of these indexes, and the catch
                // then clears the fields that were already set.
                strCheckString = strCurrentKey.Split('\t')[2];
                if (strCheckString.Trim() == "1")
                {
                    blnRequireMD5 = true;
                }
                else
                {
                    blnRequireMD5 = false;
                }
                 
                strCurrentPublicKey = strCurrentKey.Split('\t')[1];
                strCurrentPrivateKey = strCurrentKey.Split('\t')[0];
                lblDept.Text = strCurrentKey.Split('\t')[3];
                lblKeyRenewDate.Text = strCurrentKey.Split('\t')[4];
                if (blnRequireMD5)
                {
                    txtDecHash1.Visible = true;
                    txtDecHash2.Visible = true;
                    lblHash2.Visible = true;
                }
                else
                {
                    lblHash2.Visible = false;
                    txtDecHash1.Visible = false;
                    txtDecHash2.Visible = false;
                }

                
                

                // A trial encryption of a short string with the public key, written beside the key
                // file and then deleted, proves that the key loads; any error lands in the catch.
                RSACrypto.RSAEncryptStringToFile(strCurrentPublicKey, strTestString, strKeyLoc + ".test");

                File.Delete(strKeyLoc + ".test");
                blnRtn = true;
                
            }

            catch (Exception ex)
            {
                MessageBox.Show("金鑰錯誤!!" + "\r\n" + ex.Message, "金鑰錯誤",
MessageBoxButtons.OK, MessageBoxIcon.Warning);

                blnRtn = false;
                lblDept.Text = "";
                lblKeyRenewDate.Text = "";
                 strCurrentKey = "";
                strCurrentPublicKey = "";
                strCurrentPrivateKey = "";
            }
            return blnRtn;
        }

        /// <summary>
        /// Always rewrites the login-info file with whatever password the dialog returns, keeping
        /// the stored date. The in-memory password and the message change only when it differs.
        /// </summary>
        private void 更改密碼ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DradaFen.frmChangePassword frm = new DradaFen.frmChangePassword();
            frm.strPassword = strCurrentPWD;
            frm.ShowDialog();
            frm.Dispose();

            // The date is read back from the file, not from the label, so the stored yyyyMMddHHmm
            // form is preserved.
            string strDecryptInfo = RSACrypto.RSADecryptFileToString(strInternalKey, strLoginInfoLoc);
            string renewdate = strDecryptInfo.Split('\t')[1];

            RSACrypto.RSAEncryptStringToFile(strInternalKey, frm.strPassword + '\t' + renewdate, strLoginInfoLoc);
            
            if (frm.strPassword != strCurrentPWD)
            {
                strCurrentPWD = frm.strPassword;
                MessageBox.Show("密碼更改成功!!", "密碼修改",
               MessageBoxButtons.OK, MessageBoxIcon.Information);
           
            }




        }


        private void btnEncOrgFile_Click(object sender, EventArgs e)
        {
            ofdFindFile.Filter = "媒體檔|*.*;";

            // The ShowDialog result is ignored; on cancel, FileName keeps its earlier value, so
            // the text shows the previous choice.
            ofdFindFile.ShowDialog();
            txtEncOrgFile.Text = ofdFindFile.FileName;
            if (txtEncOrgFile.Text != "")
            {
                txtEncNewFile.Text = ofdFindFile.FileName.Substring(0, ofdFindFile.FileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            }

        }
        /// <summary>
        /// Opens the folder browser at the source file's directory; its result is ignored and
        /// SelectedPath is taken as it stands.
        /// </summary>
        private void btnEncNewFile_Click(object sender, EventArgs e)
        {
            fbdExport.SelectedPath = txtEncOrgFile.Text.Substring(0, txtEncOrgFile.Text.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            fbdExport.ShowDialog();
            txtEncNewFile.Text = fbdExport.SelectedPath;
        }

        /// <summary>
        /// Folds the 16-byte MD5 of the file into 4 bytes by adding bytes i, i+4, i+8 and i+12
        /// modulo 256, then writes 8 lowercase hex characters. For example,
        /// 0x10+0x20+0x30+0xF0=0x150 gives "50".
        /// </summary>
        private string get8DigitMD5(string strFilePath)
        {
            // The stream is opened with FileMode.Open, so a missing file throws, which the callers
            // catch.
            FileStream fileCheckSum = new FileStream(strFilePath, FileMode.Open);
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
            byte[] arrMd5 = md5Hasher.ComputeHash(fileCheckSum);
            fileCheckSum.Close();
            byte[] byMd5 = new byte[4];
            for (int i = 0; i < byMd5.Length; i++)
            {
                byMd5[i] = Convert.ToByte((arrMd5[i] + arrMd5[4 + i] + arrMd5[8 + i] + arrMd5[12 + i]) % 256);
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < byMd5.Length; i++)
            {
                sb.Append(byMd5[i].ToString("x2"));
            }
            return sb.ToString();

        }



        /// <summary>
        /// Same selection rule as on the encrypt tab: the output folder is derived from the chosen
        /// encrypted file.
        /// </summary>
        private void btnDecOrgFile_Click(object sender, EventArgs e)
        {
            ofdFindFile.Filter = "媒體檔|*.*;";

            ofdFindFile.ShowDialog();
            txtDecOrgFile.Text = ofdFindFile.FileName;
            if (txtDecOrgFile.Text != "")
            {
                txtDecNewFile.Text = txtDecOrgFile.Text.Substring(0, txtDecOrgFile.Text.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            }



        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Folder picker for the decrypt output, opened at the source's directory; the designer
        /// hides this button.
        /// </summary>
        private void btnDecNewFile_Click(object sender, EventArgs e)
        {
            fbdExport.SelectedPath = txtDecOrgFile.Text.Substring(0, txtDecOrgFile.Text.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            fbdExport.ShowDialog();
            txtDecNewFile.Text = fbdExport.SelectedPath;
        }

        /// <summary>
        /// Standard designer disposal of components, followed by the base form's disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the encrypt-tab browse button is a local, reachable only through the
        /// tab's controls. Both output-folder buttons and all hash boxes start hidden, and the
        /// decrypt hash boxes accept at most four characters each.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Button btnEncOrgFile;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientEncryption));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblKeyStatus = new System.Windows.Forms.Label();
            this.lblKeyRenewDate = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabEncrypt = new System.Windows.Forms.TabPage();
            this.txtEncHash2 = new System.Windows.Forms.TextBox();
            this.txtEncHash1 = new System.Windows.Forms.TextBox();
            this.lblHash = new System.Windows.Forms.Label();
            this.btnEncrypt = new System.Windows.Forms.Button();
            this.btnEncNewFile = new System.Windows.Forms.Button();
            this.txtEncNewFile = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtEncOrgFile = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tabDecrypt = new System.Windows.Forms.TabPage();
            this.txtDecHash2 = new System.Windows.Forms.TextBox();
            this.txtDecHash1 = new System.Windows.Forms.TextBox();
            this.lblHash2 = new System.Windows.Forms.Label();
            this.btnDecNewFile = new System.Windows.Forms.Button();
            this.txtDecNewFile = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btnDecrypt = new System.Windows.Forms.Button();
            this.txtDecOrgFile = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnDecOrgFile = new System.Windows.Forms.Button();
            this.ofdImport = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.選單ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportKey = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExportKey = new System.Windows.Forms.ToolStripMenuItem();
            this.登入密碼管理ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.更改密碼ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sfdExport = new System.Windows.Forms.SaveFileDialog();
            this.btnExit = new System.Windows.Forms.Button();
            this.ofdFindFile = new System.Windows.Forms.OpenFileDialog();
            this.fbdExport = new System.Windows.Forms.FolderBrowserDialog();
            this.label3 = new System.Windows.Forms.Label();
            this.lblDept = new System.Windows.Forms.Label();
            btnEncOrgFile = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabEncrypt.SuspendLayout();
            this.tabDecrypt.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnEncOrgFile
            // 
            btnEncOrgFile.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            btnEncOrgFile.Location = new System.Drawing.Point(693, 17);
            btnEncOrgFile.Name = "btnEncOrgFile";
            btnEncOrgFile.Size = new System.Drawing.Size(46, 23);
            btnEncOrgFile.TabIndex = 12;
            btnEncOrgFile.Text = "瀏覽";
            btnEncOrgFile.UseVisualStyleBackColor = true;
            btnEncOrgFile.Click += new System.EventHandler(this.btnEncOrgFile_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label1.Location = new System.Drawing.Point(25, 90);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "金鑰狀況：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label2.Location = new System.Drawing.Point(25, 114);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "設定日期：";
            // 
            // lblKeyStatus
            // 
            this.lblKeyStatus.AutoSize = true;
            this.lblKeyStatus.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblKeyStatus.Location = new System.Drawing.Point(119, 90);
            this.lblKeyStatus.Name = "lblKeyStatus";
            this.lblKeyStatus.Size = new System.Drawing.Size(40, 16);
            this.lblKeyStatus.TabIndex = 2;
            this.lblKeyStatus.Text = "啟用";
            // 
            // lblKeyRenewDate
            // 
            this.lblKeyRenewDate.AutoSize = true;
            this.lblKeyRenewDate.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblKeyRenewDate.Location = new System.Drawing.Point(119, 114);
            this.lblKeyRenewDate.Name = "lblKeyRenewDate";
            this.lblKeyRenewDate.Size = new System.Drawing.Size(80, 16);
            this.lblKeyRenewDate.TabIndex = 3;
            this.lblKeyRenewDate.Text = "2007/04/02";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabEncrypt);
            this.tabControl1.Controls.Add(this.tabDecrypt);
            this.tabControl1.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.tabControl1.Location = new System.Drawing.Point(28, 146);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(767, 168);
            this.tabControl1.TabIndex = 5;
            // 
            // tabEncrypt
            // 
            this.tabEncrypt.Controls.Add(this.txtEncHash2);
            this.tabEncrypt.Controls.Add(this.txtEncHash1);
            this.tabEncrypt.Controls.Add(this.lblHash);
            this.tabEncrypt.Controls.Add(this.btnEncrypt);
            this.tabEncrypt.Controls.Add(this.btnEncNewFile);
            this.tabEncrypt.Controls.Add(this.txtEncNewFile);
            this.tabEncrypt.Controls.Add(this.label5);
            this.tabEncrypt.Controls.Add(this.txtEncOrgFile);
            this.tabEncrypt.Controls.Add(this.label8);
            this.tabEncrypt.Controls.Add(btnEncOrgFile);
            this.tabEncrypt.Location = new System.Drawing.Point(4, 24);
            this.tabEncrypt.Name = "tabEncrypt";
            this.tabEncrypt.Padding = new System.Windows.Forms.Padding(3);
            this.tabEncrypt.Size = new System.Drawing.Size(759, 140);
            this.tabEncrypt.TabIndex = 0;
            this.tabEncrypt.Text = "資料加密";
            this.tabEncrypt.UseVisualStyleBackColor = true;
            // 
            // txtEncHash2
            // 
            this.txtEncHash2.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.txtEncHash2.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEncHash2.Location = new System.Drawing.Point(202, 73);
            this.txtEncHash2.Name = "txtEncHash2";
            this.txtEncHash2.ReadOnly = true;
            this.txtEncHash2.Size = new System.Drawing.Size(67, 29);
            this.txtEncHash2.TabIndex = 27;
            this.txtEncHash2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtEncHash2.Visible = false;
            // 
            // txtEncHash1
            // 
            this.txtEncHash1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.txtEncHash1.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEncHash1.Location = new System.Drawing.Point(114, 73);
            this.txtEncHash1.Name = "txtEncHash1";
            this.txtEncHash1.ReadOnly = true;
            this.txtEncHash1.Size = new System.Drawing.Size(67, 29);
            this.txtEncHash1.TabIndex = 26;
            this.txtEncHash1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtEncHash1.Visible = false;
            // 
            // lblHash
            // 
            this.lblHash.AutoSize = true;
            this.lblHash.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblHash.Location = new System.Drawing.Point(20, 75);
            this.lblHash.Name = "lblHash";
            this.lblHash.Size = new System.Drawing.Size(88, 16);
            this.lblHash.TabIndex = 25;
            this.lblHash.Text = "檔案驗證碼";
            this.lblHash.Visible = false;
            // 
            // btnEncrypt
            // 
            this.btnEncrypt.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btnEncrypt.Location = new System.Drawing.Point(525, 75);
            this.btnEncrypt.Name = "btnEncrypt";
            this.btnEncrypt.Size = new System.Drawing.Size(147, 51);
            this.btnEncrypt.TabIndex = 24;
            this.btnEncrypt.Text = "執行";
            this.btnEncrypt.UseVisualStyleBackColor = true;
            this.btnEncrypt.Click += new System.EventHandler(this.btnEncrypt_Click);
            // 
            // btnEncNewFile
            // 
            this.btnEncNewFile.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btnEncNewFile.Location = new System.Drawing.Point(693, 46);
            this.btnEncNewFile.Name = "btnEncNewFile";
            this.btnEncNewFile.Size = new System.Drawing.Size(46, 23);
            this.btnEncNewFile.TabIndex = 18;
            this.btnEncNewFile.Text = "瀏覽";
            this.btnEncNewFile.UseVisualStyleBackColor = true;
            this.btnEncNewFile.Visible = false;
            this.btnEncNewFile.Click += new System.EventHandler(this.btnEncNewFile_Click);
            // 
            // txtEncNewFile
            // 
            this.txtEncNewFile.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.txtEncNewFile.Location = new System.Drawing.Point(114, 44);
            this.txtEncNewFile.Name = "txtEncNewFile";
            this.txtEncNewFile.ReadOnly = true;
            this.txtEncNewFile.Size = new System.Drawing.Size(558, 25);
            this.txtEncNewFile.TabIndex = 17;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label5.Location = new System.Drawing.Point(11, 50);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(97, 15);
            this.label5.TabIndex = 16;
            this.label5.Text = "加密檔案路徑";
            // 
            // txtEncOrgFile
            // 
            this.txtEncOrgFile.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.txtEncOrgFile.Location = new System.Drawing.Point(114, 16);
            this.txtEncOrgFile.Name = "txtEncOrgFile";
            this.txtEncOrgFile.Size = new System.Drawing.Size(558, 25);
            this.txtEncOrgFile.TabIndex = 14;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label8.Location = new System.Drawing.Point(11, 21);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(97, 15);
            this.label8.TabIndex = 13;
            this.label8.Text = "原始檔案路徑";
            // 
            // tabDecrypt
            // 
            this.tabDecrypt.Controls.Add(this.txtDecHash2);
            this.tabDecrypt.Controls.Add(this.txtDecHash1);
            this.tabDecrypt.Controls.Add(this.lblHash2);
            this.tabDecrypt.Controls.Add(this.btnDecNewFile);
            this.tabDecrypt.Controls.Add(this.txtDecNewFile);
            this.tabDecrypt.Controls.Add(this.label6);
            this.tabDecrypt.Controls.Add(this.btnDecrypt);
            this.tabDecrypt.Controls.Add(this.txtDecOrgFile);
            this.tabDecrypt.Controls.Add(this.label7);
            this.tabDecrypt.Controls.Add(this.btnDecOrgFile);
            this.tabDecrypt.Location = new System.Drawing.Point(4, 24);
            this.tabDecrypt.Name = "tabDecrypt";
            this.tabDecrypt.Padding = new System.Windows.Forms.Padding(3);
            this.tabDecrypt.Size = new System.Drawing.Size(759, 140);
            this.tabDecrypt.TabIndex = 1;
            this.tabDecrypt.Text = "資料解密";
            this.tabDecrypt.UseVisualStyleBackColor = true;
            // 
            // txtDecHash2
            // 
            this.txtDecHash2.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDecHash2.Location = new System.Drawing.Point(202, 73);
            this.txtDecHash2.MaxLength = 4;
            this.txtDecHash2.Name = "txtDecHash2";
            this.txtDecHash2.Size = new System.Drawing.Size(67, 29);
            this.txtDecHash2.TabIndex = 30;
            this.txtDecHash2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDecHash2.Visible = false;
            // 
            // txtDecHash1
            // 
            this.txtDecHash1.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDecHash1.Location = new System.Drawing.Point(114, 73);
            this.txtDecHash1.MaxLength = 4;
            this.txtDecHash1.Name = "txtDecHash1";
            this.txtDecHash1.Size = new System.Drawing.Size(67, 29);
            this.txtDecHash1.TabIndex = 29;
            this.txtDecHash1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDecHash1.Visible = false;
            // 
            // lblHash2
            // 
            this.lblHash2.AutoSize = true;
            this.lblHash2.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblHash2.Location = new System.Drawing.Point(20, 75);
            this.lblHash2.Name = "lblHash2";
            this.lblHash2.Size = new System.Drawing.Size(88, 16);
            this.lblHash2.TabIndex = 28;
            this.lblHash2.Text = "檔案驗證碼";
            this.lblHash2.Visible = false;
            // 
            // btnDecNewFile
            // 
            this.btnDecNewFile.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btnDecNewFile.Location = new System.Drawing.Point(693, 46);
            this.btnDecNewFile.Name = "btnDecNewFile";
            this.btnDecNewFile.Size = new System.Drawing.Size(46, 23);
            this.btnDecNewFile.TabIndex = 25;
            this.btnDecNewFile.Text = "瀏覽";
            this.btnDecNewFile.UseVisualStyleBackColor = true;
            this.btnDecNewFile.Visible = false;
            this.btnDecNewFile.Click += new System.EventHandler(this.btnDecNewFile_Click);
            // 
            // txtDecNewFile
            // 
            this.txtDecNewFile.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.txtDecNewFile.Location = new System.Drawing.Point(114, 44);
            this.txtDecNewFile.Name = "txtDecNewFile";
            this.txtDecNewFile.ReadOnly = true;
            this.txtDecNewFile.Size = new System.Drawing.Size(558, 25);
            this.txtDecNewFile.TabIndex = 24;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label6.Location = new System.Drawing.Point(11, 50);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(97, 15);
            this.label6.TabIndex = 23;
            this.label6.Text = "解密檔案路徑";
            // 
            // btnDecrypt
            // 
            this.btnDecrypt.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btnDecrypt.Location = new System.Drawing.Point(525, 75);
            this.btnDecrypt.Name = "btnDecrypt";
            this.btnDecrypt.Size = new System.Drawing.Size(147, 51);
            this.btnDecrypt.TabIndex = 22;
            this.btnDecrypt.Text = "執行";
            this.btnDecrypt.UseVisualStyleBackColor = true;
            this.btnDecrypt.Click += new System.EventHandler(this.btnDecrypt_Click);
            // 
            // txtDecOrgFile
            // 
            this.txtDecOrgFile.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.txtDecOrgFile.Location = new System.Drawing.Point(114, 16);
            this.txtDecOrgFile.Name = "txtDecOrgFile";
            this.txtDecOrgFile.Size = new System.Drawing.Size(558, 25);
            this.txtDecOrgFile.TabIndex = 21;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label7.Location = new System.Drawing.Point(11, 21);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(97, 15);
            this.label7.TabIndex = 20;
            this.label7.Text = "加密檔案路徑";
            // 
            // btnDecOrgFile
            // 
            this.btnDecOrgFile.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btnDecOrgFile.Location = new System.Drawing.Point(693, 17);
            this.btnDecOrgFile.Name = "btnDecOrgFile";
            this.btnDecOrgFile.Size = new System.Drawing.Size(46, 23);
            this.btnDecOrgFile.TabIndex = 19;
            this.btnDecOrgFile.Text = "瀏覽";
            this.btnDecOrgFile.UseVisualStyleBackColor = true;
            this.btnDecOrgFile.Click += new System.EventHandler(this.btnDecOrgFile_Click);
            // 
            // ofdImport
            // 
            this.ofdImport.FileOk += new System.ComponentModel.CancelEventHandler(this.ofdImport_FileOk);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.選單ToolStripMenuItem,
            this.登入密碼管理ToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(821, 24);
            this.menuStrip1.TabIndex = 6;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // 選單ToolStripMenuItem
            // 
            this.選單ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuImportKey,
            this.mnuExportKey});
            this.選單ToolStripMenuItem.Name = "選單ToolStripMenuItem";
            this.選單ToolStripMenuItem.Size = new System.Drawing.Size(101, 20);
            this.選單ToolStripMenuItem.Text = "金鑰匯出入管理";
            // 
            // mnuImportKey
            // 
            this.mnuImportKey.Name = "mnuImportKey";
            this.mnuImportKey.Size = new System.Drawing.Size(152, 22);
            this.mnuImportKey.Text = "金鑰匯入";
            this.mnuImportKey.Click += new System.EventHandler(this.mnuImportKey_Click);
            // 
            // mnuExportKey
            // 
            this.mnuExportKey.Name = "mnuExportKey";
            this.mnuExportKey.Size = new System.Drawing.Size(152, 22);
            this.mnuExportKey.Text = "金鑰匯出";
            this.mnuExportKey.Click += new System.EventHandler(this.mnuExportKey_Click);
            // 
            // 登入密碼管理ToolStripMenuItem
            // 
            this.登入密碼管理ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.更改密碼ToolStripMenuItem});
            this.登入密碼管理ToolStripMenuItem.Name = "登入密碼管理ToolStripMenuItem";
            this.登入密碼管理ToolStripMenuItem.Size = new System.Drawing.Size(89, 20);
            this.登入密碼管理ToolStripMenuItem.Text = "登入密碼管理";
            // 
            // 更改密碼ToolStripMenuItem
            // 
            this.更改密碼ToolStripMenuItem.Name = "更改密碼ToolStripMenuItem";
            this.更改密碼ToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.更改密碼ToolStripMenuItem.Text = "更改密碼";
            this.更改密碼ToolStripMenuItem.Click += new System.EventHandler(this.更改密碼ToolStripMenuItem_Click);
            // 
            // sfdExport
            // 
            this.sfdExport.FileOk += new System.ComponentModel.CancelEventHandler(this.sfdExport_FileOk);
            // 
            // btnExit
            // 
            this.btnExit.Font = new System.Drawing.Font("新細明體", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btnExit.Location = new System.Drawing.Point(644, 55);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(147, 51);
            this.btnExit.TabIndex = 23;
            this.btnExit.Text = "離開";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label3.Location = new System.Drawing.Point(25, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 16);
            this.label3.TabIndex = 24;
            this.label3.Text = "單位名稱：";
            // 
            // lblDept
            // 
            this.lblDept.AutoSize = true;
            this.lblDept.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblDept.Location = new System.Drawing.Point(119, 65);
            this.lblDept.Name = "lblDept";
            this.lblDept.Size = new System.Drawing.Size(0, 16);
            this.lblDept.TabIndex = 25;
            // 
            // ClientEncryption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(821, 343);
            this.Controls.Add(this.lblDept);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblKeyRenewDate);
            this.Controls.Add(this.lblKeyStatus);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "ClientEncryption";
            this.Text = "範例銀行 - 股利代發資料加解密";
            this.Load += new System.EventHandler(this.ClientEncryption_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabEncrypt.ResumeLayout(false);
            this.tabEncrypt.PerformLayout();
            this.tabDecrypt.ResumeLayout(false);
            this.tabDecrypt.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
