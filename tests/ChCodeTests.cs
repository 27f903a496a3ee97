using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Acad_command.Tests.Acad;

namespace Acad_command.Tests
{
    /// <summary>
    /// The command ChCode and its dialog, run through the stand-in host.
    /// </summary>
    public class ChCodeTests
    {
        /// <summary>
        /// Entities are numbered from 1 in line order, as the selection lines refer to them: 1 and
        /// 2 are VNI-encoded texts in style VNI, and 3 is plain ASCII in Standard, the first STYLE
        /// line and so the stub's current style.
        /// </summary>
        const string Drawing = "STYLE|Standard\nSTYLE|VNI\n"
            + "TEXT|VNI|Coäng hoaø xaõ hoäi chuû nghóa Vieät Nam\n"
            + "MTEXT|VNI|Ñoäc laäp - Töï do - Haïnh phuùc\n"
            + "TEXT|Standard|Hello 123\n";

        [Fact]
        public void LoadingThePlugInWritesItsBanner()
        {
            // Empty input ends the host at its first prompt, after the plug-in has loaded. In the
            // second run, the single newline is the one Host.Main writes as it ends.
            Assert.Contains("\nGõ lệnh < ChCode > để bắt đầu.", Run(Drawing, ""));
            // Loaded at startup, with no document open, it writes nothing and does not throw.
            Assert.Equal("\n", Run(null, ""));
        }

        [Fact]
        public void DialogShowsTheListsAndDefaults()
        {
            // Values are gathered inside the step, while the dialog is open, and compared after
            // Run returns; object is used because the last one is a bool.
            var seen = new List<object>();
            // The step only cancels, so no selection line is needed after the command.
            Run(Drawing, "ChCode\n", form =>
            {
                seen.Add(string.Join(",", Get<ComboBox>(form, "cboSource").Items.Cast<string>()));
                seen.Add(Get<ComboBox>(form, "cboSource").Text);
                seen.Add(Get<ComboBox>(form, "cboDest").Text);
                seen.Add(string.Join(",", Get<ComboBox>(form, "cboStyle").Items.Cast<string>()));
                seen.Add(Get<ComboBox>(form, "cboStyle").Text);
                seen.Add(Get<RadioButton>(form, "radioCase1").Checked);
                Click(form, "btCancel");
            });
            // The style list follows the drawing's STYLE lines in order.
            Assert.Equal(new object[] { "Unicode,VNI-Windows,TCVN3(ABC),Unicode tổ hợp,UTF-8,unKnown", "unKnown", "Unicode", "Standard,VNI", "Standard", true }, seen);
        }

        [Fact]
        public void RepeatedPicksAddNoDuplicates()
        {
            // The Select click reads "1 2" and the one inside SelectAndConvert reads "2 3". Entity
            // 2 is in both, so the count of 3 rather than 4 shows that the picks are merged.
            string output = Run(Drawing, "ChCode\n1 2\n2 3\n", form =>
            {
                Click(form, "btSelect");
                SelectAndConvert(form);
            });
            Assert.Contains("Đã chuyển bảng mã của <3 Text,Mtext>", output);
        }

        [Fact]
        public void ConvertRewritesTheSelectedTexts()
        {
            // Only entity 2 is picked, so entity 1 must come out of the listing unchanged.
            string output = Run(Drawing, "ChCode\n2\n", form =>
            {
                Pick(form, "cboSource", "VNI-Windows");
                Pick(form, "cboDest", "TCVN3(ABC)");
                SelectAndConvert(form);
            });
            Assert.Contains("Đã chuyển bảng mã của <1 Text,Mtext> từ  <<VNI-Windows>> qua <<TCVN3(ABC)>> .", output);
            // The MTEXT is rewritten in TCVN3 while its style stays VNI, the default when no style
            // is chosen.
            Assert.Contains("\n1 TEXT [VNI] Coäng hoaø xaõ hoäi chuû nghóa Vieät Nam\n2 MTEXT [VNI] §éc lËp - Tù do - H¹nh phóc\n", output);
        }

        [Fact]
        public void UpperCaseChangesVietnameseAndOtherTexts()
        {
            // Source and destination stay at their defaults, unKnown and Unicode, so entity 1 is
            // detected as VNI.
            string output = Run(Drawing, "ChCode\n1 3\n", form =>
            {
                Get<RadioButton>(form, "radioCase2").Checked = true;
                SelectAndConvert(form);
            });
            Assert.Contains("\n1 TEXT [VNI] CỘNG HOÀ XÃ HỘI CHỦ NGHĨA VIỆT NAM\n", output);
            // Entity 3 has no Vietnamese letter and is still upper-cased.
            Assert.Contains("\n3 TEXT [Standard] HELLO 123", output);
        }

        [Fact]
        public void StyleIsKeptOrSetAsChosen()
        {
            // Two ChCode runs: the first keeps the defaults, and the second sets style VNI on the
            // Standard text 3.
            string output = Run(Drawing, "ChCode\n1 2\nChCode\n3\n", SelectAndConvert,
                form =>
                {
                    Get<RadioButton>(form, "radioStyle2").Checked = true;
                    Pick(form, "cboStyle", "VNI");
                    SelectAndConvert(form);
                });
            // Piece 0 is what precedes the first prompt; piece 1 holds the first command's output
            // and listing, and piece 2 holds the second's.
            string[] listings = output.Split(new[] { "Command: " }, System.StringSplitOptions.None);
            Assert.Contains("\n1 TEXT [VNI] Cộng hoà xã hội chủ nghĩa Việt Nam\n2 MTEXT [VNI] Độc lập - Tự do - Hạnh phúc\n", listings[1]);
            Assert.Contains("\n3 TEXT [VNI] Hello 123", listings[2]);
        }

        [Fact]
        public void GuardsKeepTheDialogOpenAndCancelChangesNothing()
        {
            var messages = new List<string>();
            // After each box closes, the dialog is on top again and differs from the last form a
            // step acted on, so the next step goes to it. The source is set to Unicode, which is
            // also the default destination, to trip the second guard.
            string output = Run(Drawing, "ChCode\n1\n",
                form => Click(form, "btOK"),
                box => { messages.Add(Message(box)); box.Close(); },
                form =>
                {
                    Pick(form, "cboSource", "Unicode");
                    SelectAndConvert(form);
                },
                box => { messages.Add(Message(box)); box.Close(); },
                form => { messages.Add(form.Name); Click(form, "btCancel"); });
            Assert.Equal(new[] { "Hãy chọn Text cần chuyển bảng mã !", "Phải chọn mã đích khác mã nguồn !", "AcadForm" }, messages);
            Assert.DoesNotContain("Đã chuyển", output);
            // Entity 1 was selected but not converted.
            Assert.Contains("\n1 TEXT [VNI] Coäng hoaø xaõ hoäi chuû nghóa Vieät Nam\n", output);
        }

        [Fact]
        public void HelpShowsItsAlert()
        {
            string message = null;
            Run(Drawing, "ChCode\n", form => Click(form, "btHelp"), box => { message = Message(box); box.Close(); },
                form => Click(form, "btCancel"));
            Assert.Equal("Phần Help đang thực hiện.\nCám ơn bạn đã sử dụng công cụ này!", message);
        }

        [Fact]
        public void PastTheTrialOnlyFiveObjectsAreConverted()
        {
            // Six texts, each "Việt" in VNI with its number.
            string drawing = "STYLE|Standard\n" + string.Concat(Enumerable.Range(1, 6).Select(i => "TEXT|Standard|Vieät " + i + "\n"));
            string output = Run(drawing, "ChCode\n1 2 3 4 5 6\n", SelectAndConvert);
            Assert.Contains("\nThe trial period has expired!\nOnly five(05) objects can be converted.", output);
            Assert.Contains("<5 Text,Mtext>", output);
            // Text 5 is converted and text 6 is left in VNI.
            Assert.Contains("\n5 TEXT [Standard] Việt 5\n6 TEXT [Standard] Vieät 6", output);
        }
    }
}
