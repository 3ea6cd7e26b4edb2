/*
 * Runs MainForm and the details service against the one shared AppContext content. ReaderTests
 * feeds swipe and PDF417 text to ReadInput and checks helper conversions. ScannerTests puts a card
 * image and its field file into a fresh tray folder for the scanner stub, then splits
 * Service.ReceiveDetails on ##;.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using RENROVEL.WCF;
using Xunit;

// The tests share AppContext's one content, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RENROVEL.Tests
{
    public class ReaderTests
    {
        private readonly MainForm form = new MainForm();
        private readonly Content content = AppContext.Instance().Content;

        [Fact]
        public void SwipeIsServedOnceThenEmpty()
        {
            // These are reset because content outlives each test; empty content is expected to be
            // served as a JSON empty string.
            content.CurrentContent = "";
            content.IsImage = "0";
            using (var client = new WebClient())
            using (Program.OpenHost("http://localhost:8096/"))
            {
                Assert.Equal("\"\"", client.DownloadString("http://localhost:8096/ReceiveDetails"));
                // Track 2 gives number 123456789 after issuer 636010, then expiry 2512 and birth
                // 19800615. Track 3, after its two version characters, gives postal code 33704,
                // class C, sex M, height 510 and weight 180.
                form.ReadInput("%FLTAMPA^DOE$JOHN$Q$JR^123 MAIN ST^?;636010123456789=251219800615?%!!33704      C               M510180BRNBLU?");
                // A swipe is not a scan, so the flag is 0 and every slot after the content is
                // empty.
                Assert.Equal("\"0##;State:FL|City:TAMPA|Address:123 MAIN ST|FirstName:JOHN|MidName:Q|LastName:DOE|Title:JR|Zipcode:33704"
                    + "|DOB:06151980|DOBMMDD:0615|DOBYEAR:1980|Exp:2512|Ht:510|Wt:180|Sex:M|Hair:BRN|Eye:BLU|Class:C|Restrict:|Endors:"
                    + "|ID:123456789|Rank:##;##;##;##;##;##;##;\"", client.DownloadString("http://localhost:8096/ReceiveDetails"));
                Assert.Equal("\"\"", client.DownloadString("http://localhost:8096/ReceiveDetails"));
            }
        }

        [Fact]
        public void LicenceBarcodeIsPublishedAndOtherCodesAreNot()
        {
            // Version 09 is not 01, so the subfile count 01 is read at offset 15 of the header and
            // reading starts 4 + 10 characters later, at DAQD1234567; DBB07041985 splits into 0704
            // and 1985.
            form.ReadInput("@\n\u001e\rANSI 636010090001DL00310200DLDAQD1234567\nDCSDOE\nDACJANE\nDBB07041985\nDAJFL\r");
            string published = content.CurrentContent;
            Assert.Contains("|FirstName:JANE|", published);
            Assert.Contains("|DOB:07041985|DOBMMDD:0704|DOBYEAR:1985|", published);
            Assert.Contains("|ID:D1234567|", published);

            // The text is too short for a header, so no DAQ is found and ReadInput keeps the
            // earlier content.
            form.ReadInput("ANSI 12");
            Assert.Equal(published, content.CurrentContent);
            Assert.Contains("RET -1", form.Controls.OfType<Label>().Single().Text);
        }

        [Fact]
        public void ConversionsFollowTheirComments()
        {
            var parser = new Parser();
            // Expected here: é becomes '?' (0x3F), hex pairs may be separated by spaces, and text
            // stops at the first zero byte.
            Assert.Equal(new byte[] { 0x41, 0x3F }, parser.StrToByteArray("A\u00e9"));
            Assert.Equal(new byte[] { 0x0A, 0x1F }, parser.HexStringToByteArray("0A 1F"));
            Assert.Equal("Hi", parser.To_ASCII_Str(new byte[] { 0x48, 0x69, 0, 0x41 }));
        }

        [Fact]
        public void NamesMatchByEditDistance()
        {
            // The expectations fit 100 × (1 − edit distance ÷ longer length), truncated and
            // ignoring case. JON to JOHN is one insertion over 4 letters, giving 75. abc to abd is
            // one change over 3, so 66.67 becomes 66. Two empty strings give 100.
            Assert.Equal(75, CSSNDataMatching.calculateMatch("Jon", "JOHN"));
            Assert.Equal(66, CSSNDataMatching.calculateMatch("abc", "abd"));
            Assert.Equal(100, CSSNDataMatching.calculateMatch("", ""));
            Assert.Equal("OBrienSmith", CSSNDataMatching.FormatString("O'Brien-Smith"));
        }
    }

    /// <summary>
    /// The stand-in scanner refuses every licence, so these tests call the code behind the check.
    /// </summary>
    public class ScannerTests : IDisposable
    {
        private readonly string tray = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        private readonly MainForm form = new MainForm();

        public ScannerTests()
        {
            Environment.SetEnvironmentVariable("SCANNER_TRAY", tray);
            AppContext.Instance().Content.PreviousContent = "";
        }

        public void Dispose()
        {
            Directory.Delete(tray, true);
        }

        private string Status => form.Controls.OfType<Label>().Single().Text;

        private static string Card(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cards", name);

        private static Image Picture(string base64) => Image.FromStream(new MemoryStream(Convert.FromBase64String(base64)));

        private string[] ScanAndServe(string fields, Action scan)
        {
            // The stub treats an image and the .txt of the same name as one waiting card.
            File.Copy(Card("card.png"), Path.Combine(tray, "card.png"));
            File.Copy(Card(fields), Path.Combine(tray, "card.txt"));
            scan();
            // A successful scan moves both files out, leaving the tray empty.
            Assert.Empty(Directory.GetFiles(tray));
            return new Service().ReceiveDetails().Split(new[] { "##;" }, StringSplitOptions.None);
        }

        [Fact]
        public void ScannedIdCardIsPublished()
        {
            string[] details = ScanAndServe("id.txt", form.ScanId);
            Assert.Equal("1", details[0]);
            Assert.Equal("State:FL|City:MIAMI|Address:9 BOX RD|FirstName:JANE|MidName:M|LastName:DOE|Title:|Zipcode:33101|DOB:07/04/1985"
                + "|Exp:07/04/2030|Ht:5-05|Wt:130|Sex:F|Hair:BRO|Eye:GRN|Class:E|Restrict:A|Endors:|ID:D1234567", details[1]);
            Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(Card("card.png"))), details[2]);
            // The last of the four slots is the 1D barcode text, which ScanId requires to be read.
            Assert.Equal(new[] { "", "", "", "D1234567" }, details.Skip(3).Take(4));
            // The stub cuts the left third for the face and the bottom quarter for the signature,
            // so the 320 by 200 card gives a 106 by 200 face and a 320 by 50 signature.
            Assert.Equal(new Size(106, 200), Picture(details[7]).Size);
            Assert.Equal(new Size(320, 50), Picture(details[8]).Size);
        }

        [Fact]
        public void ScannedPassportIsPublished()
        {
            string[] details = ScanAndServe("passport.txt", form.ScanPassport);
            Assert.Equal("1", details[0]);
            Assert.Equal("FirstName:ANNA|LastName:ERIKSSON|IssueDate:2020-01-15|POB:ZENITH|PassportNumber:L898902C3", details[1]);
            Assert.Equal(new[] { "UTO", "L898902C3", "", "" }, details.Skip(3).Take(4));
            Assert.Equal(new Size(320, 50), Picture(details[8]).Size);
        }

        [Fact]
        public void ScannerButtonScansTheCard()
        {
            // The stub reports the button as pressed while a card waits. The poll timer never
            // starts under a refused licence, so the test polls by hand.
            Assert.Contains("|ID:D1234567", ScanAndServe("id.txt", form.PollScannerButton)[1]);
        }

        [Fact]
        public void RefusedLicenceKeepsScanningOff()
        {
            // Skip(1) drops Read, which stays enabled.
            var scanButtons = form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Skip(1);
            Assert.Equal(3, scanButtons.Count());
            Assert.DoesNotContain(scanButtons, button => button.Enabled);
            Assert.Contains("licence was refused", Status);
        }

        [Fact]
        public void EmptyTrayLeavesTheContentAsItWas()
        {
            AppContext.Instance().Content.CurrentContent = "before";
            form.ScanId();
            Assert.Equal("before", AppContext.Instance().Content.CurrentContent);
            Assert.Equal("Scan failed (-1).", Status);
        }

        [Fact]
        public void CalibrationResultIsShown()
        {
            form.Calibrate();
            Assert.Equal("Calibration: 1", Status);
        }
    }
}
