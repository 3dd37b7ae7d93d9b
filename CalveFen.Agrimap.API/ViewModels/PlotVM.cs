/*
 * Detailed plot shape with the same agronomic fields as the list row. It replaces the flat related
 * names with nested objects for soil data, farm, culture, varieties and nursery, and keeps each
 * foreign id beside its object.
 */
using CalveFen.Agrimap.Domain.Models;
namespace CalveFen.Agrimap.API.ViewModels
{
    public class PlotVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Overlay { get; set; }
        public string MonitoringId { get; set; }
        /// <summary>
        /// Area and PlantedArea are separate nullable floats, and neither is derived from the other
        /// in this class.
        /// </summary>
        public float? Area { get; set; }
        public float? PlantedArea { get; set; }
        public string Status { get; set; }
        public float? Investment_Amount { get; set; }
        public string Color { get; set; }
        public string Description { get; set; }
        public AccessibilityTypes? Accessibility { get; set; }
        public DateTime? ExpectedHarvestDate { get; set; }
        public DateTime? ExpectedSowingDate { get; set; }
        public float? ExpectedTonnage { get; set; }
        public int? PlantNbr { get; set; }
        public CrateTypes? CrateType { get; set; }
        public int? CrateNbr { get; set; }
        public int? BrokenCrateNbr { get; set; }
        public int? Density { get; set; }
        /// <summary>
        /// Non-nullable flags default to false when left out of a request body.
        /// </summary>
        public bool ZRP { get; set; }
        public bool MechanicalHarvesting { get; set; }
        public float? HarvestRate { get; set; }
        public DateTime? PlantingStartDate { get; set; }
        public DateTime? PlantingEndDate { get; set; }
        public float? PlantingRate { get; set; }
        public PlantingTypes? PlantingType { get; set; }
        public bool Interleaf { get; set; }
        public float? InterleafArea { get; set; }
        public SoilTypes? SoilType { get; set; }
        public string? CulturalPrecedents { get; set; }
        public PlotDestinations? Destination { get; set; }
        public bool Mulch { get; set; }

        /// <summary>
        /// Each plot holds a single soil record, which is null when none is attached.
        /// </summary>
        public PlotSoilDataVM SoilData { get; set; }
        public int FarmId { get; set; }
        public FarmForPlotsListVM Farm { get; set; }
        public int? CultureId { get; set; }
        public CultureVM? Culture { get; set; }
        public int? ExpectedVarietyId { get; set; }
        /// <summary>
        /// Both variety links use VarietyVM, so expected and planted varieties each bring their own
        /// culture id and name.
        /// </summary>
        public VarietyVM? ExpectedVariety { get; set; }
        public int? PlantedVarietyId { get; set; }
        public VarietyVM? PlantedVariety { get; set; }
        public int? NurseryId { get; set; }
        /// <summary>
        /// Unlike the other nested links, the nursery is the domain model itself rather than a view
        /// model.
        /// </summary>
        public Nursery? Nursery { get; set; }
        public int? SeasonId { get; set; }
    }
}
