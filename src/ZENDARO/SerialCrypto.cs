/*
 * Encrypts and decrypts a date string with Rijndael in CBC mode, keyed by the serial number of a
 * disk volume. A token from EncodeDate therefore goes through DecodeDate with the same key only
 * while GetVolumeSerial yields the same serial. Ciphertext travels as Base64. Both date methods
 * pass the same fixed IV and other arguments.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.InteropServices;
using EvreRex.Common;

internal sealed class SerialCrypto
{
    [DllImport("kernel32.dll")]
    static extern long GetVolumeInformation(string RootPathName,
       StringBuilder VolumeNameBuffer,
       uint VolumeNameSize,
       ref uint VolumeSerialNumber,
       ref uint MaximumComponentLength,
       ref uint FileSystemFlags,
       StringBuilder FileSystemNameBuffer,
       uint FileSystemNameSize);



    /// <summary>
    /// Encrypt
    /// </summary>
    public static string Encrypt(string str, string str2, string str3, string str4, int num, string str5, int num2)
    {
        // str5 supplies the IV and str2 the key, both as raw ASCII bytes, while the plaintext is
        // UTF-8.
        byte[] bytes = Encoding.ASCII.GetBytes(str5);
        Encoding.ASCII.GetBytes(str3);
        byte[] bytes2 = Encoding.UTF8.GetBytes(str);
        byte[] bytes3 = Encoding.ASCII.GetBytes(str2);
        RijndaelManaged rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.Mode = CipherMode.CBC;
        ICryptoTransform transform = rijndaelManaged.CreateEncryptor(bytes3, bytes);
        MemoryStream stream = new MemoryStream();
        CryptoStream stream2 = new CryptoStream(stream, transform, CryptoStreamMode.Write);
        stream2.Write(bytes2, 0, bytes2.Length);
        // FlushFinalBlock writes the padded last block before the memory buffer is read.
        stream2.FlushFinalBlock();
        byte[] inArray = stream.ToArray();
        stream.Close();
        stream2.Close();
        string str6 = Convert.ToBase64String(inArray);
        return str6;
    }

    /// <summary>
    /// Decrypt
    /// </summary>
    public static string Decrypt(string str, string str2, string str3, string str4, int num, string str5, int num2)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(str5);
        Encoding.ASCII.GetBytes(str3);
        // Invalid Base64 throws FormatException here; a wrong key usually surfaces as a
        // CryptographicException from the padding check while reading.
        byte[] buffer = Convert.FromBase64String(str);
        byte[] bytes2 = Encoding.ASCII.GetBytes(str2);
        RijndaelManaged rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.Mode = CipherMode.CBC;
        ICryptoTransform transform = rijndaelManaged.CreateDecryptor(bytes2, bytes);
        MemoryStream stream = new MemoryStream(buffer);
        CryptoStream stream2 = new CryptoStream(stream, transform, CryptoStreamMode.Read);
        // Padded ciphertext is never shorter than its plaintext, so a buffer of ciphertext length
        // can hold the result; only count bytes are decoded.
        byte[] buffer3 = new byte[buffer.Length];
        int count = stream2.Read(buffer3, 0, buffer3.Length);
        stream.Close();
        stream2.Close();
        string str6 = Encoding.UTF8.GetString(buffer3, 0, count);
        return str6;
    }

    internal static string GetVolumeSerial(string letter)
    {
        uint serNumber = 0;


        uint maxCompLength = 0;

        StringBuilder VName = new StringBuilder(256);
        uint VSNum = 0;
        StringBuilder SysName = new StringBuilder(256);

        // The suffix from LocalizedStrings.br is appended to letter to form the root path passed
        // to GetVolumeInformation.
        letter = letter + LocalizedStrings.br(-646455690);
        // The call's result is not checked; on failure serNumber stays 0 and "0" is returned.
        GetVolumeInformation(letter, VName, (uint)VName.Capacity, ref serNumber, ref maxCompLength, ref VSNum, SysName, (uint)SysName.Capacity);

        return Convert.ToString(serNumber);
    }

    internal static string EncodeDate(DateTime dt)
    {
        string str = dt.ToShortDateString();
        string str2 = GetVolumeSerial(LocalizedStrings.br(-646455681));
        string str3 = LocalizedStrings.br(-646455705);
        string str4 = LocalizedStrings.br(-646455721);
        int num = 2;
        string str5 = LocalizedStrings.br(-646455742);
        int num2 = 0x100;
        return Encrypt(str, str2, str3, str4, num, str5, num2);
    }

    internal static DateTime DecodeDate(string exppassword)
    {
        string str = GetVolumeSerial(LocalizedStrings.br(-646455681));
        string str2 = LocalizedStrings.br(-646455705);
        string str3 = LocalizedStrings.br(-646455721);
        int num = 2;
        string str4 = LocalizedStrings.br(-646455742);
        int num2 = 0x100;
        string str5 = Decrypt(exppassword, str, str2, str3, num, str4, num2);
        // Convert.ToDateTime parses with the current culture, matching ToShortDateString in
        // EncodeDate, so both must run under the same culture.
        return Convert.ToDateTime(str5);
    }
}
