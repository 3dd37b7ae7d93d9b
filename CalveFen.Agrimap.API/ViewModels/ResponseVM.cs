/*
 * Pairs a sequence of items with a TotalItems count that is set independently of it.
 */
namespace CalveFen.Agrimap.API.ViewModels
{
    public class ResponseVM<T>
    {
        public IEnumerable<T> Items { get; set; }

        public int TotalItems { get; set; }
    }
}
