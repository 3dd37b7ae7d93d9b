/*
 * Entity with a name and code that farms and plots may reference.
 */
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Domain.Models
{
    public class Nursery : Model
    {
        public string Name { get; set; } = null!;
        public string Code { get; set; } = null!;
    }
}
