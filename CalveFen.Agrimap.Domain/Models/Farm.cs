/*
 * A farmer's farm with its location, map data and child records. It points to its farmer by a
 * required id and to governorate, delegation, imada and nursery by optional ids. It also holds
 * collections of plots, water sources and per-season data.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models;

public class Farm : Core.Domain.Model
{
    /// <summary>
    /// Starts Plots and FarmSeasonData as empty sets so items can be added at once; WaterSources is
    /// left null.
    /// </summary>
    public Farm()
    {
        Plots = new HashSet<Plot>();
        FarmSeasonData = new HashSet<FarmSeasonData>();
    }
    public string Name { get; set; } = null!;

    /// <summary>
    /// Coordinates are kept as strings, unlike the double coordinates on PlotSoilData.
    /// </summary>
    public string? Latitude { get; set; }

    public string? Longitude { get; set; }

    public string? Overlay { get; set; }

    public string? MonitoringId { get; set; }

    public float? Area { get; set; }

    public string? Color { get; set; }

    public string? Description { get; set; }

    public Ownerships? LandOwnership { get; set; }

    public bool Active { get; set; }

    public DateTime? DeletedAt { get; set; }

    [ForeignKey(nameof(Farmer))]
    public int FarmerId { get; set; }
    public Farmer Farmer { get; set; } = null!;

    [ForeignKey(nameof(Governorate))]
    public int? GovernorateId { get; set; }
    public Governorate? Governorate { get; set; }

    [ForeignKey(nameof(Delegation))]
    public int? DelegationId { get; set; }
    public Delegation? Delegation { get; set; }

    [ForeignKey(nameof(Imada))]
    public int? ImadaId { get; set; }
    public Imada? Imada { get; set; }

    [ForeignKey(nameof(Nursery))]
    public int? NurseryId { get; set; }
    public Nursery? Nursery { get; set; }

    public ICollection<Plot> Plots { get; set; }
    public ICollection<WaterSource>? WaterSources { get; set; }
    public ICollection<FarmSeasonData>? FarmSeasonData { get; set; }
}
