using System;
using System.Collections.Generic;
using System.Numerics;
using System.Security.Cryptography;

namespace Pelledor.CSharpCommon.Encryption
{
    /// <summary>
    /// Raw RSA that encrypts with the private key and decrypts with the public key (a signature
    /// that gives its data back), which RSACryptoServiceProvider does not offer. Each block of at
    /// most key size - 11 bytes is padded as PKCS#1 v1.5 type 1 (00 01 FF..FF 00 data) and becomes
    /// one key-size block, so an encrypted text is a whole number of key-size blocks.
    /// CodecDigitalSignature cuts texts at 1024 bytes to encode and decodes the whole text, so
    /// its round trip takes a key of any size. The keys are RSAKeyValue xml strings.
    /// </summary>
    public class RSAEncryption
    {
        private RSAParameters publicKey;
        private RSAParameters privateKey;

        public bool IsPublicKeyLoaded { get; private set; }
        public bool IsPrivateKeyLoaded { get; private set; }

        public void LoadPublicFromXml(string xml)
        {
            publicKey = ReadXml(xml, false);
            IsPublicKeyLoaded = true;
        }

        public void LoadPrivateFromXml(string xml)
        {
            privateKey = ReadXml(xml, true);
            IsPrivateKeyLoaded = true;
        }

        private static RSAParameters ReadXml(string xml, bool includePrivateParameters)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(xml);
                return rsa.ExportParameters(includePrivateParameters);
            }
        }

        public byte[] PrivateEncryption(byte[] data)
        {
            if (!IsPrivateKeyLoaded)
                throw new CryptographicException("Private key not loaded");

            int size = privateKey.Modulus.Length;
            List<byte> result = new List<byte>();
            for (int offset = 0; offset < data.Length; offset += size - 11)
            {
                int length = Math.Min(size - 11, data.Length - offset);
                byte[] block = new byte[size];
                block[1] = 1;
                for (int i = 2; i < size - length - 1; i++)
                    block[i] = 0xFF;
                Array.Copy(data, offset, block, size - length, length);
                result.AddRange(Transform(block, privateKey.D, privateKey.Modulus));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Throws CryptographicException for a block whose padding does not check, e.g. a
        /// changed byte or a text not made with the matching private key.
        /// </summary>
        public byte[] PublicDecryption(byte[] data)
        {
            if (!IsPublicKeyLoaded)
                throw new CryptographicException("Public key not loaded");

            int size = publicKey.Modulus.Length;
            if (data.Length % size != 0)
                throw new CryptographicException("Data is not a whole number of key-size blocks");

            List<byte> result = new List<byte>();
            for (int offset = 0; offset < data.Length; offset += size)
            {
                byte[] encrypted = new byte[size];
                Array.Copy(data, offset, encrypted, 0, size);
                byte[] block = Transform(encrypted, publicKey.Exponent, publicKey.Modulus);
                int start = 2;
                while (start < size && block[start] == 0xFF)
                    start++;
                if (block[0] != 0 || block[1] != 1 || start < 10 || start == size || block[start] != 0)
                    throw new CryptographicException("Bad signature padding");
                for (int i = start + 1; i < size; i++)
                    result.Add(block[i]);
            }
            return result.ToArray();
        }

        /// <summary>
        /// block ^ exponent mod modulus, all big-endian; the result is left-padded to the modulus
        /// size.
        /// </summary>
        private static byte[] Transform(byte[] block, byte[] exponent, byte[] modulus)
        {
            BigInteger result = BigInteger.ModPow(ToBigInteger(block), ToBigInteger(exponent), ToBigInteger(modulus));
            byte[] little = result.ToByteArray();
            byte[] big = new byte[modulus.Length];
            for (int i = 0; i < little.Length && i < big.Length; i++)
                big[big.Length - 1 - i] = little[i];
            return big;
        }

        private static BigInteger ToBigInteger(byte[] bigEndian)
        {
            byte[] little = new byte[bigEndian.Length + 1];
            for (int i = 0; i < bigEndian.Length; i++)
                little[i] = bigEndian[bigEndian.Length - 1 - i];
            return new BigInteger(little);
        }
    }
}
