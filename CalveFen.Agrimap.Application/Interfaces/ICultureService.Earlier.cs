/*
 * Service contract for cultures that adds a full listing to the generic service.
 */
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Interfaces
{
    public interface ICultureService:IService<Culture>
    {
        IEnumerable<Culture> GetAll();
    }
}
