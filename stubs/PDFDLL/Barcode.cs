// Stand-in for the licence barcode library (PDFDLL): reads the AAMVA text of a driver's licence
// PDF417 code into the static fields that Parser.PDF417Process reads.
using System;
using System.Collections.Generic;
using System.Text;

namespace PDFDLL
{
    public static class Barcode
    {
        public static string State_DL, City_DL, Addr_DL, First_DL, Mid_DL, Last_DL, Title_DL, Zip_DL;
        public static string DobMMDD_DL, DobYear_DL, Exp_DL, Height_DL, Wt_DL, Sex_DL, Hair_DL, Eye_DL;
        public static string Class_DL, Rest_DL, Endr_DL, Dl_DL, Rank_DL;

        /// <summary>
        /// The header is "ANSI ", issuer number (6), AAMVA version (2), jurisdiction version (2,
        /// missing in version 01), number of subfiles (2) and 10 characters a subfile; the first
        /// subfile's type (DL or ID) comes right before its first element. Elements are a 3-letter
        /// ID and a value, one a line. Returns the number of elements read, or -1 when the data
        /// holds no licence number (DAQ).
        /// </summary>
        public static int Parse417(byte[] data)
        {
            string text = Encoding.ASCII.GetString(data);
            var elements = new Dictionary<string, string>();
            int header = text.IndexOf("ANSI ");
            int subfiles;
            if (header >= 0 && text.Length >= header + 17)
            {
                int countAt = header + (text.Substring(header + 11, 2) == "01" ? 13 : 15);
                int first = countAt + 4;
                if (int.TryParse(text.Substring(countAt, 2), out subfiles) && first + 10 * subfiles <= text.Length)
                {
                    foreach (string line in text.Substring(first + 10 * subfiles).Split('\n', '\r'))
                    {
                        if (line.Length >= 3 && !elements.ContainsKey(line.Substring(0, 3)))
                        {
                            elements.Add(line.Substring(0, 3), line.Substring(3).Trim());
                        }
                    }
                }
            }

            Func<string, string> element = id => elements.ContainsKey(id) ? elements[id] : "";
            Dl_DL = element("DAQ");
            Last_DL = element("DCS");
            First_DL = element("DAC");
            Mid_DL = element("DAD");
            Title_DL = element("DCU");
            Addr_DL = element("DAG");
            City_DL = element("DAI");
            State_DL = element("DAJ");
            Zip_DL = element("DAK");
            string birth = element("DBB");
            DobMMDD_DL = birth.Length >= 8 ? birth.Substring(0, 4) : "";
            DobYear_DL = birth.Length >= 8 ? birth.Substring(4, 4) : "";
            Exp_DL = element("DBA");
            Height_DL = element("DAU");
            Wt_DL = element("DAW");
            Sex_DL = element("DBC");
            Hair_DL = element("DAZ");
            Eye_DL = element("DAY");
            Class_DL = element("DCA");
            Rest_DL = element("DCB");
            Endr_DL = element("DCD");
            // AAMVA has no element for a rank.
            Rank_DL = "";
            return Dl_DL.Length > 0 ? elements.Count : -1;
        }
    }
}
