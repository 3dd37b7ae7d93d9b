/*
 * Water source on a farm; WaterFlow is non-nullable and reads 0 when not given, while Type may be
 * null.
 */
using CalveFen.Agrimap.Domain.Models;
namespace CalveFen.Agrimap.API.ViewModels
{
    public class WaterSourceVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public WaterSourceTypes? Type { get; set; }
        public float WaterFlow { get; set; }

        public int FarmId { get; set; }
    }
}
