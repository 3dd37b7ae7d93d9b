/*
 * A water source on one farm, with a type and a flow rate.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models;

public class WaterSource : Core.Domain.Model
{
    public string? Name { get; set; }

    public WaterSourceTypes? Type { get; set; }

    /// <summary>
    /// Non-nullable, so an unset flow reads 0.
    /// </summary>
    public float WaterFlow { get; set; }

    [ForeignKey(nameof(Farm))]
    public int FarmId { get; set; }
    public Farm Farm { get; set; } = null!;
}
