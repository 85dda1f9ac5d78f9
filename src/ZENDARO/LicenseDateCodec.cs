/*
 * Stores a date as Base64 text encrypted with Rijndael in CBC mode, using the decimal serial
 * number of a volume as the key text. EncodeDate formats the date as a short date string, gets the
 * serial and the IV text through StringResources, and passes them to EncryptDate. DecodeDate reads
 * the same values and passes them to DecryptDate. Decoding therefore depends on the volume
 * reporting the same serial and on the IV string matching.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

internal sealed class LicenseDateCodec
{
	/// <summary>
	/// Win32 call that fills the volume name, serial number, component length, flags and file
	/// system name for a root path; only the serial is read here.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "GetVolumeInformation")]
	private static extern long GetVolumeInformation(string rootPath, StringBuilder volumeName, uint volumeNameSize, ref uint serialNumber, ref uint maxComponentLength, ref uint fileSystemFlags, StringBuilder fileSystemName, uint fileSystemNameSize);

	/// <summary>
	/// Encrypts the UTF-8 bytes of text using the ASCII bytes of key and initVector as key and IV,
	/// and returns the ciphertext as Base64, padded with the RijndaelManaged default.
	/// </summary>
	public static string EncryptDate(string text, string key, string salt, string hashName, int iterations, string initVector, int keySize)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(initVector);
		_ = Encoding.ASCII.GetBytes(salt);
		byte[] bytes2 = Encoding.UTF8.GetBytes(text);
		byte[] bytes3 = Encoding.ASCII.GetBytes(key);
		RijndaelManaged rijndaelManaged = new RijndaelManaged();
		rijndaelManaged.Mode = CipherMode.CBC;
		ICryptoTransform transform = rijndaelManaged.CreateEncryptor(bytes3, bytes);
		MemoryStream memoryStream = new MemoryStream();
		CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
		cryptoStream.Write(bytes2, 0, bytes2.Length);
		// Writes the padded final block; without it the last partial block would be missing from
		// the stream.
		cryptoStream.FlushFinalBlock();
		byte[] array = memoryStream.ToArray();
		memoryStream.Close();
		cryptoStream.Close();
		return Convert.ToBase64String(array);
	}

	/// <summary>
	/// Reverses EncryptDate, so it needs the same key and IV text that produced the Base64 input.
	/// </summary>
	public static string DecryptDate(string text, string key, string salt, string hashName, int iterations, string initVector, int keySize)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(initVector);
		_ = Encoding.ASCII.GetBytes(salt);
		byte[] array = Convert.FromBase64String(text);
		byte[] bytes2 = Encoding.ASCII.GetBytes(key);
		RijndaelManaged rijndaelManaged = new RijndaelManaged();
		rijndaelManaged.Mode = CipherMode.CBC;
		ICryptoTransform transform = rijndaelManaged.CreateDecryptor(bytes2, bytes);
		MemoryStream memoryStream = new MemoryStream(array);
		CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read);
		// Plaintext is never longer than its padded ciphertext, so a buffer of the ciphertext
		// length is large enough.
		byte[] array2 = new byte[array.Length];
		int count = cryptoStream.Read(array2, 0, array2.Length);
		memoryStream.Close();
		cryptoStream.Close();
		// count limits decoding to the bytes Read returned, so the zeroed tail of the buffer is
		// left out.
		return Encoding.UTF8.GetString(array2, 0, count);
	}

	internal static string GetVolumeSerial(string drive)
	{
		uint serialNumber = 0u;
		uint maxComponentLength = 0u;
		StringBuilder stringBuilder = new StringBuilder(256);
		uint fileSystemFlags = 0u;
		StringBuilder stringBuilder2 = new StringBuilder(256);
		// The suffix comes from the string table and turns the drive text into the root path
		// passed to the Win32 call.
		drive += StringResources.GetString(1828097327);
		// The call's result is not checked; the returned text is whatever serialNumber holds
		// afterward, 0 if it was never written.
		GetVolumeInformation(drive, stringBuilder, (uint)stringBuilder.Capacity, ref serialNumber, ref maxComponentLength, ref fileSystemFlags, stringBuilder2, (uint)stringBuilder2.Capacity);
		return Convert.ToString(serialNumber);
	}

	internal static string EncodeDate(DateTime date)
	{
		// The text depends on the current culture; DecodeDate parses it back with
		// Convert.ToDateTime under the culture current at that time.
		string text = date.ToShortDateString();
		string serial = GetVolumeSerial(StringResources.GetString(1828097496));
		string salt = StringResources.GetString(1828097472);
		string hashName = StringResources.GetString(1828097520);
		int iterations = 2;
		string initVector = StringResources.GetString(1828097531);
		return EncryptDate(text, serial, salt, hashName, iterations, initVector, 256);
	}

	internal static DateTime DecodeDate(string encoded)
	{
		string serial = GetVolumeSerial(StringResources.GetString(1828097496));
		string salt = StringResources.GetString(1828097472);
		string hashName = StringResources.GetString(1828097520);
		int iterations = 2;
		string initVector = StringResources.GetString(1828097531);
		string text = DecryptDate(encoded, serial, salt, hashName, iterations, initVector, 256);
		return Convert.ToDateTime(text);
	}
}
