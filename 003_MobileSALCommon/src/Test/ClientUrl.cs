/*
 * Serializable plain data holder with four settable string properties: id, client name, client URL
 * and product type.
 */
namespace Mobile.SAL.Common.Test
{
    [System.Serializable]
    public class ClientUrl
    {
        public string id
        {
            get; set;
        }

        public string clientName
        {
            get; set;
        }

        public string clientUrl
        {
            get; set;
        }

        public string productType
        {
            get; set;
        }
    }
}
