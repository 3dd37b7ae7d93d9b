/*
 * Entity with a name and code that owns a collection of varieties, which has no initializer and
 * starts out null.
 */
#nullable enable

using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Domain.Models
{
    public class Culture : Model
    {

        public string Name { get; set; } = null!;
        public string Code { get; set; } = null!;


        public ICollection<Variety>? Varieties { get; set; }


    }
}
