/*
 * A static instance built when the type loads gives every caller the same Content, whose settable
 * strings have no locking; MainForm.Publish overwrites them on each read or scan. All start empty
 * except IsImage, which starts at "0".
 */
namespace RENROVEL
{
    /// <summary>
    /// The one place where the main window publishes the latest document for the details service.
    /// </summary>
    public class AppContext
    {
        private static readonly AppContext instance = new AppContext();

        public static AppContext Instance()
        {
            return instance;
        }

        public Content Content { get; } = new Content();
    }

    public class Content
    {
        public string CurrentContent { get; set; } = "";
        public string IsImage { get; set; } = "0";
        public string CurrentImageContent { get; set; } = "";
        public string Nationality { get; set; } = "";
        public string PassportNumber { get; set; } = "";
        public string BarcodeValue { get; set; } = "";
        public string CurrentFaceImageContent { get; set; } = "";
        public string CurrentSignatureImageContent { get; set; } = "";
        /// <summary>
        /// MainForm never writes this slot.
        /// </summary>
        public string PreviousContent { get; set; } = "";
    }
}
