/*
 * Looks up strings by integer id in an embedded resource stream, decoding and caching them. On
 * first use, GetString opens the stream, reads either one shared key or a per-entry key-length
 * setting, and records the assembly's public key token. Each id maps by XOR to a stream position
 * whose header either redirects to another id or gives flags and a byte length. The bytes are
 * unscrambled with ByteCipher, optionally XORed with the token, optionally decompressed with
 * Decompress, and turned into a string. All of this runs under a lock on the cache, which also
 * guards the static reader.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

internal static class StringResources
{
	private static BinaryReader reader;

	private static byte[] sharedKey;

	private static short keyLength;

	private static int checkValue;

	private static byte[] publicKeyToken;

	private static int streamKey;

	private static readonly Dictionary<int, string> cache;

	static StringResources()
	{
		cache = new Dictionary<int, string>(20);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string GetString(int id)
	{
		lock (cache)
		{
			string value;
			int key;
			int position;
			byte[] entryKey;
			int header;
			// Repeats while the header marks a redirect, following it to another id.
			while (true)
			{
				if (cache.TryGetValue(id, out value))
				{
					return value;
				}
				if (reader == null)
				{
					Assembly assembly = Assembly.GetExecutingAssembly();
					checkValue = 1610370;
					Stream stream = assembly.GetManifestResourceStream("\u2008\u2004\u200B\u200A\u2006\u200B\u2009\u2008\u2005\u2002\u2001\u2005\u200A");
					reader = new BinaryReader(stream);
					short sharedLength = (short)(reader.ReadInt16() ^ 10168);
					// Zero means entries carry their own keys; keyLength is then fixed for all
					// entries, or -1 when each entry stores its length.
					if (sharedLength == 0)
					{
						keyLength = (short)(reader.ReadInt16() ^ -15621);
					}
					else
					{
						sharedKey = reader.ReadBytes(sharedLength);
					}
					publicKeyToken = assembly.GetName().GetPublicKeyToken();
					if (publicKeyToken != null && publicKeyToken.Length == 0)
					{
						publicKeyToken = null;
					}
					key = -467957916 ^ -2125763135;
					streamKey = key;
					checkValue = (checkValue & 268435314) ^ 6788;
				}
				else
				{
					key = streamKey;
				}
				position = id ^ 161900277 ^ key;
				reader.BaseStream.Position = position;
				if (sharedKey != null)
				{
					entryKey = sharedKey;
				}
				else
				{
					short length = ((keyLength == -1) ? ((short)(reader.ReadInt16() ^ -25636 ^ position)) : keyLength);
					if (length == 0)
					{
						entryKey = null;
					}
					else
					{
						entryKey = reader.ReadBytes(length);
						// Key bytes cycle through streamKey from low byte to high: index 0 uses
						// bits 0–7, index 3 uses bits 24–31, index 4 starts over.
						for (int i = 0; i != entryKey.Length; i++)
						{
							entryKey[i] ^= (byte)(streamKey >> ((i & 3) << 3));
						}
					}
				}
				header = reader.ReadInt32() ^ position ^ 767350727 ^ key;
				if (header != -2)
				{
					break;
				}
				byte[] redirect = reader.ReadBytes(4);
				id = 767350727 ^ key;
				id = (redirect[2] | (redirect[3] << 16) | (redirect[0] << 8) | (redirect[1] << 24)) ^ -id;
			}
			// The top three bits are flags and the low 29 bits a length; for example, 0x40000010
			// means compressed with 16 stored bytes.
			bool singleByte = (header & int.MinValue) != 0;
			bool compressed = (header & 0x40000000) != 0;
			bool transient = (header & 0x20000000) != 0;
			header &= 0x1FFFFFFF;
			byte[] data = ByteCipher.Scramble(entryKey, reader.ReadBytes(header));
			if ((publicKeyToken != null) != (checkValue != 1607814))
			{
				for (int j = 0; j < header; j++)
				{
					byte b = publicKeyToken[j & 7];
					// Rotates the token byte left by 3: 0x81 becomes 0x0C.
					b = (byte)((b << 3) | (b >> 5));
					data[j] ^= b;
				}
			}
			int check = checkValue - 12;
			byte[] text;
			int textLength;
			if (!compressed)
			{
				text = data;
				textLength = header;
			}
			else
			{
				// The first four bytes give the decompressed length. For example, bytes 00 00 05
				// 01 yield 0x105, which is 261.
				textLength = data[2] | (data[0] << 16) | (data[3] << 8) | (data[1] << 24);
				text = new byte[textLength];
				Decompress(data, 4, text);
			}
			if (singleByte && check == 1607802)
			{
				// Each byte becomes one char directly, so only the range 0–255 is covered.
				char[] chars = new char[textLength];
				for (int k = 0; k < textLength; k++)
				{
					chars[k] = (char)text[k];
				}
				value = new string(chars);
			}
			else
			{
				value = Encoding.Unicode.GetString(text, 0, text.Length);
			}
			check += (127 + (check & 3)) << 5;
			if (check != 1611930)
			{
				value = ((id + header) ^ 936568 ^ (check & 1293)).ToString("X");
			}
			// Transient strings are neither interned nor cached and are decoded again on every
			// request.
			if (!transient)
			{
				value = string.Intern(value);
				cache.Add(id, value);
				// Once 20 strings are cached, the reader and keys are released; a later uncached
				// id reopens the stream.
				if (cache.Count == 20)
				{
					reader.Close();
					reader = null;
					publicKeyToken = null;
					sharedKey = null;
				}
			}
			return value;
		}
	}

	/// <summary>
	/// Expands data into target. Each flag byte governs the next eight items, lowest bit first. A
	/// set bit means a two-byte back-reference whose length is the top six bits plus 3 (3–66) and
	/// whose distance is the low ten bits. A clear bit means one literal byte.
	/// </summary>
	private static void Decompress(byte[] source, int offset, byte[] target)
	{
		int written = 0;
		int flags = 0;
		int mask = 128;
		int length = target.Length;
		while (written < length)
		{
			// mask starts at 128, so the first shift reaches 256 and forces a flag byte to be read
			// before any item.
			if ((mask <<= 1) == 256)
			{
				mask = 1;
				flags = source[offset++];
			}
			if ((flags & mask) != 0)
			{
				int count = (source[offset] >> 2) + 3;
				int distance = ((source[offset] << 8) | source[offset + 1]) & 0x3FF;
				offset += 2;
				int from = written - distance;
				// A distance pointing before the start of the output ends decoding and leaves the
				// rest of target zeroed.
				if (from < 0)
				{
					return;
				}
				// Copying one byte at a time lets runs overlap: distance 1 with length 5 repeats
				// the last byte five times.
				while (--count >= 0 && written < length)
				{
					target[written++] = target[from++];
				}
			}
			else
			{
				target[written++] = source[offset++];
			}
		}
	}
}
