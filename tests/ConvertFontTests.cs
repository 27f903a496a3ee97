/*
 * Checks ConvertFont directly, without the host: a helper builds a converter with the chosen case
 * and returns the text that Convert rewrote in place. One Unicode sample is encoded into each
 * encoding and read back, both with its source named and with detection. Further cases cover TCVN3
 * detection, mark stripping, case changes with TCVN3 capitals, and isVietnamese.
 */
using ConvertDB;
using Xunit;

namespace Acad_command.Tests
{
    /// <summary>
    /// The converter's rules: its encodings, their detection, NoSign and letter case.
    /// </summary>
    public class ConvertFontTests
    {
        /// <summary>
        /// The sample uses all five tones as well as đ and Đ, so every kind of table entry is
        /// exercised.
        /// </summary>
        const string Unicode = "Cộng hoà xã hội chủ nghĩa Việt Nam\nĐộc lập - Tự do - Hạnh phúc";

        static string Convert(string text, FontIndex from, FontIndex to, FontCase charCase = FontCase.Normal)
        {
            new ConvertFont { CharCase = charCase }.Convert(ref text, from, to);
            return text;
        }

        [Theory]
        [InlineData(FontIndex.iVNI, "Coäng hoaø xaõ hoäi chuû nghóa Vieät Nam\nÑoäc laäp - Töï do - Haïnh phuùc")]
        [InlineData(FontIndex.iTCV, "Céng hoµ x· héi chñ nghÜa ViÖt Nam\n§éc lËp - Tù do - H¹nh phóc")]
        [InlineData(FontIndex.iUTH, "Cô\u0323ng hoa\u0300 xa\u0303 hô\u0323i chu\u0309 nghi\u0303a Viê\u0323t Nam\nĐô\u0323c lâ\u0323p - Tư\u0323 do - Ha\u0323nh phu\u0301c")]
        [InlineData(FontIndex.iUTF, "Cá»™ng hoÃ\u00A0 xÃ£ há»™i chá»§ nghÄ©a Viá»‡t Nam\nÄ\u0090á»™c láº\u00ADp - Tá»± do - Háº¡nh phÃºc")]
        public void EachEncodingGoesToUnicodeAndBackAndIsDetected(FontIndex font, string encoded)
        {
            // The four checks cover encoding, decoding from the named source, decoding with
            // detection, and encoding with Unicode detected as the source.
            Assert.Equal(encoded, Convert(Unicode, FontIndex.iUNI, font));
            Assert.Equal(Unicode, Convert(encoded, font, FontIndex.iUNI));
            Assert.Equal(Unicode, Convert(encoded, FontIndex.iNotKnown, FontIndex.iUNI));
            Assert.Equal(encoded, Convert(Unicode, FontIndex.iNotKnown, font));
        }

        [Fact]
        public void DetectionTakesNoCapitalAfterASmallLetter()
        {
            // Read as VNI, the Ö is a capital after a small letter and counts as unlikely, so
            // TCVN3 wins.
            Assert.Equal("Việt Nam", Convert("ViÖt Nam", FontIndex.iNotKnown, FontIndex.iUNI));
        }

        [Fact]
        public void NoSignDropsTheMarks()
        {
            // Detected as VNI, the marks are stripped and Đ becomes D.
            Assert.Equal("Doc lap - Tu do - Hanh phuc", Convert("Ñoäc laäp - Töï do - Haïnh phuùc", FontIndex.iNotKnown, FontIndex.iNOSIGN));
        }

        [Fact]
        public void CaseChangesVietnameseLettersAndTcvn3CapitalsKeepTheirToneCodes()
        {
            // Upper-casing gives "ĐƯỜNG ĂN". In TCVN3, Đ, Ư and Ă take their capital codes §, ¦
            // and ¡, while Ờ has a tone and so keeps its small code ê.
            Assert.Equal("§¦êNG ¡N", Convert("đường ăn", FontIndex.iUNI, FontIndex.iTCV, FontCase.UpperCase));
            Assert.Equal("đường ăn", Convert("ÑÖÔØNG AÊN", FontIndex.iVNI, FontIndex.iUNI, FontCase.LowerCase));
        }

        /// <summary>
        /// The rows are one word in VNI, TCVN3, combining Unicode, UTF-8 read as Windows-1252, and
        /// Unicode. The ASCII row is false because only characters past 0x7F count.
        /// </summary>
        [Theory]
        [InlineData("Vieät", true)]
        [InlineData("ViÖt", true)]
        [InlineData("Viê\u0323t", true)]
        [InlineData("Viá»‡t", true)]
        [InlineData("Việt", true)]
        [InlineData("Hello 123", false)]
        public void IsVietnameseInEachEncoding(string text, bool vietnamese)
        {
            Assert.Equal(vietnamese, new ConvertFont().isVietnamese(text));
        }
    }
}
