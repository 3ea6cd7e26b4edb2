/*
 * Reads driver's licences from text swiped or scanned into the box through Parser, and reads ID
 * cards and passports through the NetScanW engine. Scan drives the engine over one temporary card
 * image and fills the shared idData. ScanId or ScanPassport then cuts the signature, collects the
 * fields and hands them to Publish, which shows them and overwrites the shared AppContext content.
 * Failed checks the number each scanner call returns, so the first negative step ends the chain
 * and names itself in the status line.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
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
        private readonly NetScanW.SLibEx scanner = new NetScanW.SLibEx();
        private readonly NetScanW.IdData idData = new NetScanW.IdData();
        private readonly NetScanWex.CPassport passport = new NetScanWex.CPassport();
        private readonly NetScanWex.CBarCode barcode = new NetScanWex.CBarCode();
        /// <summary>
        /// Each scan overwrites these fixed temp files. Publish reads them back only for scans, so
        /// a text read never publishes an older image.
        /// </summary>
        private readonly string cardFile = Path.Combine(Path.GetTempPath(), "RENROVEL-card.jpg");
        private readonly string faceFile = Path.Combine(Path.GetTempPath(), "RENROVEL-face.jpg");
        private readonly string signatureFile = Path.Combine(Path.GetTempPath(), "RENROVEL-signature.jpg");

        public MainForm()
        {
            Text = "RENROVEL";
            ClientSize = new Size(560, 440);
            // Read is not in scanButtons, so it stays enabled without a licence.
            AddButton("Read", () => ReadInput(readerBox.Text));
            var scanButtons = new[] { AddButton("Scan ID", ScanId), AddButton("Scan passport", ScanPassport), AddButton("Calibrate", Calibrate) };
            // The Fill box is added first, so docking places the later top and bottom controls
            // before it and it takes the space they leave.
            Controls.Add(resultBox);
            Controls.Add(buttons);
            Controls.Add(readerBox);
            Controls.Add(statusLabel);
            FormClosed += (sender, e) => scanner.UnInit();

            string license = ConfigurationManager.AppSettings["License"];
            // Both engines must accept the key; && skips idData's InitLibrary once the scanner
            // refuses it.
            bool licensed = scanner.InitLibrary(license) >= 0 && idData.InitLibrary(license) >= 0;
            foreach (Button button in scanButtons)
            {
                button.Enabled = licensed;
            }
            if (!licensed)
            {
                statusLabel.Text = "The scanner licence was refused: scanning is off.";
                // Returning here leaves the poll timer unstarted, so the scanner's own button does
                // nothing.
                return;
            }
            // This is a Windows Forms timer, so PollScannerButton runs on the UI thread every 500
            // ms and may touch the controls.
            var buttonTimer = new Timer { Interval = 500 };
            buttonTimer.Tick += (sender, e) => PollScannerButton();
            buttonTimer.Start();
        }

        private Button AddButton(string text, Action click)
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
            // Only the first character picks the parser: "%FLTAMPA…" goes to MagProcess, and
            // anything else, such as "@…ANSI …", goes to PDF417Process.
            Dictionary<string, string> fields = text.StartsWith("%") ? parser.MagProcess(input) : parser.PDF417Process(input);
            string ret;
            // A missing RET counts as success. A negative one, as "ANSI 12" gives, keeps the
            // earlier published content and shows the code.
            if (fields.TryGetValue("RET", out ret) && int.Parse(ret) < 0)
            {
                statusLabel.Text = "The barcode holds no licence (RET " + ret + ").";
                return;
            }
            // Text reads have no images, barcode, nationality or passport number, so those slots
            // are cleared.
            Publish(fields, false, "", "", "");
            statusLabel.Text = "Licence read.";
        }

        public void ScanId()
        {
            int state = Scan();
            // || stops at the first failure: the signature is cut only after Scan succeeds and the
            // 1D barcode is read only after that, so a card with no readable 1D barcode is not
            // published.
            if (state < 0 || Failed("Signature", idData.GetSignImage(cardFile, signatureFile, state)) || Failed("Barcode", barcode.Proc1DImage(cardFile)))
            {
                return;
            }
            // Keys are the names the published text uses; Title comes from NameSuffix and ID from
            // the licence number.
            var fields = new Dictionary<string, string>
            {
                { "State", idData.State }, { "City", idData.City }, { "Address", idData.Address },
                { "FirstName", idData.NameFirst }, { "MidName", idData.NameMiddle }, { "LastName", idData.NameLast },
                { "Title", idData.NameSuffix }, { "Zipcode", idData.Zip }, { "DOB", idData.DateOfBirth4 },
                { "Exp", idData.ExpirationDate4 }, { "Ht", idData.Height }, { "Wt", idData.Weight }, { "Sex", idData.Sex },
                { "Hair", idData.Hair }, { "Eye", idData.Eyes }, { "Class", idData.Class }, { "Restrict", idData.Restriction },
                { "Endors", idData.Endorsements }, { "ID", idData.license }
            };
            Publish(fields, true, barcode.Data1D, "", "");
            statusLabel.Text = "ID card scanned.";
        }

        public void ScanPassport()
        {
            // Scan's state number is only tested for failure here: the passport signature cut does
            // not take it, and no barcode is read.
            if (Scan() < 0 || Failed("Signature", passport.GetSignature(cardFile, signatureFile)))
            {
                return;
            }
            var fields = new Dictionary<string, string>
            {
                { "FirstName", passport.NameFirstNoneMRZ }, { "LastName", passport.NameLastNoneMRZ }, { "IssueDate", passport.IssueDate },
                { "POB", passport.End_POB }, { "PassportNumber", passport.PassPassportNum_NON_MRZ }
            };
            // The nationality is idData.State, which Scan's RefreshData filled from the same card,
            // so idData carries state from Scan into this call.
            Publish(fields, true, "", idData.State, passport.PassPassportNum_NON_MRZ);
            statusLabel.Text = "Passport scanned.";
        }

        /// <summary>
        /// A press on the scanner's button with a card in the tray brings the window back and scans
        /// the card.
        /// </summary>
        public void PollScannerButton()
        {
            if (scanner.PressedButton == 1 && scanner.PaperInTray == 1)
            {
                this.Restore();
                ScanId();
            }
        }

        public void Calibrate()
        {
            statusLabel.Text = "Calibration: " + scanner.CalibrateScannerEx();
        }

        /// <summary>
        /// Scans the card, reads its fields and cuts out its face. Returns the card's state number,
        /// or a negative number once the status line shows the step that failed.
        /// </summary>
        private int Scan()
        {
            if (Failed("Scanner check", scanner.IsScannerValid == 1 ? 1 : -1) || Failed("Scan", scanner.ScanToFileEx(cardFile)))
            {
                return -1;
            }
            idData.ResetIDFields();
            // The detected state goes on to GetFaceImage here and to GetSignImage in ScanId; 0
            // counts as success, since only negative codes fail.
            int state = idData.AutoDetectState(cardFile);
            if (Failed("Recognition", state) || Failed("Reading the fields", idData.RefreshData()) || Failed("Face", idData.GetFaceImage(cardFile, faceFile, state)))
            {
                return -1;
            }
            return state;
        }

        /// <summary>
        /// Returns true for any negative code and then also sets the status, for example "Scan
        /// failed (-1)."; zero and positive codes leave the previous status in place.
        /// </summary>
        private bool Failed(string step, int result)
        {
            if (result < 0)
            {
                statusLabel.Text = step + " failed (" + result + ").";
            }
            return result < 0;
        }

        private static string Base64(string file, bool scanned)
        {
            // File.ReadAllBytes runs only for scans, so a missing temp file can only make a scan's
            // Publish throw.
            return scanned ? Convert.ToBase64String(File.ReadAllBytes(file)) : "";
        }

        private void Publish(Dictionary<string, string> fields, bool scanned, string barcode, string nationality, string passportNumber)
        {
            // Example: State FL and City TAMPA show as the lines "State: FL" and "City: TAMPA" and
            // publish as "State:FL|City:TAMPA".
            resultBox.Text = string.Join("\r\n", fields.Select(field => field.Key + ": " + field.Value));
            // Each call replaces every published slot except PreviousContent.
            var content = AppContext.Instance().Content;
            content.CurrentContent = string.Join("|", fields.Select(field => field.Key + ":" + field.Value));
            content.IsImage = scanned ? "1" : "0";
            content.CurrentImageContent = Base64(cardFile, scanned);
            content.CurrentFaceImageContent = Base64(faceFile, scanned);
            content.CurrentSignatureImageContent = Base64(signatureFile, scanned);
            content.BarcodeValue = barcode;
            content.Nationality = nationality;
            content.PassportNumber = passportNumber;
        }
    }
}
