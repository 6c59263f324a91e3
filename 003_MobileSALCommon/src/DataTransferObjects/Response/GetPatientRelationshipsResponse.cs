/*
 * Returns relationship types, the same list that PatientRelationshipsResponse and
 * RegistrationOptionsResponse carry.
 */
using Mobile.VELTALOR.Common;
using System.Collections.Generic;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    public class GetPatientRelationshipsResponse : ServiceResponse
    {
        public List<Relationship> RelationshipTypes { get; set; }
    }
}
