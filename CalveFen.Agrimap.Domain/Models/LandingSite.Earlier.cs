/*
 * Entity with a name and code that a farmer may optionally reference.
 */
#nullable enable

using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Domain.Models
{
    public class LandingSite : Model
    {

        public string Name { get; set; } = null!;
        public string Code { get; set; } = null!;



    }
}
