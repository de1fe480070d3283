/*
 * Packs files into a flat zip archive and unpacks an archive's files into one folder through
 * SharpZipLib streams; both methods keep only file names and drop folder paths.
 */
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace DradaFen
{
    public class FileZipper
    {
        /// <summary>
        /// 將檔案壓縮成zip檔，每個檔案以其檔名存入。
        /// </summary>
        public void createZipFile(string[] files, string zipFilePath)
        {
            using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipFilePath)))
            {
                foreach (string strFile in files)
                {
                    // Folders are dropped, so two inputs named a.txt in different folders become
                    // two entries that are both named a.txt.
                    ZipEntry entry = new ZipEntry(Path.GetFileName(strFile));
                    // Marks the entry name as UTF-8 so that non-ASCII file names read back intact.
                    entry.IsUnicodeText = true;
                    zipStream.PutNextEntry(entry);
                    using (FileStream fstmFile = File.OpenRead(strFile))
                    {
                        fstmFile.CopyTo(zipStream);
                    }
                    zipStream.CloseEntry();
                }
            }
        }

        /// <summary>
        /// 將zip檔中的檔案解壓縮至targetDir，回傳解出的檔案路徑。
        /// </summary>
        public string[] UnZipFile(string zipFilePath, string targetDir, bool blnDeleteZip)
        {
            List<string> lstFiles = new List<string>();
            using (ZipInputStream zipStream = new ZipInputStream(File.OpenRead(zipFilePath)))
            {
                ZipEntry entry;
                while ((entry = zipStream.GetNextEntry()) != null)
                {
                    if (!entry.IsFile)
                    {
                        continue;
                    }
                    // targetDir is joined without a separator, so it must end with one: C:\out\
                    // plus a.txt gives C:\out\a.txt, but C:\out gives C:\outa.txt. A repeated name
                    // overwrites the earlier file.
                    string strFile = targetDir + Path.GetFileName(entry.Name);
                    using (FileStream fstmFile = File.Create(strFile))
                    {
                        zipStream.CopyTo(fstmFile);
                    }
                    lstFiles.Add(strFile);
                }
            }
            // The archive is deleted only after the using block has closed it.
            if (blnDeleteZip)
            {
                File.Delete(zipFilePath);
            }
            return lstFiles.ToArray();
        }
    }
}
