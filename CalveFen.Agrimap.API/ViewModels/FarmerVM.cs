/*
 * Detailed farmer view with contact, tax and status fields, a computed full name, the farmer's
 * advances as AdvanceVM items, and landing site, collection center and region each given as a
 * nullable id next to the domain entity.
 */
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.ViewModels
{
    public class FarmerVM
    {
        public int Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// Same rule as FarmerListVM: null name parts become empty strings and one space always
        /// separates them, so a missing last name leaves a trailing space.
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
        public bool ContractSigned { get; set; }

        public string? Latitude { get; set; }

        public string? Longitude { get; set; }

        public ICollection<AdvanceVM> Advances { get; set; }

        public int? LandingSiteId { get; set; }

        public LandingSite LandingSite { get; set; }

        public int? CollectionCenterId { get; set; }

        public CollectionCenter CollectionCenter { get; set; }

        public int? RegionId { get; set; }

        public Region Region { get; set; }
    }
}
