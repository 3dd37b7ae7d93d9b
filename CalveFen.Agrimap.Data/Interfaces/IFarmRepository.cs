/*
 * Declares farm data access on top of IRepository<Farm>, with filtered and plain listings, single
 * lookup and update.
 */
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Data.Interfaces
{
    public interface IFarmRepository : IRepository<Farm>
    {
        /// <summary>
        /// The out count gives callers a total alongside the returned sequence.
        /// </summary>
        IEnumerable<Farm> GetFarms(string EngineerId, List<int> regionsIds, FarmFilter filter, out int count);
        IEnumerable<Farm> GetFarmsList(out int count);
        Farm GetFarm(int Id);
        Farm Update(Farm farm);
    }
}
