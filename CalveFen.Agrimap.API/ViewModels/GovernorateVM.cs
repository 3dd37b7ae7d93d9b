/*
 * Top of the area tree: a governorate with an optional code and its DelegationVM children.
 */
namespace CalveFen.Agrimap.API.ViewModels
{
    public class GovernorateVM
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string? Code { get; set; }

        public ICollection<DelegationVM> Delegations { get; set; }
    }
}
