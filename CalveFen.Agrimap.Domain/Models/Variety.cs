/*
 * A variety within one culture, with expected sowing, harvest and tonnage figures.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models;

public class Variety : Core.Domain.Model
{
    public string? Name { get; set; }

    public string? Code { get; set; }

    public DateTime? ExpectedHarvestDate { get; set; }

    public DateTime? ExpectedSowingDate { get; set; }

    public float? ExpectedTonnage { get; set; }

    public string? RefErp { get; set; }

    public float? HeatRequirement { get; set; }

    /// <summary>
    /// A free string, not a link to Region entities.
    /// </summary>
    public string? SuitableRegions { get; set; }

    /// <summary>
    /// Non-nullable, so each variety belongs to one culture; Culture.Varieties is the other side.
    /// </summary>
    [ForeignKey(nameof(Culture))]
    public int CultureId { get; set; }
    public Culture Culture { get; set; }
}
