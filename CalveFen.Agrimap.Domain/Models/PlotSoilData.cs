/*
 * Soil data fetched for a point on one plot, stored as a single required string with the fetch
 * time.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models;

public class PlotSoilData : Core.Domain.Model
{
    public double Latitude { get; set; }

    public double Longitude { get; set; }

    public DateTime FetchedAt { get; set; }

    public string SoilData { get; set; } = null!;

    [ForeignKey(nameof(Plot))]
    public int PlotId { get; set; }
    public Plot Plot { get; set; } = null!;
}
