/*
 * Soil readings for one plot: the coordinates sampled, when they were fetched, and the raw data as
 * a string.
 */
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.ViewModels
{
    public class PlotSoilDataVM
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTime FetchedAt { get; set; }
        public string SoilData { get; set; }
        public int PlotId { get; set; }
    }
}
