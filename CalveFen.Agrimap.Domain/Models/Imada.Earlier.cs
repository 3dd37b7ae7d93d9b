/*
 * Lowest location level. It is a named, coded unit that must belong to exactly one delegation
 * through its non-nullable DelegationId.
 */
#nullable enable

using CalveFen.Core.Domain;
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models
{
    public class Imada : Model
    {
        public string Name { get; set; } = null!;
        public string Code { get; set; } = null!;

        [ForeignKey("Delegation")]
        public int DelegationId { get; set; }
        public Delegation Delegation { get; set; } = null!;



    }
}
