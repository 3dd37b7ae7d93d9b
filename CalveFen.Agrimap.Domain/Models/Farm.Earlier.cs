/*
 * Entity for a farm owned by one required farmer. It has optional links to a governorate,
 * delegation, imada and nursery, and child collections of plots, water sources and per-season
 * records.
 */
#nullable enable

using CalveFen.Core.Domain;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models
{
    public class Farm : Model
    {

        public string Name { get; set; } = null!;

        /// <summary>
        /// Coordinates are stored as text, not numbers, and either may be null.
        /// </summary>
        public string? Latitude { get; set; }
        public string? Longitude { get; set; }
        public string? Overlay { get; set; }

        public string? MonitoringId { get; set; }


        public float? Area { get; set; }
        public string? Color { get; set; }

        public string? Description { get; set; }

        public Ownerships? LandOwnership { get; set; }


        [ForeignKey("Farmer")]
        public int FarmerId { get; set; }
        public Farmer Farmer { get; set; } = null!;

        /// <summary>
        /// The three location keys are independent nullable columns, and nothing here checks that
        /// the imada belongs to the delegation or that the delegation belongs to the governorate.
        /// </summary>
        [ForeignKey("Governorate")]
        public int? GovernorateId { get; set; }
        public Governorate? Governorate { get; set; }

        [ForeignKey("Delegation")]
        public int? DelegationId { get; set; }
        public Delegation? Delegation { get; set; }

        [ForeignKey("Imada")]
        public int? ImadaId { get; set; }
        public Imada? Imada { get; set; }











        [ForeignKey("Nursery")]

        public int? NurseryId { get; set; }
        public Nursery? Nursery { get; set; }


        public ICollection<Plot>? Plots { get; set; }


        public ICollection<WaterSource>? WaterSources { get; set; }


        public ICollection<FarmSeasonData>? FarmSeasonData { get; set; }


    }
}
