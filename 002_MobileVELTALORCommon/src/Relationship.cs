/*
 * Pairs a numeric relationship type id with its display name.
 */
namespace Mobile.VELTALOR.Common
{
    public class Relationship
    {
        public long RelationshipTypeId { get; set; }
        public string Name { get; set; }
    }
}
