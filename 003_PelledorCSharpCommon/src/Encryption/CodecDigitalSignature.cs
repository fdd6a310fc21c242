using System;
using Pelledor.CSharpCommon;
using System.Collections.Generic;

namespace Pelledor.CSharpCommon.Encryption
{
    /// <summary>
    /// This Codec encrypt input using a non-symmetric method based on public and private keys. If we encoding the system use the private key to sign the code,
    /// if we decoding the system use the public key. The keys are loaded as xml strings.
    /// </summary>
    public class CodecDigitalSignature : Codec<byte[], byte[]>
    {
        delegate byte[] TransformDataDelegate(byte[] data);
        RSAEncryption rsa;

        /// <summary>
        /// Encode processes data in chunks of at most this many bytes, and the results are
        /// concatenated; e.g. 2500 bytes become 1024, 1024 and 452.
        /// </summary>
        int MAX_BLOB_SIZE = 1024;
        public CodecDigitalSignature()
            : base()
        {
            rsa = new RSAEncryption();
        }

        /// <summary>
        /// Returns the placeholder "key", not the key text; null means no public key is loaded.
        /// </summary>
        public string PublicKey
        {
            get
            {
                return rsa.IsPublicKeyLoaded ? "key" : null;
            }
            set
            {
                rsa.LoadPublicFromXml(value);
            }
        }

        public string PrivateKey
        {
            get
            {
                return rsa.IsPrivateKeyLoaded ? "key" : null;
            }
            set
            {
                rsa.LoadPrivateFromXml(value);
            }
        }

        private byte[] HandleBigData(byte[] data, TransformDataDelegate func)
        {
            byte[] dataRange;

            List<byte> dataEncrypted = new List<byte>();

            int remainingLength = data.Length;

            int offset = 0;
            int dataSize = 0;
            // Empty input returns an empty array without calling func; null input throws
            // NullReferenceException.
            while (remainingLength > 0)
            {
                if (remainingLength > MAX_BLOB_SIZE)
                    dataSize = MAX_BLOB_SIZE;
                else
                    dataSize = remainingLength;

                dataRange = new byte[dataSize];
                Array.Copy(data, offset, dataRange, 0, dataSize);

                dataEncrypted.AddRange(func(dataRange));

                remainingLength -= dataSize;
                offset += dataSize;
            }

            return dataEncrypted.ToArray();
        }

        public override byte[] Encode(byte[] input)
        {
            // Requires PrivateKey to be set first; Decode requires PublicKey and reads the whole
            // input as key-size blocks, since each 1024-byte chunk becomes whole key-size blocks.
            return HandleBigData(input, rsa.PrivateEncryption);
        }

        public override byte[] Decode(byte[] input)
        {
            return rsa.PublicDecryption(input);
        }
    }
}
