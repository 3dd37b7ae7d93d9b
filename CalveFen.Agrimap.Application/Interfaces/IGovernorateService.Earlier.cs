/*
 * Governorate service contract that adds a full listing to the generic service.
 */
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Interfaces
{
    public interface IGovernorateService : IService<Governorate>
    {
        IEnumerable<Governorate> GetAll();
    }
}
