/*
 * Variety data for API responses. Its culture appears as both an id and the string CultureStr. The
 * optional expected dates, tonnage and growing details are null when unknown.
 */
using CalveFen.Agrimap.Domain.Models;
namespace CalveFen.Agrimap.API.ViewModels
{
    public class VarietyVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string? Code { get; set; }
        public int CultureId { get; set; }
        public string CultureStr { get; set; }
        public DateTime? ExpectedHarvestDate { get; set; }
        public DateTime? ExpectedSowingDate { get; set; }
        public float? ExpectedTonnage { get; set; }
        public string? RefErp { get; set; }
        public float? HeatRequirement { get; set; }
        public string? SuitableRegions { get; set; }
    }
}
