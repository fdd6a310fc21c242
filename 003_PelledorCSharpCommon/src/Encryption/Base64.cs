/*
 * Codec declares a two-way conversion between an encoded and a decoded form; Base64 implements it
 * between strings and byte arrays with the framework's Convert methods.
 */
using System;

namespace Pelledor.CSharpCommon.Encryption
{
    public abstract class Codec<EncodedType, DecodedType>
    {
        public abstract EncodedType Encode(DecodedType input);

        public abstract DecodedType Decode(EncodedType input);
    }

    public class Base64 : Codec<string, byte[]>
    {
        public override byte[] Decode(string input)
        {
            try
            {
                return Convert.FromBase64String(input);
            }
            catch (Exception ex)
            {
                // Any failure, such as a malformed input string, is rethrown as a plain Exception
                // whose message is the prefix directly followed by the original message.
                throw new Exception("Error in base64decode" + ex.Message);
            }
        }

        public override string Encode(byte[] input)
        {
            try
            {
                return Convert.ToBase64String(input);
            }
            catch (Exception ex)
            {
                throw new Exception("Error in base64Encode" + ex.Message);
            }
        }
    }
}
