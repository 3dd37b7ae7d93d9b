/*
 * Full farm detail: scalar farm fields, the current season's data, nested farmer, area and nursery
 * objects, and the farm's plots and water sources. FarmForPlotsListVM repeats this shape without
 * Plots, so a field added here may also need adding there.
 */
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.ViewModels
{
    public class FarmVM
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string? Latitude { get; set; }

        public string? Longitude { get; set; }

        public string? Overlay { get; set; }

        public string? MonitoringId { get; set; }

        public float? Area { get; set; }

        public string? Color { get; set; }

        public string? Description { get; set; }

        public Ownerships? LandOwnership { get; set; }

        /// <summary>
        /// Display the current active season
        /// </summary>
        public FarmSeasonDataVM? CurrentSeasonData { get; set; }

        public int FarmerId { get; set; }
        public FarmerVM Farmer { get; set; }

        public int? GovernorateId { get; set; }
        public GovernorateVM Governorate { get; set; }

        public int? DelegationId { get; set; }
        public DelegationVM Delegation { get; set; }

        public int? ImadaId { get; set; }
        public ImadaVM Imada { get; set; }

        public int? NurseryId { get; set; }
        /// <summary>
        /// Nursery uses the domain entity rather than a view model, so changes to that entity reach
        /// this shape directly.
        /// </summary>
        public Nursery Nursery { get; set; }

        /// <summary>
        /// Of the farm shapes here, only this one carries Plots; both list shapes leave them out.
        /// </summary>
        public ICollection<PlotVM> Plots { get; set; }

        public ICollection<WaterSourceVM> WaterSources { get; set; }
    }
}
