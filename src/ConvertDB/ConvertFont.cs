using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ConvertDB
{
    /// <summary>
    /// Converts Vietnamese text from one encoding to another through Unicode, changing the letters'
    /// case on the way as CharCase says.
    /// </summary>
    public class ConvertFont
    {
        /// <summary>
        /// The Vietnamese letters, one row per base letter; a row lists its letter with no tone, then
        /// with each of Tones in turn. đ has no tones.
        /// </summary>
        const string Bases = "aăâeêioôơuưyđ";
        const string Tones = "\u0300\u0301\u0309\u0303\u0323";
        static readonly string[] Vni =
        {
            "a aø aù aû aõ aï", "aê aè aé aú aü aë", "aâ aà aá aå aã aä", "e eø eù eû eõ eï", "eâ eà eá eå eã eä",
            "i ì í æ ó ò", "o oø où oû oõ oï", "oâ oà oá oå oã oä", "ô ôø ôù ôû ôõ ôï", "u uø uù uû uõ uï",
            "ö öø öù öû öõ öï", "y yø yù yû yõ î", "ñ",
        };
        static readonly string[] Tcvn3 =
        {
            "a µ ¸ ¶ · ¹", "¨ » ¾ ¼ ½ Æ", "© Ç Ê È É Ë", "e Ì Ð Î Ï Ñ", "ª Ò Õ Ó Ô Ö",
            "i × Ý Ø Ü Þ", "o ß ã á â ä", "« å è æ ç é", "¬ ê í ë ì î", "u ï ó ñ ò ô",
            "\u00AD õ ø ö ÷ ù", "y ú ý û ü þ", "®",
        };
        /// <summary>
        /// TCVN3 has capitals only for the letters with no tone; a capital with a tone takes the code
        /// of its small letter.
        /// </summary>
        const string Tcvn3Capitals = "A¡¢E£IO¤¥U¦Y§";

        static readonly Encoding Windows1252 = Encoding.GetEncoding(1252);
        /// <summary>
        /// The encodings read through a table, in the order that Detect prefers them.
        /// </summary>
        static readonly FontIndex[] Tables = { FontIndex.iUNI, FontIndex.iUTH, FontIndex.iVNI, FontIndex.iTCV };
        static readonly Dictionary<FontIndex, Dictionary<char, string>> Encoder = new Dictionary<FontIndex, Dictionary<char, string>>();
        static readonly Dictionary<FontIndex, Dictionary<string, char>> Decoder = new Dictionary<FontIndex, Dictionary<string, char>>();

        static ConvertFont()
        {
            foreach (FontIndex font in Tables)
            {
                Encoder[font] = new Dictionary<char, string>();
                Decoder[font] = new Dictionary<string, char>();
            }
            for (int row = 0; row < Bases.Length; row++)
            {
                string[] vni = Vni[row].Split(' '), tcvn3 = Tcvn3[row].Split(' ');
                for (int tone = 0; tone < vni.Length; tone++)
                {
                    string combined = Bases[row] + (tone == 0 ? "" : Tones[tone - 1].ToString());
                    char letter = combined.Normalize(NormalizationForm.FormC)[0], capital = char.ToUpperInvariant(letter);
                    Add(FontIndex.iUNI, letter, letter.ToString(), capital, capital.ToString());
                    Add(FontIndex.iUTH, letter, combined, capital, combined.ToUpperInvariant());
                    Add(FontIndex.iVNI, letter, vni[tone], capital, vni[tone].ToUpperInvariant());
                    Add(FontIndex.iTCV, letter, tcvn3[tone], capital, tone == 0 ? Tcvn3Capitals[row].ToString() : tcvn3[tone]);
                }
            }
        }

        /// <summary>
        /// A code that two letters share reads as the one added first, the small letter.
        /// </summary>
        static void Add(FontIndex font, char letter, string code, char capital, string capitalCode)
        {
            Encoder[font][letter] = code;
            Encoder[font][capital] = capitalCode;
            if (!Decoder[font].ContainsKey(code)) Decoder[font][code] = letter;
            if (!Decoder[font].ContainsKey(capitalCode)) Decoder[font][capitalCode] = capital;
        }

        public FontCase CharCase { get; set; } = FontCase.Normal;

        public bool isVietnamese(string text)
        {
            return ToUnicode(text, FontIndex.iNotKnown).Any(c => c > '\x7F' && Encoder[FontIndex.iUNI].ContainsKey(c));
        }

        /// <summary>
        /// iNotKnown as the source reads the text in the encoding that Detect finds.
        /// </summary>
        public void Convert(ref string text, FontIndex from, FontIndex to)
        {
            string unicode = ToUnicode(text, from);
            if (CharCase == FontCase.UpperCase) unicode = unicode.ToUpper();
            if (CharCase == FontCase.LowerCase) unicode = unicode.ToLower();
            if (to == FontIndex.iNOSIGN)
                text = new string(unicode.Normalize(NormalizationForm.FormD)
                    .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray())
                    .Replace('đ', 'd').Replace('Đ', 'D');
            else if (to == FontIndex.iUTF)
                text = Windows1252.GetString(Encoding.UTF8.GetBytes(unicode));
            else
                text = string.Concat(unicode.Select(c => Encoder[to].TryGetValue(c, out string code) ? code : c.ToString()));
        }

        static string ToUnicode(string text, FontIndex from)
        {
            if (from == FontIndex.iNotKnown) from = Detect(text);
            if (from == FontIndex.iUTF) return Encoding.UTF8.GetString(Windows1252.GetBytes(text));
            return Read(text, from, out int unlikely);
        }

        /// <summary>
        /// Reads the text through a table, taking two characters as one letter where they are one;
        /// counts what is unlikely in that reading: characters past ASCII that are no letter of the
        /// table, and Vietnamese capitals after a small letter (TCVN3's "ViÖt" is "ViƯt" in VNI).
        /// </summary>
        static string Read(string text, FontIndex font, out int unlikely)
        {
            var unicode = new StringBuilder();
            unlikely = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char letter;
                bool known = true;
                if (i + 1 < text.Length && Decoder[font].TryGetValue(text.Substring(i, 2), out letter))
                    i++;
                else if (!Decoder[font].TryGetValue(text[i].ToString(), out letter))
                {
                    letter = text[i];
                    known = false;
                }
                if (letter > '\x7F' && (!known || char.IsUpper(letter) && unicode.Length > 0 && char.IsLower(unicode[unicode.Length - 1])))
                    unlikely++;
                unicode.Append(letter);
            }
            return unicode.ToString();
        }

        /// <summary>
        /// UTF-8 when the text is all Windows-1252 characters whose bytes read as UTF-8 letters;
        /// otherwise the table whose reading is the least unlikely, the first in Tables on a tie.
        /// </summary>
        static FontIndex Detect(string text)
        {
            byte[] bytes = Windows1252.GetBytes(text);
            string utf8 = Encoding.UTF8.GetString(bytes);
            if (Windows1252.GetString(bytes) == text && utf8 != text && utf8.IndexOf('\uFFFD') < 0)
                return FontIndex.iUTF;
            return Tables.OrderBy(font => { Read(text, font, out int unlikely); return unlikely; }).First();
        }
    }
}
