using System;
using System.Text;
using Microsoft.Win32;

namespace EvreRex.Native052;

/// <summary>
/// Utility class for encrypting and decrypting the date used by the trial check.
/// </summary>
internal sealed class LicenseHelper
{
    #region Native

    [System.Runtime.InteropServices.DllImport("kernel32.dll")]
    private static extern long GetVolumeInformation(string PathName, StringBuilder VolumeNameBuffer, UInt32 VolumeNameSize, ref UInt32 VolumeSerialNumber, ref UInt32 MaximumComponentLength, ref UInt32 FileSystemFlags, StringBuilder FileSystemNameBuffer, UInt32 FileSystemNameSize);

    #endregion Native

    #region Constructors

    public LicenseHelper()
    {

    }

    #endregion Construvtor

    #region Helpers

    #region cryptoUtils

    public static string EncryptText(string plainText,
                            string passPhrase,
                            string saltValue,
                            string hashAlgorithm,
                            int iterations,
                            string initVector,
                            int keySize)
    {
        // Convert strings defining encryption key characteristics into byte
        // arrays. Let us assume that strings only contain ASCII codes.
        // If strings include Unicode characters, use Unicode, UTF7, or UTF8
        // encoding.  BE CAREFUL to use the same encoding both for encrypt 
        // and decrypt.
        byte[] initVectorBytes = System.Text.Encoding.ASCII.GetBytes(initVector);
        System.Text.Encoding.ASCII.GetBytes(saltValue);

        // Convert our plaintext into a byte array.
        // Let us assume that plaintext contains UTF8-encoded characters.
        byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);

        byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(passPhrase);

        // SymmetricKey message encryptor object.
        System.Security.Cryptography.RijndaelManaged symmetricKey = new System.Security.Cryptography.RijndaelManaged();
        symmetricKey.Mode = System.Security.Cryptography.CipherMode.CBC;

        System.Security.Cryptography.ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, encryptor, System.Security.Cryptography.CryptoStreamMode.Write);
        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
        cryptoStream.FlushFinalBlock();

        // Now we need to turn the resulting ciphertext into a string. 
        // A common way to do this is to Base64 encode byte array.
        byte[] cipherTextBytes = memoryStream.ToArray();

        memoryStream.Close();
        cryptoStream.Close();

        string cipherText = Convert.ToBase64String(cipherTextBytes);

        return cipherText;
    }

    public static string DecryptText(string cipherText,
                                    string passPhrase,
                                    string saltValue,
                                    string hashAlgorithm,
                                    int iterations,
                                    string initVector,
                                    int keySize)
    {
        // Convert strings defining encryption key characteristics into byte
        // arrays. Let us assume that strings only contain ASCII codes.
        // If strings include Unicode characters, use Unicode, UTF7, or UTF8 
        // encoding.
        byte[] initVectorBytes = System.Text.Encoding.ASCII.GetBytes(initVector);
        System.Text.Encoding.ASCII.GetBytes(saltValue);

        // Convert our ciphertext into a byte array.
        byte[] cipherTextBytes = System.Convert.FromBase64String(cipherText);

        byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(passPhrase);

        // SymmetricKey message encryptor object.
        System.Security.Cryptography.RijndaelManaged symmetricKey = new System.Security.Cryptography.RijndaelManaged();
        symmetricKey.Mode = System.Security.Cryptography.CipherMode.CBC;

        System.Security.Cryptography.ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(cipherTextBytes);
        System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, decryptor, System.Security.Cryptography.CryptoStreamMode.Read);

        // Since at this point we don't know what the size of decrypted data
        // will be, allocate the buffer long enough to hold ciphertext;
        // plaintext is never longer than ciphertext.
        byte[] plainTextBytes = new byte[cipherTextBytes.Length];

        // Start decrypting.
        int decryptedByteCount = cryptoStream.Read(plainTextBytes,
                                                   0,
                                                   plainTextBytes.Length);
        memoryStream.Close();
        cryptoStream.Close();

        // Convert decrypted data into a string. 
        // Let us assume that the original plaintext string was UTF8-encoded.
        string plainText = System.Text.Encoding.UTF8.GetString(plainTextBytes,
                                                                0,
                                                                decryptedByteCount);

        // Return decrypted string.   
        return plainText;
    }

    #endregion cryptoUtils

    internal static string GetVolumeSerial(string driveLetter)
    {
        UInt32 serialNum = 0;
        UInt32 maxCompLen = 0;
        StringBuilder volName = new StringBuilder(256);
        UInt32 sysFlags = 0;
        StringBuilder sysName = new StringBuilder(256);
        driveLetter += "\\";
        GetVolumeInformation(driveLetter,
                                volName,
                                (UInt32)volName.Capacity,
                                ref serialNum,
                                ref maxCompLen,
                                ref sysFlags,
                                sysName,
                                (UInt32)sysName.Capacity);

        return Convert.ToString(serialNum);
    }

    internal static string EncodeDate(DateTime fecha)
    {
        string text = fecha.ToShortDateString();
        string passPhrase = LicenseHelper.GetVolumeSerial("\\");
        string salt = "SALT_PLACEHOLDER";
        string hashAlgorithm = "MD";
        int iterations = 2;
        string initVector = "INIT_VECTOR_PLACEHOLDER";
        int keySize = 256;

        string chifrado = LicenseHelper.EncryptText(text, passPhrase, salt, hashAlgorithm,
            iterations, initVector, keySize);

        return chifrado;
    }

    internal static DateTime DecodeDate(string chiffrado)
    {
        string passPhrase = LicenseHelper.GetVolumeSerial("\\");
        string salt = "SALT_PLACEHOLDER";
        string hashAlgorithm = "MD";
        int iterations = 2;
        string initVector = "INIT_VECTOR_PLACEHOLDER";
        int keySize = 256;
        string fecha = LicenseHelper.DecryptText(chiffrado, passPhrase, salt, hashAlgorithm, iterations,
                                                initVector, keySize);
        return Convert.ToDateTime(fecha);
    }
    #endregion Helpers
}
