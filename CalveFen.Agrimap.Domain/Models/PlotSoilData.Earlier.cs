/*
 * Soil reading for one plot, holding coordinates as doubles, the time it was fetched, and the soil
 * data as a single required string.
 */
using CalveFen.Core.Domain;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models
{
    public class PlotSoilData : Model
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTime FetchedAt { get; set; }
        public string SoilData { get; set; } = null!;



        [ForeignKey("Plot")]
        public int PlotId { get; set; }
        public Plot Plot { get; set; } = null!;
    }

}
