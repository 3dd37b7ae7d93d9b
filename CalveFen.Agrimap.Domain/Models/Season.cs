/*
 * A labelled date range; IsCurrent is stored, not derived from the dates.
 */
namespace CalveFen.Agrimap.Domain.Models;

public class Season : Core.Domain.Model
{
    public string Label { get; set; } = null!;

    public DateTime StartDate { get; set; }

    public DateTime EndDate { get; set; }

    public bool IsCurrent { get; set; }
}
