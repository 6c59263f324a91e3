/*
 * Looks up coordinates for a postal address. GetGeoCode builds a request URL from the address
 * parts, fetches it over REST, and hands the raw text to ValidateGetGeoCodeResponse. That method
 * parses the JSON and takes latitude and longitude from the first result. It marks the response
 * unsuccessful, with an error message, when the status is not ok or no location could be read. Any
 * exception during parsing yields a separate failed response instead.
 */
namespace Mobile.SAL.Common.ServiceAccess
{
    public class LocationService : Mobile.SAL.Common.REST.AService
    {
        public async System.Threading.Tasks.Task<Mobile.SAL.Common.DataTransferObjects.Response.GetGeoCodeResponse> GetGeoCode(string address, string city, string state, string zip)
        {
            var url = Mobile.SAL.Common.ServiceAccess.ServiceConfiguration.GetGeoLocationByaddress(address, city, state, zip);
            var restProvider = new Mobile.SAL.Common.REST.RESTProvider();
            var response = await restProvider.GetAsync(url);
            return ValidateGetGeoCodeResponse(response, url);
        }
        private Mobile.SAL.Common.DataTransferObjects.Response.GetGeoCodeResponse ValidateGetGeoCodeResponse(string response, string url)
        {
            // Starts as successful; the checks below only ever flip it to false, so both failure
            // messages can be added to one response.
            var getGeoCodeResponse = new Mobile.SAL.Common.DataTransferObjects.Response.GetGeoCodeResponse { Successful = true };

            try
            {
                var jResponse = Newtonsoft.Json.Linq.JObject.Parse(response.Replace("\n", ""));

                var jResults = GetArrayFromJToken(jResponse["results"]);

                // Only the first result is used; an empty results array leaves GeoLocation null,
                // which the later check reports as a parse failure.
                if (jResults.Count > 0)
                {
                    var jGeometry = jResults[0]["geometry"];
                    if (!IsJTokenNull(jGeometry))
                    {
                        var jLoc = jGeometry["location"];
                        if (!IsJTokenNull(jLoc))
                        {
                            var Latitude = GetFloatFromJToken(jLoc["lat"], default(float));
                            var Longitude = GetFloatFromJToken(jLoc["lng"], default(float));

                            // A location is built only when both lat and lng tokens are present;
                            // otherwise GeoLocation stays null.
                            if (!IsJTokenNull(jLoc["lat"]) && !IsJTokenNull(jLoc["lng"]))
                            {
                                getGeoCodeResponse.GeoLocation = new Mobile.VELTALOR.Common.GeoLocation
                                {
                                    Latitude = Latitude,
                                    Longitude = Longitude
                                };
                            }
                        }
                    }
                }

                // Status is compared against ok after lowercasing, and this check runs even when a
                // location was found.
                if (GetStringFromJToken(jResponse["status"]).ToLower() != "ok")
                {
                    Mobile.Util.Common.Logging.Logger.Instance.Error("Lookup of geocode failed for url: {0}", url);
                    getGeoCodeResponse.Successful = false;
                    getGeoCodeResponse.Messages.Add(new Mobile.VELTALOR.Common.ResponseMessage { Code = "geo_code_lookup_failed", IsError = true });
                }
                if (getGeoCodeResponse.GeoLocation == null)
                {
                    Mobile.Util.Common.Logging.Logger.Instance.Error("Lookup of geocode failed to parse results for url: {0}", url);
                    getGeoCodeResponse.Successful = false;
                    getGeoCodeResponse.Messages.Add(new Mobile.VELTALOR.Common.ResponseMessage { Code = "geo_code_lookup_parse_results_failed", IsError = true });
                }

                return getGeoCodeResponse;
            }
            catch (System.Exception ex)
            {
                // Any exception while parsing is turned into a fresh failed response rather than
                // the partly filled one.
                Mobile.Util.Common.Logging.Logger.Instance.Error(ex, "Failed to get geocode for url: {0}", url);
                var fallBackResponse = new Mobile.SAL.Common.DataTransferObjects.Response.GetGeoCodeResponse { Successful = false };
                fallBackResponse.AddMessage(ParseResponseException);
                return fallBackResponse;
            }
        }
    }
}
