using System.Linq;
using System.Net;
using System.Windows.Forms;
using RENROVEL;
using Xunit;

// The tests share AppContext's one content, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RENROVEL.Tests
{
    public class ReaderTests
    {
        public const string Swipe = "%FLTAMPA^DOE$JOHN$Q$JR^123 MAIN ST^?;636010123456789=251219800615?%!!33704      C               M510180BRNBLU?";

        private const string Licence = "@\n\u001e\rANSI 636010090001DL00310200DLDAQD1234567\nDCSDOE\nDACJANE\nDBB07041985\nDAJFL\r";

        private static Content Content
        {
            get { return AppContext.Instance().Content; }
        }

        [Fact]
        public void SwipeIsServedOnceThenEmpty()
        {
            Content.CurrentContent = "";
            Content.IsImage = "0";
            using (var client = new WebClient())
            {
                var host = Program.OpenHost("http://localhost:8096/");
                try
                {
                    Assert.Equal("\"\"", client.DownloadString("http://localhost:8096/ReceiveDetails"));
                    new MainForm().ReadInput(Swipe);
                    Assert.Equal("\"0##;State:FL|City:TAMPA|Address:123 MAIN ST|FirstName:JOHN|MidName:Q|LastName:DOE|Title:JR|Zipcode:33704"
                        + "|DOB:06151980|DOBMMDD:0615|DOBYEAR:1980|Exp:2512|Ht:510|Wt:180|Sex:M|Hair:BRN|Eye:BLU|Class:C|Restrict:|Endors:"
                        + "|ID:123456789|Rank:##;##;##;##;##;##;##;\"", client.DownloadString("http://localhost:8096/ReceiveDetails"));
                    Assert.Equal("\"\"", client.DownloadString("http://localhost:8096/ReceiveDetails"));
                }
                finally
                {
                    host.Close();
                }
            }
        }

        [Fact]
        public void LicenceBarcodeIsPublishedAndOtherCodesAreNot()
        {
            var form = new MainForm();
            form.ReadInput(Licence);
            string published = Content.CurrentContent;
            Assert.Contains("|FirstName:JANE|", published);
            Assert.Contains("|DOB:07041985|DOBMMDD:0704|DOBYEAR:1985|", published);
            Assert.Contains("|ID:D1234567|", published);

            form.ReadInput("ANSI 12");
            Assert.Equal(published, Content.CurrentContent);
            Assert.Contains("RET -1", form.Controls.OfType<Label>().Single().Text);
        }

        [Fact]
        public void ConversionsFollowTheirComments()
        {
            var parser = new Parser();
            Assert.Equal(new byte[] { 0x41, 0x3F }, parser.StrToByteArray("A\u00e9"));
            Assert.Equal(new byte[] { 0x0A, 0x1F }, parser.HexStringToByteArray("0A 1F"));
            Assert.Equal("Hi", parser.To_ASCII_Str(new byte[] { 0x48, 0x69, 0, 0x41 }));
        }

        [Fact]
        public void NamesMatchByEditDistance()
        {
            Assert.Equal(75, CSSNDataMatching.calculateMatch("Jon", "JOHN"));
            Assert.Equal(66, CSSNDataMatching.calculateMatch("abc", "abd"));
            Assert.Equal(100, CSSNDataMatching.calculateMatch("", ""));
            Assert.Equal("OBrienSmith", CSSNDataMatching.FormatString("O'Brien-Smith"));
        }
    }
}
