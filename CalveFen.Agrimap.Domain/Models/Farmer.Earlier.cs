/*
 * Entity for a farmer with identity, contact, payment and audit fields. A farmer owns farms and
 * advances and may link to a landing site, a collection center and a region. FullName is computed
 * on every read and has no setter, so it cannot be assigned.
 */
#nullable enable

using CalveFen.Core.Domain;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models
{
    public class Farmer : Model
    {
        public string FirstName { get; set; } = null!;
        public string LastName { get; set; } = null!;
        public string? CIN { get; set; } = null!;
        public string? Phone1 { get; set; }
        public string? Phone2 { get; set; }
        public string? Address { get; set; }
        public string? Email { get; set; } = null;
        public string? TaxCode { get; set; } = null!;

        public string? RefErp { get; set; } = null!;

        public string? Company { get; set; }


        public FarmerStatus? Status { get; set; }

        public string? AssignedEngineerName { get; set; } = null!;
        public string? AssignedEngineerId { get; set; } = null!;

        public PaymentTypes? PaymentType { get; set; }

        public bool ContractSigned { get; set; } = false;


        /// <summary>
        /// These audit fields record when and by whom the farmer was created and last changed.
        /// Nothing in this class sets them.
        /// </summary>
        public DateTime? CreationDate { get; set; }
        public string? CreationUserId { get; set; }
        public string? CreationUserName { get; set; }
        public DateTime? LastUpdateDate { get; set; }
        public string? LastUpdateUserId { get; set; }
        public string? LastUpdateUserName { get; set; }


        /// <summary>
        /// Joins FirstName and LastName with one space, so "Jean" and "Dupont" give "Jean Dupont".
        /// If LastName is empty, the result ends with a trailing space.
        /// </summary>
        public string FullName
        {
            get => $"{FirstName} {LastName}";
        }


        public ICollection<Farm>? Farms { get; set; }
        public ICollection<Advance>? Advances { get; set; }





        /// <summary>
        /// Each of these three links is optional, since its key is a nullable int.
        /// </summary>
        [ForeignKey("LandingSite")]
        public int? LandingSiteId { get; set; }
        public LandingSite? LandingSite { get; set; }

        [ForeignKey("CollectionCenter")]
        public int? CollectionCenterId { get; set; }
        public CollectionCenter? CollectionCenter { get; set; }

        [ForeignKey("Region")]
        public int? RegionId { get; set; }
        public Region? Region { get; set; }









    }
}
