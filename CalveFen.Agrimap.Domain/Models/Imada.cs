/*
 * An imada, the lowest location level; its non-nullable DelegationId ties it to one delegation.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models;

public class Imada : Core.Domain.Model
{
    public string Name { get; set; } = null!;

    public string? Code { get; set; }

    [ForeignKey(nameof(Delegation))]
    public int DelegationId { get; set; }
    public Delegation Delegation { get; set; }
}
