/*
 * Returns a list of providers, each with a numeric id and a name.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetProvidersResponse : ServiceResponse
    {
        public List<Provider> Providers { get; set; }
    }
}
