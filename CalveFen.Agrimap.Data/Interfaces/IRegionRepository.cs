using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Data.Interfaces
{
    /// <summary>
    /// The shared repository contract for regions; nothing of its own.
    /// </summary>
    public interface IRegionRepository : IRepository<Region>
    {
    }
}
