/*
 * Maps the plot entity for Entity Framework. Figures that may be unknown are nullable, so a
 * missing value stays null and is not stored as zero. Each foreign key is paired with its
 * navigation through a ForeignKey attribute that names the navigation with nameof.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models;

/// <summary>
/// A cultivated parcel of a farm, holding planned and actual planting, harvest and crate figures.
/// </summary>
public class Plot : Core.Domain.Model
{
    /// <summary>
    /// Declared non-nullable, so it must be set before saving. The null! initializer only quiets
    /// the compiler.
    /// </summary>
    public string Name { get; set; } = null!;

    public string? Overlay { get; set; }

    public string? MonitoringId { get; set; }

    public float? Area { get; set; }

    /// <summary>
    /// Area and PlantedArea are set independently, and nothing here keeps PlantedArea within Area.
    /// </summary>
    public float? PlantedArea { get; set; }

    public string? Status { get; set; }

    public float? Investment_Amount { get; set; }

    public string? Color { get; set; }

    public string? Description { get; set; }

    public AccessibilityTypes? Accessibility { get; set; }

    public DateTime? ExpectedHarvestDate { get; set; }

    public DateTime? ExpectedSowingDate { get; set; }

    public float? ExpectedTonnage { get; set; }

    public int? PlantNbr { get; set; }

    public CrateTypes? CrateType { get; set; }

    /// <summary>
    /// CrateNbr and BrokenCrateNbr are separate counts, and nothing here ties one to the other.
    /// </summary>
    public int? CrateNbr { get; set; }

    public int? BrokenCrateNbr { get; set; }

    public int? Density { get; set; }

    /// <summary>
    /// Booleans default to false, so an unset flag reads the same as an explicit no.
    /// </summary>
    public bool ZRP { get; set; }

    public bool MechanicalHarvesting { get; set; }

    public float? HarvestRate { get; set; }

    public DateTime? PlantingStartDate { get; set; }

    public DateTime? PlantingEndDate { get; set; }

    public float? PlantingRate { get; set; }

    public PlantingTypes? PlantingType { get; set; }

    public bool Interleaf { get; set; }

    /// <summary>
    /// Holds a value whatever Interleaf says, because nothing here links the two.
    /// </summary>
    public float? InterleafArea { get; set; }

    public SoilTypes? SoilType { get; set; }

    public string? CulturalPrecedents { get; set; }

    public PlotDestinations? Destination { get; set; }

    public bool Mulch { get; set; }

    /// <summary>
    /// Soil readings taken for this plot, one row per fetch.
    /// </summary>
    public ICollection<PlotSoilData>? PlotSoilDatas { get; set; }

    /// <summary>
    /// FarmId is a non-nullable int, so every plot needs a farm. If it is never set, it reads 0.
    /// </summary>
    [ForeignKey(nameof(Farm))]
    public int FarmId { get; set; }
    /// <summary>
    /// These navigations are not virtual, so lazy-loading proxies cannot fill them. They hold data
    /// only when a query includes them.
    /// </summary>
    public Farm Farm { get; set; }

    // Seed Variety
    [ForeignKey(nameof(Culture))]
    public int? CultureId { get; set; }
    public Culture Culture { get; set; }

    /// <summary>
    /// Both variety keys point at Variety. Each attribute pairs a key with its own navigation so
    /// the two relations stay apart, and the farm list's variety filter matches either one.
    /// </summary>
    [ForeignKey(nameof(ExpectedVariety))]
    public int? ExpectedVarietyId { get; set; }
    public Variety ExpectedVariety { get; set; }

    [ForeignKey(nameof(PlantedVariety))]
    public int? PlantedVarietyId { get; set; }
    public Variety PlantedVariety { get; set; }

    /// <summary>
    /// Nullable, so a plot may have no season, and it can point at one season at most.
    /// </summary>
    [ForeignKey(nameof(Season))]
    public int? SeasonId { get; set; }
    public Season Season { get; set; }

    [ForeignKey(nameof(Nursery))]
    public int? NurseryId { get; set; }
    public Nursery Nursery { get; set; }
}
