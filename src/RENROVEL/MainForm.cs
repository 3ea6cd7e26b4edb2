using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RENROVEL
{
    public class MainForm : Form
    {
        private readonly TextBox readerBox = new TextBox { Multiline = true, AcceptsReturn = true, Dock = DockStyle.Top, Height = 80 };
        private readonly TextBox resultBox = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
        private readonly Label statusLabel = new Label { Dock = DockStyle.Bottom, Height = 24 };

        public MainForm()
        {
            Text = "RENROVEL";
            ClientSize = new Size(560, 440);
            AddButton("Read", () => ReadInput(readerBox.Text));
            Controls.Add(resultBox);
            Controls.Add(buttons);
            Controls.Add(readerBox);
            Controls.Add(statusLabel);
        }

        private Button AddButton(string text, System.Action click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (sender, e) => click();
            buttons.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// A magnetic-stripe swipe starts with '%'; anything else is taken for a PDF417 barcode.
        /// </summary>
        public void ReadInput(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                statusLabel.Text = "Nothing to read: swipe or scan a licence into the box.";
                return;
            }
            var parser = new Parser();
            byte[] input = parser.StrToByteArray(text);
            Dictionary<string, string> fields = text.StartsWith("%") ? parser.MagProcess(input) : parser.PDF417Process(input);
            string ret;
            if (fields.TryGetValue("RET", out ret) && int.Parse(ret) < 0)
            {
                statusLabel.Text = "The barcode holds no licence (RET " + ret + ").";
                return;
            }
            Publish(fields, "0", "", "", "", "", "", "");
            statusLabel.Text = "Licence read.";
        }

        private void Publish(Dictionary<string, string> fields, string isImage, string image, string face, string signature, string barcode, string nationality, string passportNumber)
        {
            resultBox.Text = string.Join("\r\n", fields.Select(field => field.Key + ": " + field.Value));
            var content = AppContext.Instance().Content;
            content.CurrentContent = string.Join("|", fields.Select(field => field.Key + ":" + field.Value));
            content.IsImage = isImage;
            content.CurrentImageContent = image;
            content.CurrentFaceImageContent = face;
            content.CurrentSignatureImageContent = signature;
            content.BarcodeValue = barcode;
            content.Nationality = nationality;
            content.PassportNumber = passportNumber;
        }
    }
}
