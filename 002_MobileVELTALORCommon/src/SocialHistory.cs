/*
 * Holds six social history answers, all typed as strings, including yes/no-style items such as
 * immunizations and milestones.
 */
namespace Mobile.VELTALOR.Common
{
    public class SocialHistory
    {
        public string AlcoholUse { get; set; }
        public string DrugUse { get; set; }
        public string TobaccoUse { get; set; }
        public string ImmunizationsUpToDate { get; set; }
        public string RecentTravel { get; set; }
        public string IsChildReachingMilestones { get; set; }
    }
}
