/*
 * Shapes a farm for a plots listing: the same fields as FarmVM except the Plots collection, with
 * optional location, overlay, area and ownership, the current season's data, nested farmer and
 * area view models, and the farm's water sources.
 */
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.ViewModels
{
    public class FarmForPlotsListVM
    {
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Coordinates are nullable strings, so no numeric parsing or range check happens at this
        /// level.
        /// </summary>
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

        /// <summary>
        /// FarmerId is non-nullable, so every farm carries a farmer id, while the area and nursery
        /// ids below may be null.
        /// </summary>
        public int FarmerId { get; set; }
        public FarmerVM Farmer { get; set; }

        public int? GovernorateId { get; set; }
        public GovernorateVM Governorate { get; set; }

        public int? DelegationId { get; set; }
        public DelegationVM Delegation { get; set; }

        public int? ImadaId { get; set; }
        public ImadaVM Imada { get; set; }

        /// <summary>
        /// Nursery is the domain entity rather than a view model, unlike the neighbouring
        /// navigation properties.
        /// </summary>
        public int? NurseryId { get; set; }
        public Nursery Nursery { get; set; }

        public ICollection<WaterSourceVM> WaterSources { get; set; }
    }
}
