// Stand-in for the card scanner and its recognition engine (the NetScanW COM library). The tray
// is the folder named by the environment variable SCANNER_TRAY; a card waiting there is an image
// file with a .txt of the same name beside it, holding the card's printed fields as Name=Value
// lines named after the interface members. The stand-in has no licence to give.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NetScanW
{
    public class SLibEx : ISLibEx, NetScanWex.ISLibEx
    {
        private static string Tray => Environment.GetEnvironmentVariable("SCANNER_TRAY") ?? "";

        private static bool IsValid => Directory.Exists(Tray);

        private static string WaitingCard()
        {
            return IsValid ? Directory.GetFiles(Tray).OrderBy(file => file).FirstOrDefault(file => !file.EndsWith(".txt") && File.Exists(Path.ChangeExtension(file, ".txt"))) : null;
        }

        public short Resolution { get; set; }
        public short ScanWidth { get; set; }
        public short ScanHeight { get; set; }
        public short ScannerType { get; }
        public short Duplex { get; set; }
        public short DefaultScanner { set { } }
        public short IsScannerValid => (short)(IsValid ? 1 : 0);

        public short PaperInTray
        {
            get { return (short)(WaitingCard() != null ? 1 : 0); }
            set { }
        }

        /// <summary>
        /// The stand-in's button counts as pressed while a card waits.
        /// </summary>
        public short PressedButton => PaperInTray;

        /// <summary>
        /// This stub refuses every licence key with -1, unlike the real library, which accepts a
        /// valid key; MainForm therefore leaves scanning off.
        /// </summary>
        public int InitLibrary(string license) => -1;

        public int CalibrateScannerEx() => IsValid ? 1 : -1;

        public int UnInit() => 1;

        public int ScanToFileEx(string FileName)
        {
            string card = WaitingCard();
            if (card == null)
            {
                return -1;
            }
            File.Delete(FileName);
            File.Delete(Path.ChangeExtension(FileName, ".txt"));
            File.Move(card, FileName);
            File.Move(Path.ChangeExtension(card, ".txt"), Path.ChangeExtension(FileName, ".txt"));
            return 1;
        }
    }

    public class IdData : IIdData, NetScanWex.IIdData
    {
        /// <summary>
        /// The fields of the last document AutoDetectState read, which CPassport gives too.
        /// </summary>
        internal static Dictionary<string, string> LastDocument = new Dictionary<string, string>();

        private Dictionary<string, string> fields = new Dictionary<string, string>();

        internal static string Field(Dictionary<string, string> fields, string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : "";
        }

        private string Field([CallerMemberName] string name = "") => Field(fields, name);

        public string Address => Field();
        public string City => Field();
        public string State => Field();
        public string Zip => Field();
        public string license => Field();
        public string Class => Field();
        public string Eyes => Field();
        public string Hair => Field();
        public string Height => Field();
        public string Sex => Field();
        public string Weight => Field();
        public string Restriction => Field();
        public string Endorsements => Field();
        public string NameFirst => Field();
        public string NameMiddle => Field();
        public string NameLast => Field();
        public string NameSuffix => Field();
        public string DateOfBirth4 => Field();
        public string ExpirationDate4 => Field();

        /// <summary>
        /// This stub likewise returns -1 for every key.
        /// </summary>
        public int InitLibrary(string license) => -1;

        public int AutoDetectState(string file)
        {
            string text = Path.ChangeExtension(file, ".txt");
            if (!File.Exists(text))
            {
                return -1;
            }
            LastDocument = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(text).Where(line => line.Contains("=")))
            {
                LastDocument[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return 0;
        }

        public int RefreshData()
        {
            fields = LastDocument;
            return 1;
        }

        public void ResetIDFields() => fields = new Dictionary<string, string>();

        public int GetFaceImage(string Source, string Dest, int idState) => Cut(Source, Dest, false);

        public int GetSignImage(string Source, string Dest, int idState) => Cut(Source, Dest, true);

        /// <summary>
        /// Cuts the photo (the left third) or the signature (the bottom quarter) out of the card.
        /// </summary>
        internal static int Cut(string source, string dest, bool signature)
        {
            try
            {
                using (var card = new Bitmap(source))
                {
                    var area = signature ? new Rectangle(0, card.Height * 3 / 4, card.Width, card.Height / 4) : new Rectangle(0, 0, card.Width / 3, card.Height);
                    using (Bitmap part = card.Clone(area, PixelFormat.Format24bppRgb))
                    {
                        part.Save(dest, ImageFormat.Jpeg);
                    }
                }
                return 1;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public int DetectProcessDuplexEX(string ImageA, string ImageB, int state, ref int ImageA_assignment, ref int angleA, ref int angleB, short reserved) => -1;
    }
}

namespace NetScanWex
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using NetScanW;

    public class CPassport : ICPassport
    {
        private static string Field([CallerMemberName] string name = "") => IdData.Field(IdData.LastDocument, name);

        public string IssueDate => Field();
        public string End_POB => Field();
        public string NameFirstNoneMRZ => Field();
        public string NameLastNoneMRZ => Field();
        public string PassPassportNum_NON_MRZ => Field();

        public int GetSignature(string sourceFile, string destFile) => IdData.Cut(sourceFile, destFile, true);
    }

    public class CBarCode : ICBarCode
    {
        public string Data1D { get; private set; } = "";
        public string Eyes { get; } = "";
        public string Hair { get; } = "";
        public string Weight { get; } = "";
        public string Height { get; } = "";
        public int Using4DigitsYearFormat { set { } }

        public int Proc1DImage(string ImageFile)
        {
            var reader = new ZXing.BarcodeReader();
            reader.Options.PossibleFormats = new List<ZXing.BarcodeFormat> { ZXing.BarcodeFormat.All_1D };
            using (var image = new System.Drawing.Bitmap(ImageFile))
            {
                Data1D = reader.Decode(image)?.Text ?? "";
                return Data1D.Length > 0 ? 1 : -1;
            }
        }
    }
}
