/*
 * Middle level of the location hierarchy. Each delegation belongs to one governorate through a
 * non-nullable key and may list the imadas that reference it.
 */
#nullable enable

using CalveFen.Core.Domain;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace CalveFen.Agrimap.Domain.Models
{
    public class Delegation : Model
    {
        public string Name { get; set; } = null!;
        public string Code { get; set; } = null!;

        [ForeignKey("Governorate")]
        public int GovernorateId { get; set; }
        public Governorate Governorate { get; set; } = null!;

        public ICollection<Imada>? Imadas { get; set; }



    }
}
