/*
 * Block-wise RSA helpers that encrypt a file or a string into a file and decrypt a file back to a
 * file or a string, all with XML-formatted keys and PKCS#1 v1.5 padding. Encryption cuts the
 * plaintext into chunks of at most 58 bytes and writes each ciphertext block back to back, with no
 * lengths or headers. Decryption reads the file back in fixed 128-byte blocks, so it only works
 * when the key produces 128-byte blocks, as a 1024-bit key does. Strings pass through code page
 * 950 in both directions.
 */
using System;


using System.Text;



using System.IO;

using System.Security.Cryptography;



namespace DradaFen

{
    class RSACrypto

    {

        /// <summary>
        /// Plaintext chunk size, kept below the padding limit of a 1024-bit key, which is 117
        /// bytes. A 150-byte input is encrypted as chunks of 58, 58 and 34 bytes, giving three
        /// ciphertext blocks.
        /// </summary>
        private const int RSA_BLOCKSIZE = 58;

        /// <summary>
        /// Ciphertext block size read by both decrypt methods. With 128-byte blocks the 150-byte
        /// example becomes a 384-byte file, and a file whose length is not a multiple of 128 is
        /// rejected before any key is loaded.
        /// </summary>
        private const int RSA_DECRYPTBLOCKSIZE = 128;



        public RSACrypto()

        {

        }



        /// <summary>
        /// The output file is created or truncated before the key is loaded. An empty input writes
        /// an empty output, which the decrypt methods accept and turn back into empty data.
        /// </summary>
        public static void RSAEncryptFile(string publicKey, string strInputFilePath, string strOutputFilePath)

        {

            FileStream ifstm = null;

            FileStream ofstm = null;

            // 建立RSA Crypto Provider

            RSACryptoServiceProvider rcsp = null;

            try

            {

                ifstm = new FileStream(strInputFilePath, FileMode.Open);

                ofstm = new FileStream(strOutputFilePath, FileMode.Create);

                rcsp = new RSACryptoServiceProvider();

                // 讀取公鑰

                rcsp.FromXmlString(publicKey);



                while (ifstm.Position < ifstm.Length)

                {

                    int intByteNum = 0;



                    // Strictly greater: a remainder of exactly 58 bytes takes the else branch,
                    // which yields the same size.
                    if (ifstm.Length - ifstm.Position > RSA_BLOCKSIZE)

                    {

                        //'for RSA 512 & 1024

                        intByteNum = RSA_BLOCKSIZE;

                    }

                    else

                    {

                        intByteNum = Convert.ToInt32(ifstm.Length - ifstm.Position);

                    }

                    byte[] Data = new byte[intByteNum];

                    ifstm.Read(Data, 0, Data.Length);



                    // 加密資料

                    byte[] crypdat = rcsp.Encrypt(Data, false);



                    // 參數false 表示進行PKCS1padding的運算;

                    //若參數為true則表示進行OAEP padding的運算

                    //OAEP PADDING 運算需.NET framework 與 Windows XP 以上版本作業系統方能啓用



                    ofstm.Write(crypdat, 0, crypdat.Length);



                }

            }

            finally

            {

                // Releases the provider and both streams whether the loop finished or threw.
                if (rcsp != null)

                    rcsp.Clear();



                if (ifstm != null)

                    ifstm.Close();



                if (ofstm != null)

                    ofstm.Close();

                //您應清除 CSP 中所有的參數，以進行安全性操作



            }

        }



        /// <summary>
        /// Decrypts 128-byte blocks with the private key and writes each recovered chunk in order,
        /// so the output has the length of the original plaintext.
        /// </summary>
        public static void RSADecryptFile(string privateKey, string strInputFilePath, string strOutputFilePath)

        {

            FileStream ifstm = null;

            FileStream ofstm = null;

            // 建立RSA Crypto Provider

            RSACryptoServiceProvider rcsp = null;

            try

            {

                ifstm = new FileStream(strInputFilePath, FileMode.Open);

                ofstm = new FileStream(strOutputFilePath, FileMode.Create);

                long intFileSize = ifstm.Length;



                if (!(intFileSize % RSA_DECRYPTBLOCKSIZE).Equals(0))

                {

                    throw new CryptographicException("Encrypted text is an invalid length");

                }



                rcsp = new RSACryptoServiceProvider();

                // 讀取私鑰

                rcsp.FromXmlString(privateKey);

                while (ifstm.Position < ifstm.Length)

                {



                    byte[] Data = new byte[RSA_DECRYPTBLOCKSIZE];

                    ifstm.Read(Data, 0, Data.Length);



                    // 解密資料

                    byte[] backdat = rcsp.Decrypt(Data, false);



                    // 參數false 表示進行PKCS1padding的運算;

                    //若參數為true則表示進行OAEP padding的運算

                    //OAEP PADDING 運算需.NET framework 與 Windows XP 以上版本作業系統方能啓用



                    ofstm.Write(backdat, 0, backdat.Length);



                }

                // Releases resources on success; the finally block repeats these calls and also
                // covers the exception path.
                rcsp.Clear();

                ifstm.Close();

                ofstm.Close();

            }

            finally

            {

                if (rcsp != null)

                    rcsp.Clear();



                if (ifstm != null)

                    ifstm.Close();



                if (ofstm != null)

                    ofstm.Close();

                //您應清除 CSP 中所有的參數，以進行安全性操作

            }



        }



        /// <summary>
        /// Uses the same chunking as RSAEncryptFile, applied to the code page 950 bytes of the
        /// string. A chunk boundary may split a two-byte character, which does no harm because
        /// RSADecryptFileToString joins all chunks before decoding.
        /// </summary>
        public static void RSAEncryptStringToFile(string publicKey, string strInputString, string strOutputFilePath)

        {

            FileStream ofstm = null;

            // 建立RSA Crypto Provider

            RSACryptoServiceProvider rcsp = null;



            try

            {

                byte[] cleardat = System.Text.Encoding.GetEncoding(950).GetBytes(strInputString);



                ofstm = new FileStream(strOutputFilePath, FileMode.Create);



                rcsp = new RSACryptoServiceProvider();

                // 讀取公鑰

                rcsp.FromXmlString(publicKey);

                int intCurrentPos = 0;



                while (intCurrentPos < cleardat.Length)

                {



                    int intByteNum = 0;



                    if (cleardat.Length - intCurrentPos > RSA_BLOCKSIZE)

                    {

                        //'for RSA 512 & 1024

                        intByteNum = RSA_BLOCKSIZE;

                    }

                    else

                    {

                        intByteNum = cleardat.Length - intCurrentPos;

                    }



                    byte[] Data = new byte[intByteNum];

                    Array.Copy(cleardat, intCurrentPos, Data, 0, intByteNum);



                    // 加密資料

                    byte[] crypdat = rcsp.Encrypt(Data, false);



                    // 參數false 表示進行PKCS1padding的運算;

                    //若參數為true則表示進行OAEP padding的運算

                    //OAEP PADDING 運算需.NET framework 與 Windows XP 以上版本作業系統方能啓用



                    ofstm.Write(crypdat, 0, crypdat.Length);



                    //讀取位置加一定數目的byte (ByteNum)

                    intCurrentPos = intCurrentPos + intByteNum;

                }



            }

            finally

            {

                if (rcsp != null)

                    rcsp.Clear();



                if (ofstm != null)

                    ofstm.Close();



                //您應清除 CSP 中所有的參數，以進行安全性操作



            }

        }



        /// <summary>
        /// Decrypts every block into memory and decodes the joined bytes once with code page 950;
        /// an empty file returns an empty string.
        /// </summary>
        public static string RSADecryptFileToString(string privateKey, string strInputFilePath)

        {

            FileStream ifstm = null;

            // 建立RSA Crypto Provider

            RSACryptoServiceProvider rcsp = null;



            try

            {

                ifstm = new FileStream(strInputFilePath, FileMode.Open);

                MemoryStream mstmTemp = new MemoryStream();

                long intFileSize = ifstm.Length;



                if (!(intFileSize % RSA_DECRYPTBLOCKSIZE).Equals(0))

                {

                    throw new CryptographicException("Encrypted text is an invalid length");

                }



                rcsp = new RSACryptoServiceProvider();

                // 讀取私鑰

                rcsp.FromXmlString(privateKey);





                while (ifstm.Position < ifstm.Length)

                {



                    byte[] Data = new byte[RSA_DECRYPTBLOCKSIZE];

                    ifstm.Read(Data, 0, Data.Length);



                    // 解密資料

                    byte[] backdat = rcsp.Decrypt(Data, false);



                    mstmTemp.Write(backdat, 0, backdat.Length);

                }

                rcsp.Clear();

                ifstm.Close();

                return System.Text.Encoding.GetEncoding(950).GetString(mstmTemp.ToArray());



            }

            finally

            {

                if (rcsp != null)

                    rcsp.Clear();



                if (ifstm != null)

                    ifstm.Close();



                //您應清除 CSP 中所有的參數，以進行安全性操作



            }



        }

    }

}
