/*
 * Turns a date into Base64 text with Rijndael in CBC mode and back again, using a key built from
 * the decimal serial number of a disk volume, so the text is tied to that volume's serial.
 * RijndaelEncrypt and RijndaelDecrypt fetch the serial through GetVolumeSerial and the other
 * settings from StringResources, then pass them to Encrypt or Decrypt. The two paths mirror each
 * other: ToShortDateString, UTF-8, encryption and Base64 one way, and Base64, decryption, UTF-8
 * and Convert.ToDateTime the other.
 */
namespace EvreRex;

using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

internal class RijndaelSimple {
    /// <summary>
    /// Win32 volume query; GetVolumeSerial reads only the serial number it returns.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "GetVolumeInformation")]
    private static extern long GetVolumeInformation(
        string rootPathName,
        System.Text.StringBuilder volumeNameBuffer,
        uint volumeNameSize,
        ref uint volumeSerialNumber,
        ref uint maximumComponentLength,
        ref uint fileSystemFlags,
        System.Text.StringBuilder fileSystemNameBuffer,
        uint fileSystemNameSize);

    public static string Encrypt(
        string plainText,
        string isharpWithid,
        string hashAlgorithm,
        string saltValue,
        int passwordIterations,
        string initVector,
        int keySize) {
        // Key and IV are the raw ASCII bytes of isharpWithid and initVector, so their byte counts
        // must be sizes RijndaelManaged accepts, or CreateEncryptor throws.
        var initVectorBytes = System.Text.Encoding.ASCII.GetBytes(initVector);
        System.Text.Encoding.ASCII.GetBytes(hashAlgorithm);
        var plainTextBytes =
            System.Text.Encoding.UTF8.GetBytes(plainText);
        byte[] keyBytes =
            System.Text.Encoding.ASCII.GetBytes(isharpWithid);
        var rijndaelManaged = new RijndaelManaged { Mode = CipherMode.CBC };
        var encryptor = rijndaelManaged.CreateEncryptor(keyBytes, initVectorBytes);
        var memoryStream = new System.IO.MemoryStream();
        var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
        // Writes the padded final block; the MemoryStream has to be read after this, or the end of
        // the ciphertext would be missing.
        cryptoStream.FlushFinalBlock();
        var cipherTextBytes = memoryStream.ToArray();
        memoryStream.Close();
        cryptoStream.Close();
        var cipherText = System.Convert.ToBase64String(cipherTextBytes);
        return cipherText;
    }

    public static string Decrypt(
        string cipherText,
        string isharpWithid,
        string hashAlgorithm,
        string saltValue,
        int passwordIterations,
        string initVector,
        int keySize) {
        var initVectorBytes = System.Text.Encoding.ASCII.GetBytes(initVector);
        System.Text.Encoding.ASCII.GetBytes(hashAlgorithm);
        // Throws FormatException when cipherText is not valid Base64.
        byte[] cipherTextBytes = System.Convert.FromBase64String(cipherText);
        byte[] keyBytes =
            System.Text.Encoding.ASCII.GetBytes(isharpWithid);
        var rijndaelManaged = new RijndaelManaged { Mode = CipherMode.CBC };
        var decryptor = rijndaelManaged.CreateDecryptor(keyBytes, initVectorBytes);
        var memoryStream = new System.IO.MemoryStream(cipherTextBytes);
        var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
        // Padded plaintext is never longer than its ciphertext, so this buffer is big enough;
        // decryptedByteCount, not the buffer length, bounds the UTF-8 decode, which leaves out the
        // unused zero tail.
        var plainTextBytes = new byte[cipherTextBytes.Length];
        var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
        memoryStream.Close();
        cryptoStream.Close();
        var plainText = System.Text.Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
        return plainText;
    }

    internal static string GetVolumeSerial(string strDriveLetter) {
        uint serialNum = 0;
        uint maxCompLen = 0;
        var volLabel = new System.Text.StringBuilder(256); // Label
        uint volFlags = 0;
        var fSysName = new System.Text.StringBuilder(256); // File System Name

        // The looked-up suffix turns the drive text into the root path passed to the native call.
        strDriveLetter += StringResources.LookupString(146894453);
        //http://msdn.microsoft.com/library/default.asp?url=/library/en-us/fileio/base/getvolumeinformation.asp

        GetVolumeInformation(strDriveLetter, volLabel, (uint)volLabel.Capacity, ref serialNum, ref maxCompLen,
            ref volFlags, fSysName, (uint)fSysName.Capacity);

        // serialNum starts at 0, so "0" comes back if the call leaves it unset; otherwise the
        // decimal text is used, e.g. 305419896 gives "305419896", which Encrypt uses as key bytes.
        return System.Convert.ToString(serialNum);
    }

    internal static string RijndaelEncrypt(System.DateTime DateData) {
        // ToShortDateString follows the current culture, as does Convert.ToDateTime in
        // RijndaelDecrypt, so both ends need the same culture for the date to survive the round
        // trip.
        string DateStringData = DateData.ToShortDateString();
        string keyString = GetVolumeSerial(StringResources.LookupString(146894460));
        string hashAlgorithm = StringResources.LookupString(146894436);
        string saltValue = StringResources.LookupString(146894420);
        var passwordIterations = 2;
        string initVector = StringResources.LookupString(146894401);
        var keySize = 256;
        string CriptedData = Encrypt(DateStringData, keyString, hashAlgorithm, saltValue, passwordIterations, initVector, keySize);
        return CriptedData;
    }

    internal static System.DateTime RijndaelDecrypt(string strData) {
        // Every value here must match RijndaelEncrypt's, since the same serial and initialization
        // vector have to rebuild the same key and IV.
        string keyString = GetVolumeSerial(StringResources.LookupString(146894460));
        string hashAlgorithm = StringResources.LookupString(146894436);
        string saltValue = StringResources.LookupString(146894420);
        var passwordIterations = 2;
        string initVector = StringResources.LookupString(146894401);
        var keySize = 256;
        string DecriptedData = Decrypt(strData, keyString, hashAlgorithm, saltValue, passwordIterations, initVector, keySize);
        // Throws FormatException when the decrypted text is not a date in the current culture.
        return System.Convert.ToDateTime(DecriptedData);
    }
}
