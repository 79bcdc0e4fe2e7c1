// Stands in for the XXTEA library that protects the hot-update library. Only Encrypt is here, no
// decryption: the corrected Block TEA (XXTEA) cipher over the data as little-endian 32-bit words, zero
// padded, with the data's length as the last word; the key is the string's UTF-8 bytes, zero padded or
// cut to 16 bytes.
using System;
using System.Text;

public static class XXTEA
{
    private const uint Delta = 0x9E3779B9;

    public static byte[] Encrypt(byte[] data, string key)
    {
        if (data == null || data.Length == 0)
        {
            return new byte[0];
        }
        uint[] v = new uint[(data.Length + 3) / 4 + 1];
        Buffer.BlockCopy(data, 0, v, 0, data.Length);
        v[v.Length - 1] = (uint)data.Length;
        byte[] keyBytes = new byte[16];
        byte[] given = Encoding.UTF8.GetBytes(key ?? string.Empty);
        Array.Copy(given, keyBytes, Math.Min(given.Length, 16));
        uint[] k = new uint[4];
        Buffer.BlockCopy(keyBytes, 0, k, 0, 16);

        int n = v.Length;
        int rounds = 6 + 52 / n;
        uint sum = 0;
        uint z = v[n - 1];
        uint y;
        while (rounds-- > 0)
        {
            sum += Delta;
            uint e = (sum >> 2) & 3;
            int p;
            for (p = 0; p < n - 1; p++)
            {
                y = v[p + 1];
                z = v[p] += Mix(sum, y, z, p, e, k);
            }
            y = v[0];
            z = v[n - 1] += Mix(sum, y, z, p, e, k);
        }

        byte[] result = new byte[n * 4];
        Buffer.BlockCopy(v, 0, result, 0, result.Length);
        return result;
    }

    private static uint Mix(uint sum, uint y, uint z, int p, uint e, uint[] k)
    {
        return (((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (k[(p & 3) ^ e] ^ z));
    }
}
