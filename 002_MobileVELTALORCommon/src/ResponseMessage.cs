using System.Collections.Generic;

namespace Mobile.VELTALOR.Common
{
    /// <summary>
    /// A message of a service reply: its code, the values it refers to and the text for the user.
    /// </summary>
    public class ResponseMessage
    {
        public string Code { get; set; }
        public List<string> AssociatedValues { get; set; }
        public bool IsError { get; set; }
        public List<string> UserMessages { get; set; }
    }
}
