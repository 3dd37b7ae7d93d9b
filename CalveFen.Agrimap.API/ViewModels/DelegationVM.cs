/*
 * Exposes a delegation's id, name and code with its ImadaVM children, the level below
 * GovernorateVM.
 */
namespace CalveFen.Agrimap.API.ViewModels
{
    public class DelegationVM
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public ICollection<ImadaVM> Imadas { get; set; }
    }
}
