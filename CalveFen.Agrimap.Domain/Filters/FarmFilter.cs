/*
 * Query criteria for farms; every criterion is nullable, so callers can leave any of them unset.
 */
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.Domain.Filters;

public class FarmFilter : BaseFilter
{
    public int? FarmId { get; set; }
    public int? FarmerId { get; set; }
    public int? CultureId { get; set; }
    public int? VarietyId {  get; set; }
    public Ownerships? LandOwnership { get; set; }
    public int? GovernorateId { get; set; }
    public int? DelegationId { get; set; }
    public int? ImadaId { get; set; }
    public int? RegionId { get; set; }
    public int? CollectionCenterId { get; set; }
    /// <summary>
    /// A string, the same type as AssignedEngineerId on Farmer and FarmSeasonData.
    /// </summary>
    public string? EngineerId { get; set; }
}
