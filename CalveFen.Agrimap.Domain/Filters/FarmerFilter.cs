/*
 * Query criteria for farmers, adding name, location, engineer and status to shared paging.
 */
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.Domain.Filters;

public class FarmerFilter : BaseFilter
{
    public string? Name { get; set; }
    public int? RegionId { get; set; }
    public int? CollectionCenterId {  get; set; }
    public string? EngineerId { get; set; }
    public FarmerStatus? Status { get; set; }
}
