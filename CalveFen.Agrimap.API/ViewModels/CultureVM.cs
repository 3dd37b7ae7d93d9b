/*
 * Exposes a culture's id, name and code together with its nested VarietyVM items.
 */
namespace CalveFen.Agrimap.API.ViewModels
{
    public class CultureVM
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public ICollection<VarietyVM> Varieties { get; set; }
    }
}
