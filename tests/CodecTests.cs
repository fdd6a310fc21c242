/*
 * Unit tests for the byte and string codecs and the network address checks. Each test encodes a
 * known value and checks the exact output where the output is fixed. It then decodes the result
 * back and checks that malformed or altered input is refused.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using Pelledor.CSharpCommon;
using Pelledor.CSharpCommon.Encryption;
using Pelledor.CSharpCommon.Network;
using Xunit;

namespace Tests
{
    public class CodecTests
    {
        /// <summary>
        /// 2500 bytes of i*7 cut to a byte, so the values wrap every time they pass 255; for
        /// example i=37 gives 259, which is stored as 3. The array is long enough to span several
        /// 192-byte signature blocks.
        /// </summary>
        static readonly byte[] Data = Enumerable.Range(0, 2500).Select(i => (byte)(i * 7)).ToArray();

        [Fact]
        public void Base64RoundTrip()
        {
            Base64 codec = new Base64();
            Assert.Equal("AAEC/w==", codec.Encode(new byte[] { 0, 1, 2, 255 }));
            Assert.Equal(Data, codec.Decode(codec.Encode(Data)));
        }

        [Fact]
        public void SignatureMadeWithThePrivateKeyIsReadWithThePublicKeyAndATamperedOneRefused()
        {
            // 1536 bits: 192-byte blocks, so 1024-byte cuts would fall inside a block.
            RSACryptoServiceProvider keys = new RSACryptoServiceProvider(1536);
            CodecDigitalSignature signer = new CodecDigitalSignature { PrivateKey = keys.ToXmlString(true) };
            CodecDigitalSignature reader = new CodecDigitalSignature { PublicKey = keys.ToXmlString(false) };

            byte[] signed = signer.Encode(Data);
            // The first Data.Length bytes of the signed output must differ from the input, so the
            // content does not pass through the encoder unchanged.
            Assert.NotEqual(Data, signed.Take(Data.Length));
            Assert.Equal(Data, reader.Decode(signed));

            // Flipping one bit at offset 1500, past the first 1024-byte cut, must make Decode
            // throw rather than return altered data.
            signed[1500] ^= 1;
            Assert.Throws<CryptographicException>(() => reader.Decode(signed));
        }

        [Fact]
        public void Rfc2898HasherDecodesWhatItEncoded()
        {
            byte[] encoded = new CodecRfc2898StringHasher("password").Encode("user's secret");
            Assert.Equal(32, encoded.Length);
            // A new hasher built only from the same password decodes the bytes, so decoding needs
            // nothing from the encoding instance beyond the password.
            Assert.Equal("user's secret", new CodecRfc2898StringHasher("password").Decode(encoded));
        }

        [Fact]
        public void DateTimeCodecRoundTripAndMalformedInput()
        {
            DateTimeCodec codec = new DateTimeCodec();
            Assert.Equal("5.3.2024 9:7:3", codec.Encode(new DateTime(2024, 3, 5, 9, 7, 3)));
            Assert.Equal(new DateTime(2024, 3, 5, 9, 7, 3), codec.Decode("5.3.2024 9:7:3"));
            Assert.Throws<ArgumentException>(() => codec.Decode("5.3.2024"));
            // Month 13 must be refused; ThrowsAny also passes for a subclass such as
            // ArgumentOutOfRangeException.
            Assert.ThrowsAny<ArgumentException>(() => codec.Decode("5.13.2024 9:7:3"));
        }

        [Fact]
        public void NetworkUtilitiesTakeOnlyAWholeIPOrMAC()
        {
            Assert.True(NetworkUtilities.IsIPValid("192.168.1.20"));
            Assert.False(NetworkUtilities.IsIPValid("192.168.1.20.5"));
            Assert.True(NetworkUtilities.IsMACValid("00:1A:2B:3C:4D:5E"));
            Assert.False(NetworkUtilities.IsMACValid("192.168.1.20"));
        }

        [Fact]
        public void SpecialCharactersCodecRoundTrip()
        {
            SpecialCharactersCodec codec = new SpecialCharactersCodec();
            Assert.Equal("O##&&$#Brien##&&$#s", codec.Encode("O'Brien's"));
            Assert.Equal("O'Brien's", codec.Decode("O##&&$#Brien##&&$#s"));
        }
    }
}
