using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Data.Interfaces
{
    /// <summary>
    /// The shared repository contract for landing sites; nothing of its own.
    /// </summary>
    public interface ILandingSiteRepository : IRepository<LandingSite>
    {
    }
}
