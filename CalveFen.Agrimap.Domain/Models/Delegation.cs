/*
 * A delegation, the level between a governorate and its imadas in the location hierarchy.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models;

public class Delegation : Core.Domain.Model
{
    public string? Name { get; set; }

    public string? Code { get; set; }

    /// <summary>
    /// Non-nullable, so each delegation belongs to one governorate.
    /// </summary>
    [ForeignKey(nameof(Governorate))]
    public int GovernorateId { get; set; }
    public Governorate Governorate { get; set; } = null!;

    public ICollection<Imada>? Imadas { get; set; }
}
