/*
 * Entity for an amount tied to one farmer and one season. Both integer keys are non-nullable, so
 * every advance needs a farmer and a season.
 */
#nullable enable

using CalveFen.Core.Domain;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models
{
    public class Advance : Model
    {
        public PaymentTypes? Type { get; set; }

        public float Amount { get; set; }

        public DateTime? Date { get; set; }

        [ForeignKey("Farmer")]

        public int FarmerId { get; set; }
        public Farmer Farmer { get; set; } = null!;

        [ForeignKey("Season")]

        public int SeasonId { get; set; }
        public Season Season { get; set; } = null!;
    }

}
