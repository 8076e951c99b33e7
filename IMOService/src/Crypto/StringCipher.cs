/*
 * Encrypts and decrypts a string with AES in CBC mode under a 256-bit key that PBKDF2 derives from
 * a passphrase and a fresh random salt. Encrypt emits Base64 of salt, IV and cipher bytes in that
 * order. Decrypt splits the decoded buffer at the same offsets and rebuilds the key from the
 * stored salt through the shared CreateAes. A null or empty input maps to an empty string both
 * ways.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Crypto
{
    /// <summary>
    /// Encrypts a stored string with AES-256 (CBC) under a key derived from a passphrase
    /// (PBKDF2, random salt). The cipher text is Base64 of salt, IV and encrypted bytes.
    /// </summary>
    public static class StringCipher
    {
        /// <summary>
        /// Decrypt cuts the salt off at this length, so changing it, or Iterations, makes existing
        /// cipher texts unreadable.
        /// </summary>
        private const int SaltSize = 16;
        private const int Iterations = 1000;

        public static string Encrypt(string plainText, string passPhrase)
        {
            if (string.IsNullOrEmpty(plainText))
                return "";

            byte[] salt = new byte[SaltSize];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);

            using (Aes aes = CreateAes(passPhrase, salt))
            using (MemoryStream ms = new MemoryStream())
            {
                aes.GenerateIV();
                ms.Write(salt, 0, salt.Length);
                ms.Write(aes.IV, 0, aes.IV.Length);
                // The CryptoStream is disposed before ToArray so its final padded block reaches
                // the stream; ToArray still works on the MemoryStream it closed.
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] plain = Encoding.UTF8.GetBytes(plainText);
                    cs.Write(plain, 0, plain.Length);
                }
                // Layout example: a 3-byte UTF-8 text pads to one 16-byte block, giving 16 salt +
                // 16 IV + 16 cipher bytes = 48 bytes, or 64 Base64 characters.
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static string Decrypt(string cipherText, string passPhrase)
        {
            if (string.IsNullOrEmpty(cipherText))
                return "";

            byte[] all = Convert.FromBase64String(cipherText);
            byte[] salt = new byte[SaltSize];
            Array.Copy(all, salt, SaltSize);

            using (Aes aes = CreateAes(passPhrase, salt))
            {
                // The AES block size is 128 bits, so the IV is 16 bytes and the cipher bytes start
                // at offset 32.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(all, SaltSize, iv, 0, iv.Length);
                aes.IV = iv;
                int offset = SaltSize + iv.Length;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(all, offset, all.Length - offset);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static Aes CreateAes(string passPhrase, byte[] salt)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(passPhrase, salt, Iterations))
                aes.Key = key.GetBytes(32);
            return aes;
        }
    }
}
