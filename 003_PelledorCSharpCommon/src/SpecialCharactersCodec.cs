/*
 * Replaces each listed string with its substitute on Encode and reverses the replacement on
 * Decode. The one pair turns an apostrophe into a marker string and back.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Pelledor.CSharpCommon
{
    public class SpecialCharactersCodec : Encryption.Codec<string, string>
    {
        IList<KeyValuePair<string, string>> characters;

        public SpecialCharactersCodec() : base()
        {
            characters = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string,string>("'", "##&&$#")
            };
        }

        public override string Encode(string input)
        {
            foreach (var c in characters)
                input = Regex.Replace(input, c.Key, c.Value);

            return input;
        }

        public override string Decode(string input)
        {
            foreach (var c in characters)
                input = Regex.Replace(input, Regex.Escape(c.Value), c.Key);

            return input;
        }
    }
}
