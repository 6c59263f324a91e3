/*
 * Response data type that adds one GeoLocation to the ServiceResponse fields.
 */
using Mobile.VELTALOR.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetGeoCodeResponse : ServiceResponse
    {
        public GeoLocation GeoLocation { get; set; }
    }
}
