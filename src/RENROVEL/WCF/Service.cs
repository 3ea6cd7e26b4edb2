/*
 * Serves the latest scan held in the shared application context as one "##;"-delimited string,
 * returning each distinct result only once.
 */
namespace RENROVEL.WCF
{
    public class Service : IService
    {
        public string ReceiveDetails()
        {
            var content = AppContext.Instance().Content;
            string delimiter = "##;";

            if (string.IsNullOrEmpty(content.CurrentContent) && content.IsImage.Equals("0"))
            {
                return string.Empty;
            }

            // Nine fields in fixed order; the sixth is always empty, so receivers have to split by
            // position.
            var retValue = content.IsImage + delimiter + content.CurrentContent + delimiter + content.CurrentImageContent + delimiter
                                  + content.Nationality + delimiter + content.PassportNumber + delimiter
                                  + string.Empty + delimiter + content.BarcodeValue + delimiter
                                  + content.CurrentFaceImageContent + delimiter + content.CurrentSignatureImageContent;

            // Matching the last string returned means callers that poll repeatedly get empty text
            // until the content changes.
            if (content.PreviousContent.Equals(retValue))
            {
                retValue = string.Empty;
            } 
            else
            {
                content.PreviousContent = retValue;
            }

            return retValue;
        }
    }
}
