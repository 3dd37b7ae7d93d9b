/*
 * A farmer's identity, contacts, status, payment type and assignments, plus audit fields recording
 * who created and last updated the record. Farms and advances point back to the farmer by
 * FarmerId; landing site, collection center and region are optional links.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models;

public class Farmer : Core.Domain.Model
{
    public string FirstName { get; set; } = null!;

    public string LastName { get; set; } = null!;

    /// <summary>
    /// Computed on each read with one space between the names, e.g. "A" and "B" give "A B"; a null
    /// LastName gives "A ".
    /// </summary>
    public string FullName => FirstName + " " + LastName;

    public string? CIN { get; set; }

    public string? Phone1 { get; set; }

    public string? Phone2 { get; set; }

    public string? Address { get; set; }

    public string? Email { get; set; }

    public string? TaxCode { get; set; }

    public string? RefErp { get; set; }

    public string? Company { get; set; }

    public FarmerStatus? Status { get; set; }

    public string? AssignedEngineerName { get; set; }

    public string? AssignedEngineerId { get; set; }

    public PaymentTypes? PaymentType { get; set; }

    public ICollection<Farm>? Farms { get; set; }

    public ICollection<Advance>? Advances { get; set; }

    public bool ContractSigned { get; set; }

    [ForeignKey(nameof(LandingSite))]
    public int? LandingSiteId { get; set; }
    public LandingSite? LandingSite { get; set; }

    [ForeignKey(nameof(CollectionCenter))]
    public int? CollectionCenterId { get; set; }
    public CollectionCenter? CollectionCenter { get; set; }

    [ForeignKey(nameof(Region))]
    public int? RegionId { get; set; }
    public Region? Region { get; set; }

    /// <summary>
    /// Each audit step stores the user's id and name as plain strings, with no link to a user
    /// entity.
    /// </summary>
    public DateTime? CreationDate { get; set; }
    public string? CreationUserId { get; set; }
    public string? CreationUserName { get; set; }
    public DateTime? LastUpdateDate { get; set; }
    public string? LastUpdateUserId { get; set; }
    public string? LastUpdateUserName { get; set; }
    public DateTime? DeletedAt { get; set; }
}
