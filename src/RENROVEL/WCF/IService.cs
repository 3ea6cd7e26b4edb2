/*
 * Declares one operation, ReceiveDetails, which answers an HTTP GET with a JSON string.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace RENROVEL.WCF
{
    [ServiceContract]
    public interface IService
    {
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string ReceiveDetails();
    }
}
