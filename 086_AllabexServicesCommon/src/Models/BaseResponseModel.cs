using System.Net;

namespace Allabex.Services.Common.Models
{
    /// <summary>
    /// Outcome of a service call: the HTTP status code and, on failure, the error message.
    /// </summary>
    public class BaseResponseModel
    {
        public BaseResponseModel()
        {
            Code = (int)HttpStatusCode.OK;
        }

        public BaseResponseModel(int code, string message)
        {
            Code = code;
            Message = message;
        }

        public int Code { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Any code but 200 is an error, including 0 when no response came.
        /// </summary>
        public bool IsError => Code != (int)HttpStatusCode.OK;
    }
}
