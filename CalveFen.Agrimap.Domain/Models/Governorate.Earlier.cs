/*
 * Top level of the location hierarchy. It is a named, coded area whose collection holds the
 * delegations that reference it.
 */
#nullable enable

using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Domain.Models
{
    public class Governorate : Model
    {
        public string Name { get; set; } = null!;
        public string Code { get; set; } = null!;


        public ICollection<Delegation>? Delegations { get; set; }



    }
}
