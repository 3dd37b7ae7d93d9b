/*
 * Per-season counts of crates and trays for one farm, with the engineer assigned for that season.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models;

public class FarmSeasonData : Core.Domain.Model
{
    public int? ReceivedCrates { get; set; }

    public int? BrokenCrates { get; set; }

    public int? ReceivedTrays { get; set; }

    public int? NonCompliantTrays { get; set; }

    /// <summary>
    /// The engineer's name is stored next to the string id, with no navigation to an engineer
    /// entity.
    /// </summary>
    public string? AssignedEngineerName { get; set; }

    public string? AssignedEngineerId { get; set; }

    [ForeignKey(nameof(Farm))]
    public int FarmId { get; set; }
    public Farm Farm { get; set; } = null!;

    [ForeignKey(nameof(Season))]
    public int SeasonId { get; set; }
    public Season Season { get; set; } = null!;
}
