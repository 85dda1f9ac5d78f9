namespace ZENDARO.Common.Utilities
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml.Linq;

    using ZENDARO.Common.Extensions;
    using ZENDARO.Common.MessageCenters;

    using OpenNETCF.IO;

    using File = System.IO.File;
    using DriveInfo = OpenNETCF.IO.DriveInfo;

    /// <summary>
    /// EncryptDecryptUtility  - Contains Encrypt and Decrypt functionalities.
    /// </summary>
    public class EncryptDecryptUtility
    {
        /// <summary>
        /// Encryption key for decrypting the legacy files
        /// </summary>
        private const string Key = "LEGACYKEY_PLCHLD";

        /// <summary>
        /// Encryption key to decrypt new PADT data files.
        /// </summary>
        private const string NewKey = "NEW_KEY_PLACEHOLDER_0001";

        /// <summary>
        /// Version information stored in PADT files to distiguish if a file is an encrypted PADT file.
        /// </summary>
        private const string FileVersionString = "GRAPH ";

        /// <summary>
        /// Major version number of PADT file. Version changes are occured when a fildd/record is added/deleted. 
        /// </summary>
        private const int FileMajorNumber = 5;

        /// <summary>
        /// Minor version number of PADT file. Version changes are occured when a field/record is removed/moved. 
        /// </summary>
        private const int FileMinorNumber = 1;

        /// <summary>
        /// Length of encrypted footer
        /// </summary>
        private const int FooterStrLen = 13;

        /// <summary>
        /// Length of offset byte
        /// </summary>
        private const int OffByteLen = 4;

        /// <summary>
        /// Read XML to string and decrypt the file content. Finally get the xml element of decrypted xml string.
        /// </summary>
        /// <param name="path">File path</param>
        /// <param name="version">File version</param>
        /// <returns>XML element stored in encrypted file</returns>
        public static XElement GetDecryptedContent(string path, out string version)
        {
            byte[] bytes = GetContentInBytes(path, out version);
            // The stored bytes are Base64 text, which is ASCII, so decoding them as 1252 gives
            // back the same string that was written as UTF-8.
            var encryptedStr = Encoding.GetEncoding(1252).GetString(bytes, 0, bytes.Length);
            var decryptedXml = Decrypt(encryptedStr);
            var content = XElement.Parse(decryptedXml);

            return content;
        }

        /// <summary>
        /// Read XML element as plain text from file, get the xml element of xml string.
        /// </summary>
        /// <param name="path">File path</param>
        /// <param name="version">File version</param>
        /// <returns>XML Element states in file</returns>
        public static XElement GetContent(string path, out string version)
        {
            // Read file to string
            byte[] bytes = GetContentInBytes(path, out version);

            // Get the xml element from string contained in the file.
            if (bytes.Length == 0 )
                return null;
            // The footer has already been stripped, so only the XML text is parsed.
            var stream = new MemoryStream(bytes);
            using (var rd = new StreamReader(stream))
            {
                var content = XElement.Load(rd);
                return content;
            }
        }

        private static byte[] GetContentInBytes(string path, out string version)
        {
            var footerBytes = new byte[FooterStrLen];
            // Open file in read only mode.
            using (var fileStream = File.Open(path, FileMode.Open, FileAccess.Read))
            {
                // The last 13 bytes are the footer: a 9-byte version string followed by a 4-byte
                // offset. A file shorter than the footer makes this seek fail.
                fileStream.Seek(-FooterStrLen, SeekOrigin.End);
                // Get only the data and not the footer string.
                if (fileStream.Read(footerBytes, 0, FooterStrLen) > 0)
                {
                    // The version occupies the first 9 footer bytes (13 - 4), decoded as
                    // single-byte code page 1252.
                    string fileVersion = Encoding.GetEncoding(1252).GetString(footerBytes, 0, FooterStrLen - OffByteLen);

                    // The offset is the length of any legacy prefix written before the payload,
                    // stored in the machine's byte order by BitConverter.
                    int offset = BitConverter.ToInt32(footerBytes, FooterStrLen - OffByteLen);
                    version = fileVersion;
                    // The payload lies between the prefix and the footer. For example, a 1000-byte
                    // file with offset 200 gives 1000 - 13 - 200 = 787 bytes, read from position
                    // 200.
                    var bytes = new byte[fileStream.Length - FooterStrLen - offset];
                    fileStream.Seek(offset, SeekOrigin.Begin);
                    // An empty payload reads 0 bytes and falls through to the empty result below.
                    if (fileStream.Read(bytes, 0, bytes.Length) > 0)
                    {
                        // Get() back the encrypted string that was written while saving the file.
                        return bytes;
                    }
                }
                // Reached when either the footer or the payload yields no bytes. Callers then get
                // an empty array and an empty version.
                version = string.Empty;
                return new byte[0];
            }            
        }

        /// <summary>
        /// Encrpyt the document into a string and write into file.
        /// </summary>
        /// <param name="fullFileName">Target file path</param>
        /// <param name="contentToEncrypt">Content to write</param>
        /// <param name="version">version</param> 
        /// <param name="legacyData">extra bytes for legacy data</param>
        /// <returns>Status of if write file is successful</returns>
        public static bool WriteEncryptedContent(string fullFileName, XElement contentToEncrypt, string version, byte[] legacyData)
        {
            int offset = 0;
            var docString = contentToEncrypt.ToString();
            string encryptedStr = Encrypt(docString);
            byte[] bytes = Encoding.UTF8.GetBytes(encryptedStr);
            
            try
            {
                var availableSpace = GetAvaliableSpace(fullFileName);
                if (availableSpace == -1)
                    return false;

                // The required size counts the legacy prefix, the payload and the 13-byte footer.
                var fileLength = legacyData != null ? legacyData.Count() + bytes.Count() + FooterStrLen: bytes.Count() + FooterStrLen;

                if (availableSpace < fileLength)
                {
                    // The message is shown only when the free-space query succeeded and reported
                    // too little room.
                    MessageCenter.Instance.ShowMessageBox("Not Enough Memory", "The destination drive is full. Remove files to free up space and try again.", 0, new System.Collections.Generic.List<string> { "Dismiss" });
                    return false; //cant write the file.
                }
            }
            catch (Exception)
            {
                // Need not return false here. Write experiment can go ahead.
            }

            // Write data to file in utf-8 encoding.
            if (File.Exists(fullFileName))
                File.Delete(fullFileName);

            // The layout written here must match what GetContentInBytes reads: prefix, payload,
            // version, offset.
            using(var fileStream = File.Open(fullFileName, FileMode.Create))
            {
                if (legacyData != null)
                {
                    // Recording the prefix length lets the reader skip the legacy bytes. Without a
                    // prefix the offset stays 0.
                    offset = legacyData.Count();
                    fileStream.Write(legacyData, 0, offset);
                }
                fileStream.Write(bytes, 0, bytes.Length);
                // Only version.Length bytes are written. Because 1252 is single-byte, the version
                // must be exactly 9 characters for the offset to land in the last 4 bytes.
                fileStream.Write(Encoding.GetEncoding(1252).GetBytes(version), 0, version.Length);
                fileStream.Write(BitConverter.GetBytes(offset), 0, OffByteLen);
            }
            return true;
        }

        /// <summary>
        /// Write plain xml to file
        /// </summary>
        /// <param name="fullFileName">Full file path</param>
        /// <param name="content">Xml content</param>
        /// <param name="version">File version</param>
        /// <returns>Flag indicates whether write file success</returns>
        public static bool WriteContent(string fullFileName, XElement content, string version)
        {
            var doc = new XDocument(content);
            using(var wt = new StreamWriter(fullFileName))
            {
                doc.Save(wt);
                // Flush pushes the buffered XML text into the file before the footer bytes go
                // straight to the underlying stream; otherwise the footer would precede the XML.
                wt.Flush();
                wt.BaseStream.Write(Encoding.GetEncoding(1252).GetBytes(version), 0, version.Length);
                // An offset of 0 marks the content as starting at the first byte of the file.
                wt.BaseStream.Write(BitConverter.GetBytes(0), 0, OffByteLen);
                return true;
            }
        }

        private static long GetAvaliableSpace(string fileName)
        {
            // -1 is returned when no drive name is found or the drive cannot be queried.
            // WriteEncryptedContent treats this as a failed write.
            long size = -1;
            try
            {
                var drive = new FileInfo(fileName).GetDriveName();
                if (!string.IsNullOrEmpty(drive))
                {
                    var driveInfo = new DriveInfo(drive);
                    size = driveInfo.AvailableFreeSpace;
                }
            }
            catch (IOException)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.DeviceNotReady);
            }
            return size;
        }

        /// <summary>
        /// Decrypt a string. Decrypt using the new key first; if that fails, decrypt the legacy files
        /// using the legacy Key Value.
        /// </summary>
        /// <param name="input">Encrypted string</param>
        /// <returns>A decrypted string</returns>
        protected static string Decrypt(string input)
        {
            var inputArray = Convert.FromBase64String(input);
            try
            {
                // New files are tried with the new key first. A CryptographicException, such as a
                // padding mismatch, falls back to the legacy key.
                return Decrypt(inputArray, NewKey );
            }
            catch (CryptographicException)
            {
                return Decrypt(inputArray, Key );
            }
        }

        /// <summary>
        /// Decrypt string with given key
        /// </summary>
        /// <param name="inputArray">Encrypted string</param>
        /// <param name="key">Encryption key</param>
        /// <returns>Decrypted string</returns>
        protected static string Decrypt(byte[] inputArray, string key)
        {
            // Mode and padding must match Encrypt exactly, or the round trip fails.
            using (var tdes = new TripleDESCryptoServiceProvider { Key = Encoding.UTF8.GetBytes(key), Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 })
            {
                var cTransform = tdes.CreateDecryptor();
                var resultArray = cTransform.TransformFinalBlock(inputArray, 0, inputArray.Length);
                tdes.Clear();
                return Encoding.UTF8.GetString(resultArray, 0, resultArray.Length);
            }
        }

        /// <summary>
        /// Encrypt a string. Always encrypt using the newest key.
        /// </summary>
        /// <param name="input">String to be encrypt</param>
        /// <returns>String after encryption</returns>
        public static string Encrypt(string input)
        {
            if (input == null) throw new ArgumentNullException("input");
            var inputArray = Encoding.UTF8.GetBytes(input);
            using (var tdes = new TripleDESCryptoServiceProvider { Key = Encoding.UTF8.GetBytes(NewKey), Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 })
            {
                var cTransform = tdes.CreateEncryptor();
                var resultArray = cTransform.TransformFinalBlock(inputArray, 0, inputArray.Length);
                tdes.Clear();
                // The result is Base64, so it can be stored as plain ASCII bytes.
                return Convert.ToBase64String(resultArray, 0, resultArray.Length);
            }
        }
    }
}
