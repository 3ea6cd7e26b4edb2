/*
 * Turns card data read from a magnetic stripe or a PDF417 barcode into a dictionary of named
 * fields, and offers small byte and string conversion helpers. Both process methods hand the raw
 * bytes to an external parser and then read its results back from static fields, so parsing must
 * finish before those fields are read, and the values come from whichever parse ran last. The two
 * methods fill the same keys, the barcode path adding RET.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RENROVEL
{

    public class Parser
    {
        private byte[] buf1_DL;
        private byte[] buf2_DL;
        private byte[] buf3_DL;

        public Dictionary<string, string> MagProcess(byte[] input)
        {

            Dictionary<string, string> res = new Dictionary<string, string>();

            // ParseDL leaves its results in static fields of MAGDLL.Magstripe, which the following
            // lines copy out.
            MAGDLL.Magstripe.ParseDL(input);

            res.Add("State", MAGDLL.Magstripe.stateP_DL);
            res.Add("City", MAGDLL.Magstripe.cityP_DL);
            res.Add("Address", MAGDLL.Magstripe.addrP_DL);
            res.Add("FirstName", MAGDLL.Magstripe.firstnameP_DL);
            res.Add("MidName", MAGDLL.Magstripe.midnameP_DL);
            res.Add("LastName", MAGDLL.Magstripe.lastnameP_DL);
            res.Add("Title", MAGDLL.Magstripe.titleP_DL);
            res.Add("Zipcode", MAGDLL.Magstripe.zipP_DL);
            // DOB joins the month-day part and the year part with no separator.
            res.Add("DOB", MAGDLL.Magstripe.dobMMDDP_DL + MAGDLL.Magstripe.dobyearP_DL);
            res.Add("DOBMMDD", MAGDLL.Magstripe.dobMMDDP_DL);
            res.Add("DOBYEAR", MAGDLL.Magstripe.dobyearP_DL);
            res.Add("Exp", MAGDLL.Magstripe.expP_DL);
            res.Add("Ht", MAGDLL.Magstripe.HeightP_DL);
            res.Add("Wt", MAGDLL.Magstripe.WeightP_DL);
            res.Add("Sex", MAGDLL.Magstripe.SexP_DL);
            res.Add("Hair", MAGDLL.Magstripe.HairP_DL);
            res.Add("Eye", MAGDLL.Magstripe.EyeP_DL);
            res.Add("Class", MAGDLL.Magstripe.ClassP_DL);
            res.Add("Restrict", MAGDLL.Magstripe.RestrictionsP_DL);
            res.Add("Endors", MAGDLL.Magstripe.EndorsementsP_DL);
            res.Add("ID", MAGDLL.Magstripe.dlP_DL);
            // No rank is read on this path; the key is kept empty so both methods return the same
            // keys.
            res.Add("Rank", string.Empty);

            return res;
        }

        byte[] COMbuff = new byte[1500];
        public Dictionary<string, string> PDF417Process(byte[] input)
        {
            // The raw scan is first passed through UnlockPDF, and its output buffer, not the
            // original input, is what Parse417 reads.
            UfComScan.UfComInfo.UnlockPDF(input, out COMbuff);
            int ret = PDFDLL.Barcode.Parse417(COMbuff);
            Dictionary<string, string> res = new Dictionary<string, string>();

            res.Add("State", PDFDLL.Barcode.State_DL);
            res.Add("City", PDFDLL.Barcode.City_DL);
            res.Add("Address", PDFDLL.Barcode.Addr_DL);
            res.Add("FirstName", PDFDLL.Barcode.First_DL);
            res.Add("MidName", PDFDLL.Barcode.Mid_DL);
            res.Add("LastName", PDFDLL.Barcode.Last_DL);
            res.Add("Title", PDFDLL.Barcode.Title_DL);
            res.Add("Zipcode", PDFDLL.Barcode.Zip_DL);
            res.Add("DOB", PDFDLL.Barcode.DobMMDD_DL + PDFDLL.Barcode.DobYear_DL);
            res.Add("DOBMMDD", PDFDLL.Barcode.DobMMDD_DL);
            res.Add("DOBYEAR", PDFDLL.Barcode.DobYear_DL);
            res.Add("Exp", PDFDLL.Barcode.Exp_DL);
            res.Add("Ht", PDFDLL.Barcode.Height_DL);
            res.Add("Wt", PDFDLL.Barcode.Wt_DL);
            res.Add("Sex", PDFDLL.Barcode.Sex_DL);
            res.Add("Hair", PDFDLL.Barcode.Hair_DL);
            res.Add("Eye", PDFDLL.Barcode.Eye_DL);
            res.Add("Class", PDFDLL.Barcode.Class_DL);
            res.Add("Restrict", PDFDLL.Barcode.Rest_DL);
            res.Add("Endors", PDFDLL.Barcode.Endr_DL);
            res.Add("ID", PDFDLL.Barcode.Dl_DL);
            res.Add("Rank", PDFDLL.Barcode.Rank_DL);
            // RET carries the Parse417 return code as text, the one key the stripe path lacks.
            res.Add("RET", ret.ToString());

            return res;
        }
        /// <summary>
        /// Returns a new array of the same element type with the first min(old, new) elements
        /// copied, so growing 5 to 8 leaves three default slots and shrinking 5 to 3 drops the last
        /// two.
        /// </summary>
        private Array ResizeArray(Array oldArray, int newSize)
        {
            int oldSize = oldArray.Length;
            Type elementType = oldArray.GetType().GetElementType();
            Array newArray = Array.CreateInstance(elementType, newSize);
            int preserveLength = Math.Min(oldSize, newSize);
            if (preserveLength > 0)
            {
                Array.Copy(oldArray, newArray, preserveLength);
            }
            return newArray;
        }

        /// <summary>
        /// Maps each byte straight to the char with the same code and stops at the first zero byte,
        /// treating the input as a null-terminated buffer.
        /// </summary>
        public string To_ASCII_Str(byte[] bytes)
        {
            string s = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                if (bytes[i] == 0)
                {
                    break;
                }
                s = s + (char)bytes[i];
            }
            return s;
        }
        public byte[] StrToByteArray(string str)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            return encoding.GetBytes(str);
        }

        public byte[] HexStringToByteArray(String s)
        {
            // Spaces are removed first, so "0A 1F" yields bytes 10 and 31; each remaining pair of
            // hex digits becomes one byte, and an odd digit count makes the last Substring throw.
            s = s.Replace(" ", "");
            byte[] buffer = new byte[s.Length / 2];
            for (int i = 0; i < s.Length; i += 2)
            {
                buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
            }
            return buffer;
        }
    }
}
