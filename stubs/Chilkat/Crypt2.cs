// Stand-in for Chilkat's Global, Crypt2 and BinData (the Chilkat library is not served): only the members the
// project calls. MD5 and 3DES come from System.Security.Cryptography. The unlock answers as for a code that is
// not a purchased one: true, with UnlockStatus 1 (trial), so the project's checks on a purchased unlock stay in force.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Chilkat
{
    public class Global
    {
        public int UnlockStatus { get; private set; }
        public string LastErrorText { get; private set; } = "";

        public bool UnlockBundle(string strUnlockCode)
        {
            UnlockStatus = 1;
            LastErrorText = "Unlocked in trial mode.";
            return true;
        }
    }

    public class BinData
    {
        private readonly List<byte> m_bytes = new List<byte>();

        public bool AppendEncoded(string strEncoded, string strEncoding)
        {
            try
            {
                m_bytes.AddRange(Crypt2.Decode(strEncoded, strEncoding));
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public byte[] GetBinary()
        {
            return m_bytes.ToArray();
        }
    }

    public class Crypt2
    {
        private byte[] m_key;

        public string HashAlgorithm { get; set; } = "sha1";
        public string EncodingMode { get; set; } = "base64";
        public string CryptAlgorithm { get; set; } = "aes";
        public string CipherMode { get; set; } = "cbc";
        public int PaddingScheme { get; set; }

        public string HashStringENC(string strText)
        {
            using (HashAlgorithm hash = System.Security.Cryptography.HashAlgorithm.Create(HashAlgorithm.ToUpperInvariant()))
            {
                return Encode(hash.ComputeHash(Encoding.UTF8.GetBytes(strText ?? "")));
            }
        }

        public void SetEncodedKey(string strKey, string strEncoding)
        {
            m_key = Decode(strKey, strEncoding);
        }

        public string EncryptStringENC(string strText)
        {
            using (ICryptoTransform transform = CreateCipher().CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(strText ?? "");
                return Encode(transform.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public string DecryptStringENC(string strEncoded)
        {
            try
            {
                using (ICryptoTransform transform = CreateCipher().CreateDecryptor())
                {
                    byte[] cipher = Decode(strEncoded, EncodingMode);
                    return Encoding.UTF8.GetString(transform.TransformFinalBlock(cipher, 0, cipher.Length));
                }
            }
            catch (Exception ex) when (ex is CryptographicException || ex is FormatException || ex is ArgumentException)
            {
                return "";
            }
        }

        // 3DES only (the one algorithm called); padding scheme 1: the last byte holds the pad count.
        private SymmetricAlgorithm CreateCipher()
        {
            if (!string.Equals(CryptAlgorithm, "3des", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException(CryptAlgorithm);
            }
            // No IV is set, so CBC runs with the random IV that TripleDES.Create makes for each
            // cipher, while Chilkat's Crypt2 uses the IV set on the object.
            TripleDES cipher = TripleDES.Create();
            cipher.Key = m_key;
            cipher.Mode = string.Equals(CipherMode, "ecb", StringComparison.OrdinalIgnoreCase) ? System.Security.Cryptography.CipherMode.ECB : System.Security.Cryptography.CipherMode.CBC;
            // Every scheme other than 1 gets PKCS7 here, whereas Chilkat gives other schemes their
            // own padding, such as zero bytes for 3 and spaces for 4.
            cipher.Padding = PaddingScheme == 1 ? PaddingMode.ISO10126 : PaddingMode.PKCS7;
            return cipher;
        }

        private string Encode(byte[] bytes)
        {
            if (string.Equals(EncodingMode, "hex", StringComparison.OrdinalIgnoreCase))
            {
                return BitConverter.ToString(bytes).Replace("-", "");
            }
            return Convert.ToBase64String(bytes);
        }

        internal static byte[] Decode(string strText, string strEncoding)
        {
            if (string.Equals(strEncoding, "hex", StringComparison.OrdinalIgnoreCase))
            {
                byte[] bytes = new byte[strText.Length / 2];
                for (int i = 0; i < bytes.Length; i++)
                {
                    bytes[i] = Convert.ToByte(strText.Substring(i * 2, 2), 16);
                }
                return bytes;
            }
            return Convert.FromBase64String(strText);
        }
    }
}
