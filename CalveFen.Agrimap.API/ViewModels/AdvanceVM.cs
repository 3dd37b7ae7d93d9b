/*
 * Holds an amount of a PaymentTypes kind tied to a farmer and a season by id, with an optional
 * date and the Season domain entity itself.
 */
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.ViewModels
{
    public class AdvanceVM
    {
        public PaymentTypes Type { get; set; }

        public float Amount { get; set; }

        public DateTime? Date { get; set; }

        public int FarmerId { get; set; }

        public int SeasonId { get; set; }
        public Season Season { get; set; }
    }
}
