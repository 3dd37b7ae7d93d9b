/*
 * Declares the farm service contract on top of IService<Farm>. It adds a filtered and an
 * unfiltered listing, each reporting a count through an out parameter, plus a single-farm lookup
 * and its own Update.
 */
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Application.Interfaces
{
    public interface IFarmService : IService<Farm>
    {
        /// <summary>
        /// The count out parameter is filled alongside the returned sequence, so callers get both
        /// from one call.
        /// </summary>
        IEnumerable<Farm> GetFarms(string EngineerId, List<int> regionsIds, FarmFilter filter, out int count);
        IEnumerable<Farm> GetFarmsList(out int count);
        Farm GetFarm(int id);
        /// <summary>
        /// The new modifier hides an Update inherited through IService&lt;Farm&gt;, so calls made
        /// through an IFarmService reference bind to this declaration.
        /// </summary>
        new Farm Update(Farm farm);
    }
}
