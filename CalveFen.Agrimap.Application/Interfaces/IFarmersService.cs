/*
 * Declares the farmer service contract over IService<Farmer>. It adds filtered and unfiltered
 * listings with an out count, a lookup by id, a count scoped by engineer and regions, and a CIN
 * existence check.
 */
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Application.Interfaces
{
    public interface IFarmersService : IService<Farmer>
    {
        IEnumerable<Farmer> GetFarmers(string EngineerId, List<int> regionsIds, FarmerFilter filter, out int count);
        IEnumerable<Farmer> GetFarmersList(out int count);
        Farmer GetFarmer(int Id);
        /// <summary>
        /// Returns only a count, unlike GetFarmers, and takes no filter.
        /// </summary>
        int FarmerCount(string EngineerId, List<int> regionsIds);
        /// <summary>
        /// id is nullable, so the check can be made with or without an id.
        /// </summary>
        bool VerifyExistingCin(string cin, int? id);
    }
}
