// Stand-in for the barcode reader's library (UfComScan). The stand-in reader sends its data
// unlocked, so UnlockPDF hands the input on unchanged.
namespace UfComScan
{
    public static class UfComInfo
    {
        public static void UnlockPDF(byte[] input, out byte[] output)
        {
            output = input;
        }
    }
}
