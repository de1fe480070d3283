/*
 * Runs the form window when started without arguments, and otherwise acts as a command-line tool
 * whose argument count chooses key import (3), encryption (4) or decryption (5). Each command
 * builds an EncryptionCommand from the startup folder and calls the matching method, which writes
 * the success XML itself. Any validation or runtime failure is written here as XML with ReturnCode
 * 1 to the path in the last argument. The process then exits without showing a window.
 */
using System;


using System.Windows.Forms;

using System.Xml;

using System.IO;



namespace DradaFen

{
    static class Program

    {

        /// <summary>

        /// 應用程式的主要進入點。

        /// </summary>

        [STAThread]

        static void Main(string[] args)

        {

            // No arguments starts the interactive form; any arguments switch to the silent command
            // path.
            if (args.Length == 0)

            {

                Application.EnableVisualStyles();

                Application.SetCompatibleTextRenderingDefault(false);

                Application.Run(new ClientEncryption());

            }

            else

            {

                string strValidateResult = string.Empty;

                // The count picks the branch and the result path, which is always the last
                // argument. ValidateArg then checks that the flag in args[0] agrees with that
                // count, so "-d a b c" has four arguments and is rejected with a message written
                // to args[3].
                switch (args.Length)

                {

                    case 3:

                        strValidateResult = ValidateArg(args);

                        if (!string.IsNullOrEmpty(strValidateResult))

                        {

                            // 驗證匯入金鑰指令.

                            WriteErrorLog(CallType.ImportKey, strValidateResult, args[2]);

                        }

                        else

                        {

                            try

                            {

                                //匯入金鑰，執行匯入金鑰的程式

                                EncryptionCommand enc = new EncryptionCommand(Application.StartupPath);

                                enc.ImportKey(args[1], args[2]);

                            }

                            catch (Exception ex)

                            {

                                WriteErrorLog(CallType.ImportKey, ex.Message, args[2]);

                            }

                        }

                        break;

                    case 4:

                        strValidateResult = ValidateArg(args);

                        if (!string.IsNullOrEmpty(strValidateResult))

                        {

                            // 驗證加密指令.

                            WriteErrorLog(CallType.Encrypt, strValidateResult, args[3]);

                        }

                        else

                        {

                            try

                            {

                                EncryptionCommand enc = new EncryptionCommand(Application.StartupPath);

                                enc.Encrypt(args[1], args[2], args[3]);

                            }

                            catch (Exception ex)

                            {

                                WriteErrorLog(CallType.Encrypt, ex.Message, args[3]);

                            }

                        }

                        break;

                    case 5:

                        strValidateResult = ValidateArg(args);

                        if (!string.IsNullOrEmpty(strValidateResult))

                        {

                            // 驗證解密指令.

                            WriteErrorLog(CallType.Decrypt, strValidateResult, args[4]);

                        }

                        else

                        {

                            try

                            {

                                EncryptionCommand enc = new EncryptionCommand(Application.StartupPath);

                                // On the command line the file code comes before the result path,
                                // while Decrypt takes the result path first, hence the swapped
                                // indexes.
                                enc.Decrypt(args[1], args[2], args[4], args[3]);

                            }

                            catch (Exception ex)

                            {

                                WriteErrorLog(CallType.Decrypt, ex.Message, args[4]);

                            }

                        }

                        break;

                    default:

                        // With no matching count there is no known result path, so WriteErrorLog
                        // falls back to ErrorLog.xml in the startup folder.
                        WriteErrorLog(CallType.None, "參數個數錯誤，加密應傳入4個參數，解密應傳入5個參數，實際傳入參數個數：" + args.Length.ToString(), string.Empty);

                        break;

                }

                Application.Exit();

            }

        }



        /// <summary>
        /// Returns an empty string when args[0] is -i, -e or -d in any letter case and the argument
        /// count fits that flag. Otherwise it returns a message describing the mismatch.
        /// </summary>
        private static string ValidateArg(string[] args)

        {

            string strValidateResult = string.Empty;

            switch (args[0].ToUpper())

            {

                case "-I":

                    if (args.Length != 3)

                    {

                        strValidateResult = "金鑰匯入應傳入3個參數，實際傳入參數個數：" + args.Length.ToString();

                    }

                    break;

                case "-E":

                    if (args.Length != 4)

                    {

                        strValidateResult = "加密應傳入4個參數，實際傳入參數個數：" + args.Length.ToString();

                    }

                    break;

                case "-D":

                    if (args.Length != 5)

                    {

                        strValidateResult = "解密應傳入5個參數，實際傳入參數個數：" + args.Length.ToString();

                    }

                    break;

                default:

                    strValidateResult = "第1個參數僅可為「-e 」或「-d」或「-i」";

                    break;

            }

            return strValidateResult;

        }



        /// <summary>
        /// Mirrors EncryptionCommand's result file but sets ReturnCode to 1 and fills in the
        /// message. The FileCode element is kept, empty, only for Encrypt failures.
        /// </summary>
        private static void WriteErrorLog(CallType enumCallType, string Message, string LogFilePath)

        {

            XmlDocument xdoc = new XmlDocument();

            xdoc.LoadXml("<Result><ReturnCode /><FileCode /><Message /></Result>");



            XmlDeclaration xdelc = xdoc.CreateXmlDeclaration("1.0", null, null);

            xdelc.Encoding = "big5";



            XmlElement root = xdoc.DocumentElement;

            xdoc.InsertBefore(xdelc, root);



            // ChildNodes[1] is the Result element because the declaration was inserted before it
            // as node 0.
            xdoc.ChildNodes[1]["ReturnCode"].InnerText = "1";

            xdoc.ChildNodes[1]["Message"].InnerText = Message;



            if (enumCallType != CallType.Encrypt)

            {

                xdoc.ChildNodes[1].RemoveChild(xdoc.ChildNodes[1]["FileCode"]);

            }



            // An empty path means no result location was known for this call.
            if (string.IsNullOrEmpty(LogFilePath))

            {

                File.WriteAllText(Path.Combine(Application.StartupPath, @"ErrorLog.xml"), xdoc.OuterXml, System.Text.Encoding.GetEncoding(950));

            }

            else

            {

                File.WriteAllText(LogFilePath, xdoc.OuterXml, System.Text.Encoding.GetEncoding(950));

            }

        }



        /// <summary>
        /// A separate copy of the operation kinds, private to this class; only Encrypt changes the
        /// output.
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
