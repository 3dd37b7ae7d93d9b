/*
 * A named, coded collection center that farmers can reference by id.
 */
namespace CalveFen.Agrimap.Domain.Models;

public class CollectionCenter : Core.Domain.Model
{
    public string? Name { get; set; }
    public string? Code { get; set; }
    public DateTime? DeletedAt { get; set; }
}
