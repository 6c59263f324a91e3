using System.Collections.Generic;
using Mobile.VELTALOR.Common;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    /// <summary>
    /// Base of every service reply: whether the call succeeded and the messages it carried.
    /// </summary>
    public class ServiceResponse
    {
        public bool Successful { get; set; }

        [JsonIgnore]
        public List<ResponseMessage> Messages { get; } = new List<ResponseMessage>();

        public void AddMessage(string code, List<string> associatedValues = null, bool isError = true, List<string> userMessages = null)
        {
            Messages.Add(new ResponseMessage { Code = code, AssociatedValues = associatedValues, IsError = isError, UserMessages = userMessages });
        }
    }
}
