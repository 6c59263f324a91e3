/*
 * Stores a latitude and longitude pair as single-precision floats.
 */
namespace Mobile.VELTALOR.Common
{
    public class GeoLocation
    {
        public float Latitude { get; set; }
        public float Longitude { get; set; }
    }
}
