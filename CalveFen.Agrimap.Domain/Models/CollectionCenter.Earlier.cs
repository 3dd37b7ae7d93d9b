/*
 * Entity with a name and a code that a farmer may optionally point to.
 */
#nullable enable

using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Domain.Models
{
    public class CollectionCenter : Model
    {

        public string Name { get; set; } = null!;
        public string Code { get; set; } = null!;



    }
}
