using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Interfaces
{
    /// <summary>
    /// The shared service contract for collection centres; nothing of its own.
    /// </summary>
    public interface ICollectionCenterService : IService<CollectionCenter>
    {
    }
}
