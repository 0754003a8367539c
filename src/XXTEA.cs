/*
 * Encrypt packs the text's bytes into little-endian words, adds a word holding the byte count,
 * scrambles all words with the 16-byte key and unpacks them. Decrypt undoes the rounds and uses
 * that count both to cut the padding and to reject a wrong key.
 */
using System;
using System.Text;

/// <summary>
/// XXTEA (Corrected Block TEA) over UTF-8 text, as the account protocol wraps its JSON: the data's length
/// is kept in the last word, and the key is cut or zero-padded to 16 bytes.
/// </summary>
public static class XXTEA
{
	const uint DELTA = 0x9E3779B9;

	public static byte[] Encrypt(string data, string key)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(data);
		// Empty text gives an empty array, which Decrypt turns back into an empty string.
		if (bytes.Length == 0) {
			return bytes;
		}
		return ToByteArray(Encrypt(ToUInt32Array(bytes, true), ToUInt32Array(FixKey(key), false)), false);
	}

	/// <summary>The text, or null when the bytes are not data encrypted with this key.</summary>
	public static string Decrypt(byte[] data, string key)
	{
		if (data == null || data.Length == 0) {
			return string.Empty;
		}
		// Ciphertext must be whole words, at least two: one data word plus the length word.
		if ((data.Length & 3) != 0 || data.Length < 8) {
			return null;
		}
		byte[] bytes = ToByteArray(Decrypt(ToUInt32Array(data, false), ToUInt32Array(FixKey(key), false)), true);
		return bytes == null ? null : Encoding.UTF8.GetString(bytes);
	}

	static uint MX(uint sum, uint y, uint z, int p, uint e, uint[] k)
	{
		return (((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (k[(p & 3) ^ e] ^ z));
	}

	static uint[] Encrypt(uint[] v, uint[] k)
	{
		int n = v.Length - 1;
		if (n < 1) {
			return v;
		}
		uint z = v[n], y, sum = 0, e;
		// Fewer words get more rounds: 5 bytes make 2 data words plus the length word, so n = 2
		// and q = 6 + 52 / 3 = 23.
		int p, q = 6 + 52 / (n + 1);
		unchecked {
			while (0 < q--) {
				sum += DELTA;
				e = sum >> 2 & 3;
				for (p = 0; p < n; p++) {
					y = v[p + 1];
					z = v[p] += MX(sum, y, z, p, e, k);
				}
				y = v[0];
				z = v[n] += MX(sum, y, z, p, e, k);
			}
		}
		return v;
	}

	static uint[] Decrypt(uint[] v, uint[] k)
	{
		int n = v.Length - 1;
		if (n < 1) {
			return v;
		}
		uint z, y = v[0], sum, e;
		int p, q = 6 + 52 / (n + 1);
		unchecked {
			// With unchecked wrap-around, sum starts where encryption ended, and subtracting DELTA
			// reaches 0 after exactly q rounds.
			sum = (uint)(q * DELTA);
			while (sum != 0) {
				e = sum >> 2 & 3;
				for (p = n; p > 0; p--) {
					z = v[p - 1];
					y = v[p] -= MX(sum, y, z, p, e, k);
				}
				z = v[n];
				y = v[0] -= MX(sum, y, z, p, e, k);
				sum -= DELTA;
			}
		}
		return v;
	}

	static byte[] FixKey(string key)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(key ?? string.Empty);
		byte[] fixedKey = new byte[16];
		Array.Copy(bytes, fixedKey, Math.Min(bytes.Length, 16));
		return fixedKey;
	}

	static uint[] ToUInt32Array(byte[] data, bool includeLength)
	{
		int length = data.Length;
		int n = ((length & 3) == 0) ? (length >> 2) : ((length >> 2) + 1);
		uint[] result;
		if (includeLength) {
			result = new uint[n + 1];
			result[n] = (uint)length;
		} else {
			result = new uint[n];
		}
		for (int i = 0; i < length; i++) {
			// Byte i lands in word i / 4 at bit 8 * (i % 4).
			result[i >> 2] |= (uint)data[i] << ((i & 3) << 3);
		}
		return result;
	}

	static byte[] ToByteArray(uint[] data, bool includeLength)
	{
		int n = data.Length << 2;
		if (includeLength) {
			int m = (int)data[data.Length - 1];
			n -= 4;
			// The count must fit in the last data word: with 3 words, n is 8, so m must be 5 to 8.
			if ((m < n - 3) || (m > n)) {
				return null;
			}
			n = m;
		}
		byte[] result = new byte[n];
		for (int i = 0; i < n; i++) {
			result[i] = (byte)(data[i >> 2] >> ((i & 3) << 3));
		}
		return result;
	}
}
