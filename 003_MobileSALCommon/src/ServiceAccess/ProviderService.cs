using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mobile.VELTALOR.Common;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.SAL.Common.REST;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json.Linq;
using Mobile.SAL.Common.DataTransferObjects.Request;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.ServiceAccess
{
    /// <summary>
    /// Provider lookups. Both parsers expect a bare JSON array and turn any other body into an
    /// unsuccessful response carrying ParseResponseException.
    /// </summary>
    public class ProviderService : AAuthenticateService
    {
        public ProviderService(string userName, string password) : base(userName, password)
        {
        }

        /// <summary>
        /// GetMedicalSpecialties returns a list of all medical specialties as an asynchronous operation.
        /// </summary>
        /// <returns>GetMedicalSpecialtiesResponse.</returns>
        public async Task<GetMedicalSpecialtiesResponse> GetMedicalSpecialties()
        {
            var rest = new RESTProvider();
            string response = await rest.GetAsync(ServiceConfiguration.GetMedicalSpecialties, this.AuthToken, null);
            return this.ValidateGetMedicalSpecialtiesResponse(response);
        }

        /// <summary>
        /// GetOnDemandProviders returns a list of all on demand providers as an asynchronous operation.
        /// </summary>
        /// <param name="stateAbbreviation">State abbreviation for the providers.</param>
		/// <param name="serviceLineId">Type of care -> service line id.</param>
        /// <returns>GetProvidersResponse.</returns>
        public async Task<GetProvidersResponse> GetOnDemandProviders(string stateAbbreviation, string serviceLineId)
        {
            var rest = new RESTProvider();
            // The state abbreviation and service line id are passed to ServiceConfiguration
            // unchanged; no validation or case folding happens here.
            string response = await rest.GetAsync(ServiceConfiguration.GetOnDemandProviders(stateAbbreviation, serviceLineId), this.AuthToken, null);
            return this.ValidateGetProvidersResponse(response);
        }

		/// <summary>
		/// Validates the response for the GetMedicalSpecialties call to the services.
		/// </summary>
        /// <returns>The validate GetMedicalSpecialties response.</returns>
		/// <param name="response">Raw response from the request.</param>
        private GetMedicalSpecialtiesResponse ValidateGetMedicalSpecialtiesResponse(string response)
        {
            var lookupSpecResponse = new GetMedicalSpecialtiesResponse();
            try
            {
                Mobile.Util.Common.Logging.Logger.Instance.Debug("Medical specialties response: {0}", response);
                // JArray.Parse throws on an object body, so server error objects end in the catch
                // block. An empty array yields an empty specialty list with Successful true.
                JArray jsonArray = JArray.Parse(response);

                if (jsonArray != null)
                {
                    lookupSpecResponse.MedicalSpecialties = jsonArray.ToObject<List<MedicalSpecialty>>();
                    lookupSpecResponse.Successful = true;
                }
                else
                {
                    lookupSpecResponse.Successful = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to parse medical specialties.");
                // The same response object is kept, so MedicalSpecialties stays at its initial
                // value when parsing fails before ToObject completes.
                lookupSpecResponse.Successful = false;
                lookupSpecResponse.AddMessage(ParseResponseException,null);
            }
            return lookupSpecResponse;
        }

		/// <summary>
		/// Validates the response for the GetOnDemandProviders call to the services.
		/// </summary>
		/// <returns>The validate GetOnDemandProviders response.</returns>
		/// <param name="response">Raw response from the request.</param>
		private GetProvidersResponse ValidateGetProvidersResponse(string response)
		{
			var getProvidersResponse = new GetProvidersResponse();
			try
			{
				Logger.Instance.Debug("Get providers response: {0}", response);
				// Same array-only rule as the specialties parser. An empty array gives an empty
				// provider list that is still reported as successful.
				JArray jsonArray = JArray.Parse(response);

				if (jsonArray != null)
				{
                    getProvidersResponse.Providers = jsonArray.ToObject<List<Provider>>();
                    getProvidersResponse.Successful = true;
				}
				else
				{
					getProvidersResponse.Successful = false;
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Failed to parse get providers response.");
                getProvidersResponse.Successful = false;
                getProvidersResponse.AddMessage(ParseResponseException,null);
			}
			return getProvidersResponse;
		}
    }
}
