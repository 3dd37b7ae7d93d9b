/*
 * Top level of the location hierarchy, owning its delegations.
 */
namespace CalveFen.Agrimap.Domain.Models;

public class Governorate : Core.Domain.Model
{
    public string? Name { get; set; }

    public string? Code { get; set; }

    public ICollection<Delegation>? Delegations { get; set; }
}
