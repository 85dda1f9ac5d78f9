using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Xml.Linq;

namespace OptionManager
{
    /// <summary>
    /// Stores the singleton's model, serial and option words as XML. The XML is checksummed,
    /// TripleDES-encrypted and Base64-encoded.
    /// </summary>
    internal class LicenseFile
    {
        //this is the path of the XML file that stores the users option configuration
        private readonly string _filePath;
        private readonly string _key;

        internal LicenseFile(string path, string key)
        {
            _filePath = path;
            _key = key;
        }

        /// <summary>
        /// The hash is taken from the XML before the CheckSum element is added. VerifyCheckSum
        /// removes that element and hashes again, so both must build the XML string the same way.
        /// </summary>
        internal void Write()
        {
            //first convert the available options to a 64bit array
            var onOptions = new ulong[] { 0, 0, 0, 0 };
            //create the array of on options
            OptionFactory.Instance().AvailableOptions.ToUInt64Array(onOptions);
            // A null SerialNumber writes an empty element, which reads back as "" rather than
            // null.
            var xdoc = new XElement("LicenseFile",
                                        new XElement("Model", OptionFactory.Instance().Model.ToString()),
                                        new XElement("Serial", OptionFactory.Instance().SerialNumber),
                                        new XElement("Options", onOptions.ToValueString()));
            //calculate checksum MD5
            var md5 = MD5.Create();
            var newHashContent = md5.ComputeHash(Encoding.GetEncoding(1252).GetBytes(xdoc.ToString()));
            // The checksum is the first four MD5 bytes read as a UInt32 in the machine's byte
            // order.
            var newMd5Sum = BitConverter.ToUInt32(newHashContent, 0);
            OptionFactory.Instance().CheckSum = newMd5Sum;
            xdoc.Add(new XElement("CheckSum", newMd5Sum));

            // Encrypt runs before the old file is deleted, so a bad key throws here and leaves the
            // existing file in place.
            var encrypted = Encrypt(xdoc.ToString());
            // Base64 output is ASCII, so UTF-8 here and code page 1252 in Read yield the same
            // text.
            var ba = Encoding.UTF8.GetBytes(encrypted);
            if (File.Exists(_filePath))
            {
                File.Delete(_filePath);
            }
            //encode the resulting XML string
            using (var fs = File.Open(_filePath, FileMode.Create))
            {
                fs.Write(ba, 0, ba.Length);
                fs.Close();
            }
        }

        /// <summary>
        /// Returns false on any exception: a missing or empty file, bad Base64, a wrong key, bad
        /// XML or a missing element. The checksum is not checked here; the stored value is copied
        /// into CheckSum as is.
        /// </summary>
        internal bool Read()
        {
            try
            {
                var buffer = new byte[] { };
                string encrypted;
                using (var fs = File.Open(_filePath, FileMode.Open, FileAccess.Read))
                {
                    buffer = new byte[fs.Length];
                    fs.Seek(0, SeekOrigin.Begin);
                    if (fs.Read(buffer, 0, buffer.Length) > 0)
                    {
                        encrypted = Encoding.GetEncoding(1252).GetString(buffer, 0, buffer.Length);
                        //It is a bit silly, but the FileStream will fail with exception if the file does not exist
                        //which alwasys will be the case when installing new sitemasters.
                        //We terminate here by returning false.
                    }
                    else
                    {
                        //Nothing read from file.
                        return false;
                    }
                }
                var decrypted = Decrypt(encrypted);
                //also load all relevant configuratcion vars
                var xdoc = XElement.Parse(decrypted);
                var optionManager = OptionFactory.Instance();
                // Model must be set first. Its setter swaps AvailableOptions to that model's list,
                // and the Options words are then applied to that list. An unknown name maps to
                // dflt, which has no list, so the setter throws and Read returns false. Values
                // assigned before a failing step stay assigned.
                optionManager.Model = xdoc.Element("Model").Value.ToEnum<ModelEnum>();
                optionManager.SerialNumber = xdoc.Element("Serial").Value;
                xdoc.Element("Options").Value.ToUInt64Array().ToAvailableOptions(optionManager.AvailableOptions);
                //See that this is in sync of checksum calculation above!!.
                optionManager.CheckSum = Convert.ToUInt32(xdoc.Element("CheckSum").Value);
                return true;
            }
            catch (Exception)
            {
                //the options hasnt been configured yet
                return false;
            }
        }

        /// <summary>
        /// Only reads the file to verify checksum and does not store the values
        /// this is used to create a users option configuration token
        /// </summary>
        internal bool VerifyCheckSum()
        {
            // Leaves the manager's state untouched. Returns false on a mismatch or on any failure
            // reading, decrypting or parsing the file.
            try
            {
                var buffer = new byte[] { };
                string encrypted;
                using (var fs = File.Open(_filePath, FileMode.Open, FileAccess.Read))
                {
                    buffer = new byte[fs.Length];
                    fs.Seek(0, SeekOrigin.Begin);
                    
                    //the FileStream throws exceptions
                    if(fs.Read(buffer, 0, buffer.Length) > 0)
                    {
                        encrypted = Encoding.GetEncoding(1252).GetString(buffer, 0, buffer.Length);
                    }
                    else
                    {
                        return false;
                    }
                }
                var decrypted = Decrypt(encrypted);
                var xdoc = XElement.Parse(decrypted);
                var sumxml = Convert.ToUInt32(xdoc.Element("CheckSum").Value);
                //remove to avoid the xml structure
                xdoc.Element("CheckSum").Remove();

                var md5 = MD5.Create();
                // Once CheckSum is removed, the XML string is the one Write hashed, provided the
                // file came from Write.
                var newHashContent = md5.ComputeHash(Encoding.GetEncoding(1252).GetBytes(xdoc.ToString()));
                var newMd5Sum = BitConverter.ToUInt32(newHashContent, 0);
                if (sumxml == newMd5Sum)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                //the options hasnt been configured yet
                //or file was corrupt not exsisting (first use)
                return false;
            }            
        }

        /// <summary>
        /// The UTF-8 bytes of _key must be 16 or 24 bytes long, or setting Key throws.
        /// </summary>
        protected String Encrypt(String input)
        {
            var utfData = Encoding.UTF8.GetBytes(input);

            var encData = new Byte[] { };
            using (var DES = new TripleDESCryptoServiceProvider())
            {
                //set the secret key for the tripleDES algorithm
                DES.Key = Encoding.UTF8.GetBytes(_key);
                //mode of operation. there are other 4 modes. 
                //We choose ECB(Electronic code Book)
                DES.Mode = CipherMode.ECB;
                //padding mode(if any extra byte added)

                DES.Padding = PaddingMode.PKCS7;

                var cryptoTransform = DES.CreateEncryptor();
                encData = cryptoTransform.TransformFinalBlock(utfData, 0, utfData.Length);
                DES.Clear();
            }
            // CONVERT BACK TO A STRING AND RETURN IT
            return Convert.ToBase64String(encData, 0, encData.Length);
        }

        /// <summary>
        /// Base64 decoding sits outside the try, so a FormatException reaches the caller. Only a
        /// CryptographicException from the given key leads to the second key. A wrong key can still
        /// pass the PKCS7 check and yield garbage, which then fails XML parsing.
        /// </summary>
        protected String Decrypt(String input)
        {
            var inputArray = Convert.FromBase64String(input);
            try
            {
                return Decrypt(inputArray, _key);
            }
            catch (CryptographicException)
            {
                return Decrypt(inputArray, "REPLACE_WITH_KEY");
            }
       
        }

        /// <summary>
        /// ECB and PKCS7 must match the settings in Encrypt.
        /// </summary>
        private String Decrypt( Byte[] inputArray, String key)
        {
            // Decrypting 
            byte[] resultArray;
            using (var DES = new TripleDESCryptoServiceProvider())
            {

                DES.Key = Encoding.UTF8.GetBytes(key);
                DES.Mode = CipherMode.ECB;
                DES.Padding = PaddingMode.PKCS7;
                var DESDecrypt = DES.CreateDecryptor();
                resultArray = DESDecrypt.TransformFinalBlock(inputArray, 0, inputArray.Length);
                DES.Clear();
            }
            return Encoding.UTF8.GetString(resultArray, 0, resultArray.Length);
        }      
    }
}
