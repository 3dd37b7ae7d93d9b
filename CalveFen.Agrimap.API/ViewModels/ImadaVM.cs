/*
 * Leaf of the area tree: an imada's id, name and code.
 */
namespace CalveFen.Agrimap.API.ViewModels
{
    public class ImadaVM
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }
    }
}
