/*
 * Farm service contract. Listing methods return the matching farms and put a total in the out
 * count. GetFarm loads a single farm, and Update saves a farm and returns it.
 */
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Interfaces
{
    public interface IFarmService : IService<Farm>
    {
        IEnumerable<Farm> GetFarms(string EngineerId, List<int> regionsIds, FarmFilter filter, out int count);
        IEnumerable<Farm> GetFarmsList(out int count);
        Farm GetFarm(int id);

        Farm Update(Farm farm);
    }
}
