using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Interfaces
{
    /// <summary>
    /// The shared service contract for landing sites; nothing of its own.
    /// </summary>
    public interface ILandingSiteService : IService<LandingSite>
    {
    }
}
