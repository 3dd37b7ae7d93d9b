/*
 * A crop culture with a code, owning the varieties that reference it.
 */
namespace CalveFen.Agrimap.Domain.Models;

public class Culture : Core.Domain.Model
{
    public string? Name { get; set; }

    public string? Code { get; set; }

    public ICollection<Variety>? Varieties { get; set; }

    public DateTime? DeletedAt { get; set; }
}
