/*
 * Flattens a farm for list rows: farmer, governorate, delegation, imada and nursery each appear as
 * an id plus a nullable display string instead of nested objects, and no season, plot or
 * water-source data is carried.
 */
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.ViewModels
{
    public class FarmListVM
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

        public int FarmerId { get; set; }
        /// <summary>
        /// The id is non-nullable but the name is nullable, so a row can carry a farmer id with no
        /// name filled in.
        /// </summary>
        public string? FarmerName { get; set; }

        public int? GovernorateId { get; set; }
        public string? Governorate { get; set; }

        public int? DelegationId { get; set; }
        public string? Delegation { get; set; }

        public int? ImadaId { get; set; }
        public string? Imada { get; set; }

        public int? NurseryId { get; set; }
        public string? Nursery { get; set; }
    }
}
