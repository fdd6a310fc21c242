/*
 * Encrypts strings to bytes and decrypts them back with Rijndael, using a key and IV derived from
 * a password and salt by Rfc2898DeriveBytes (PBKDF2). The constructor fixes the key and IV once,
 * and Encode and Decode each build a new transform from them, so only an instance made with the
 * same password and salt can decode another's output.
 */
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Pelledor.CSharpCommon.Encryption
{
    /// <summary>
    /// This class provides an implementation for Hashing strings from a password and a Salt.
    /// </summary>
    public class CodecRfc2898StringHasher : Codec<byte[], string>
    {
        private RijndaelManaged mineAlg;
        private UnicodeEncoding ByteConverter;

        public CodecRfc2898StringHasher(string password, string salt)
        {
            mineAlg = new RijndaelManaged();
            byte[] _salt = Encoding.Unicode.GetBytes(salt);
            Rfc2898DeriveBytes _pass = new Rfc2898DeriveBytes(password, _salt);
            // The key is drawn before the IV from the same derived stream; with the default
            // 256-bit key and 128-bit block, that is the first 32 bytes for the key and the next
            // 16 for the IV.
            mineAlg.Key = _pass.GetBytes(mineAlg.KeySize / 8);
            mineAlg.IV = _pass.GetBytes(mineAlg.BlockSize / 8);
            ByteConverter = new UnicodeEncoding();
        }

        public CodecRfc2898StringHasher(string password) : this(password, "SALT_PLACEHOLDER") { }

        public override byte[] Encode(string input)
        {
            byte[] encrypted = ByteConverter.GetBytes(input);

            MemoryStream memory = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memory, mineAlg.CreateEncryptor(), CryptoStreamMode.Write);
            cryptoStream.Write(encrypted, 0, encrypted.Length);
            // Close flushes the padded final block into memory, so ToArray is read after it to get
            // the whole ciphertext; for example, 3 characters become 6 bytes and then one 16-byte
            // block.
            cryptoStream.Close();

            return memory.ToArray();
        }

        public override string Decode(byte[] cipherbytes)
        {
            MemoryStream memoryStream = new MemoryStream(cipherbytes);
            CryptoStream cryptoStreamy = new CryptoStream(memoryStream, mineAlg.CreateDecryptor(), CryptoStreamMode.Read);
            byte[] plainBytes = new byte[cipherbytes.Length];

            if (cipherbytes.Length == 0)
                return string.Empty;

            int read = cryptoStreamy.Read(plainBytes, 0, cipherbytes.Length);
            cryptoStreamy.Close();
            memoryStream.Close();
            return Encoding.Unicode.GetString(plainBytes, 0, read);
        }
    }

}
