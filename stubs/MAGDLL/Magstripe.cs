// Stand-in for the magnetic-stripe reader's library (MAGDLL): parses the three tracks of an
// AAMVA licence swipe into the static fields that Parser.MagProcess reads.
using System;
using System.Linq;
using System.Text;

namespace MAGDLL
{
    public static class Magstripe
    {
        public static string stateP_DL, cityP_DL, addrP_DL, firstnameP_DL, midnameP_DL, lastnameP_DL, titleP_DL;
        public static string zipP_DL, dobMMDDP_DL, dobyearP_DL, expP_DL, dlP_DL;
        public static string HeightP_DL, WeightP_DL, SexP_DL, HairP_DL, EyeP_DL, ClassP_DL, RestrictionsP_DL, EndorsementsP_DL;

        /// <summary>
        /// Track 1: '%', state (2), city (13 at most, ended by '^' when shorter), name as
        /// LAST$FIRST$MIDDLE$SUFFIX '^', address '^'. Track 2: ';', issuer number (6), licence
        /// number '=' expiry YYMM, birth date CCYYMMDD, licence number overflow. Track 3: start
        /// sentinel, template and security version (1 each), postal code (11), class (2),
        /// restrictions (10), endorsements (4), sex (1), height (3), weight (3), hair (3), eyes (3).
        /// A field the swipe lacks is "".
        /// </summary>
        public static void ParseDL(byte[] data)
        {
            var tracks = Encoding.ASCII.GetString(data).Split('?').Select(t => t.Trim()).Where(t => t.Length > 0).ToList();
            int first = tracks.FindIndex(t => t[0] == '%');
            int second = tracks.FindIndex(t => t[0] == ';');
            string track1 = Track(tracks, first), track2 = Track(tracks, second), track3 = Track(tracks, Math.Max(first, second) + 1);

            stateP_DL = Part(track1, 0, 2);
            string rest = track1.Length > 2 ? track1.Substring(2) : "";
            int caret = rest.IndexOf('^');
            bool separated = caret >= 0 && caret <= 13;
            int cityLength = separated ? caret : Math.Min(13, rest.Length);
            cityP_DL = rest.Substring(0, cityLength).Trim();
            string[] parts = rest.Substring(separated ? caret + 1 : cityLength).Split('^');
            string[] name = parts[0].Split('$');
            lastnameP_DL = Item(name, 0);
            firstnameP_DL = Item(name, 1);
            midnameP_DL = Item(name, 2);
            titleP_DL = Item(name, 3);
            addrP_DL = Item(parts, 1).Replace('$', ' ');

            string[] numbers = track2.Split('=');
            string dates = Item(numbers, 1);
            dlP_DL = Part(numbers[0], 6, 13) + Part(dates, 12, 5);
            expP_DL = Part(dates, 0, 4);
            dobyearP_DL = Part(dates, 4, 4);
            dobMMDDP_DL = Part(dates, 8, 4);

            zipP_DL = Part(track3, 2, 11);
            ClassP_DL = Part(track3, 13, 2);
            RestrictionsP_DL = Part(track3, 15, 10);
            EndorsementsP_DL = Part(track3, 25, 4);
            SexP_DL = Part(track3, 29, 1);
            HeightP_DL = Part(track3, 30, 3);
            WeightP_DL = Part(track3, 33, 3);
            HairP_DL = Part(track3, 36, 3);
            EyeP_DL = Part(track3, 39, 3);
        }

        /// <summary>
        /// The track without its start sentinel, or "" when the swipe has no such track.
        /// </summary>
        private static string Track(System.Collections.Generic.List<string> tracks, int index)
        {
            return index >= 0 && index < tracks.Count ? tracks[index].Substring(1) : "";
        }

        private static string Item(string[] items, int index)
        {
            return index < items.Length ? items[index].Trim() : "";
        }

        private static string Part(string text, int start, int length)
        {
            return start < text.Length ? text.Substring(start, Math.Min(length, text.Length - start)).Trim() : "";
        }
    }
}
