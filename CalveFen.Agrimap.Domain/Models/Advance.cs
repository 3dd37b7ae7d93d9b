/*
 * A payment amount made to one farmer in one season.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models;

public class Advance : Core.Domain.Model
{
    public PaymentTypes? Type { get; set; }

    public float Amount { get; set; }

    public DateTime? Date { get; set; }

    /// <summary>
    /// Both FarmerId and SeasonId are non-nullable, so every advance needs a farmer and a season.
    /// </summary>
    [ForeignKey(nameof(Farmer))]
    public int FarmerId { get; set; }
    public Farmer Farmer { get; set; } = null!;

    [ForeignKey(nameof(Season))]
    public int SeasonId { get; set; }
    public Season Season { get; set; } = null!;
}
