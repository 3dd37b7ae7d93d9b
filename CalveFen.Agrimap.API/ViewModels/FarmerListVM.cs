/*
 * Flattened farmer row for lists: landing site, collection center and region each come as a
 * nullable id plus a display string, and, unlike FarmerVM, no advances are carried.
 */
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.ViewModels
{
    public class FarmerListVM
    {
        public int Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// Computed on each read; a null part becomes empty, so FirstName "Sam" with a null
        /// LastName gives "Sam " and two nulls give a single space.
        /// </summary>
        public string FullName { get { return (FirstName ?? "") + " " + (LastName ?? ""); } }

        public string CIN { get; set; }

        public string Phone1 { get; set; }

        public string Phone2 { get; set; }

        public string Address { get; set; }

        public string Email { get; set; }

        public string TaxCode { get; set; }

        public string? RefErp { get; set; }

        public string? Company { get; set; }

        public FarmerStatus? Status { get; set; }

        public string AssignedEngineerName { get; set; }

        public string AssignedEngineerId { get; set; }

        public PaymentTypes? PaymentType { get; set; }

        /// <summary>
        /// ContractSigned is a plain bool, so it reads false whenever it was never set.
        /// </summary>
        public bool ContractSigned { get; set; }

        public string? Latitude { get; set; }

        public string? Longitude { get; set; }

        public int? LandingSiteId { get; set; }

        public string? LandingSite { get; set; }

        public int? CollectionCenterId { get; set; }

        public string? CollectionCenter { get; set; }

        public int? RegionId { get; set; }

        public string? Region { get; set; }
    }
}
