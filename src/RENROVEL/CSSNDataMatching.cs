/*
 * Scores how alike two strings are as a whole-number percentage, using a Levenshtein edit distance
 * on lower-cased copies, and strips text down to ASCII letters and digits.
 */
using System;
using System.Text.RegularExpressions;

namespace RENROVEL
{
    public static class CSSNDataMatching
    {
        /// <summary>
        /// Levenshtein distance where insertion, deletion and substitution each cost one; for
        /// example "kitten" to "sitting" gives 3.
        /// </summary>
        private static int calculateEditDistance(string string1, string string2)
        {
            if (string1 == string2)
            {
                return 0;
            }

            // Cell [i, j] holds the distance between the first i characters of string1 and the
            // first j of string2.
            int[,] dynamicProgramTable = new int[string1.Length + 1, string2.Length + 1];

            for (int i = 0; i <= string1.Length; i++)
            {
                dynamicProgramTable[i, 0] = i;
            }

            for (int j = 0; j <= string2.Length; j++)
            {
                dynamicProgramTable[0, j] = j;
            }

            for (int i = 0; i < string1.Length; i++)
            {
                for (int j = 0; j < string2.Length; j++)
                {
                    if (string1[i] == string2[j])
                    {
                        dynamicProgramTable[i + 1, j + 1] = dynamicProgramTable[i, j];
                    }
                    else
                    {
                        dynamicProgramTable[i + 1, j + 1] = Math.Min(
                            dynamicProgramTable[i, j + 1] + 1,
                            dynamicProgramTable[i + 1, j] + 1);

                        dynamicProgramTable[i + 1, j + 1] = Math.Min(
                            dynamicProgramTable[i + 1, j + 1],
                            dynamicProgramTable[i, j] + 1);
                    }
                }
            }

            return dynamicProgramTable[string1.Length, string2.Length];
        }

        public static int calculateMatch(string string1, string string2)
        {
            string1 = string1.ToLower();
            string2 = string2.ToLower();
            double editDistance = calculateEditDistance(string1, string2);

            // Two empty strings return here, which also keeps the later division away from a zero
            // length.
            if (editDistance == 0)
            {
                return 100; // Perfect match
            }

            double maxLen = Math.Max(string1.Length, string2.Length); // Max length of both strings

            // Example: "abcd" against "abce" has distance 1 and maximum length 4, so similarity is
            // 0.25 and the result is 75; the cast truncates rather than rounds.
            double similarity = editDistance / maxLen;

            return (int)((1 - similarity) * 100);
        }

        public static string FormatString(string str)
        {
            // For example "A-12 b" becomes "A12b".
            Regex rgx = new Regex("[^a-zA-Z0-9]");
            return rgx.Replace(str, "");
        }
    }
}
