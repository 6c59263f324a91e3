/*
 * Returns the relationship types offered as registration options.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class RegistrationOptionsResponse : ServiceResponse
    {
        public List<Relationship> RelationshipTypes { get; set; }
    }
}
