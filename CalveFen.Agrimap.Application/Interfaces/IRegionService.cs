using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Interfaces
{
    /// <summary>
    /// The shared service contract for regions; nothing of its own.
    /// </summary>
    public interface IRegionService : IService<Region>
    {
    }
}
