// Stand-in for the token vendor's PKCS#11 wrapper (Net.Sf.Pkcs11): hex helpers that DradaLor uses.
using System;
using System.Text;

namespace Net.Sf.Pkcs11
{
    public static class Utils
    {
        public static string ToHexString(this byte[] value)
        {
            var sb = new StringBuilder(value.Length * 2);
            foreach (var b in value)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        public static byte[] StringToByteArray(this string hex)
        {
            hex = hex.Replace(" ", string.Empty);
            if (hex.Length % 2 != 0)
                throw new FormatException("Odd hex string length");
            var result = new byte[hex.Length / 2];
            for (int i = 0; i < result.Length; i++)
                result[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return result;
        }
    }
}
