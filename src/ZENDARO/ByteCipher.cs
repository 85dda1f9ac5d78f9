/// <summary>
/// XORs each byte in place with seed[1], the previous input byte plus 3, and bytes from a linear
/// congruential generator seeded from seed[0], seed[2] and the length.
/// </summary>
internal static class ByteCipher
{
	public static byte[] Scramble(byte[] seed, byte[] data)
	{
		byte salt = seed[1];
		int length = data.Length;
		byte previous = (byte)(length + 11 ^ salt + 7);
		uint state = (seed[0] | (uint)seed[2] << 8) + ((uint)previous << 3);
		ushort randomBits = 0;
		for (int i = 0; i < length; i++)
		{
			// Each generator step yields 16 bits, so the state advances only on even indices and
			// its two bytes serve two positions.
			if ((i & 1) == 0)
			{
				state = state * 214013u + 2531011u;
				randomBits = (ushort)(state >> 16);
			}
			byte noise = (byte)randomBits;
			randomBits >>= 8;
			byte original = data[i];
			data[i] = (byte)(original ^ salt ^ previous + 3 ^ noise);
			previous = original;
		}
		return data;
	}
}
