/*
 * Declares farmer data access beyond IRepository<Farmer>: scoped, filtered listings with a count,
 * lookup, counting and a CIN check.
 */
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Data.Interfaces
{
    public interface IFarmersRepository : IRepository<Farmer>
    {
        IEnumerable<Farmer> GetFarmers(string EngineerId, List<int> regionsIds, FarmerFilter filter, out int count);
        IEnumerable<Farmer> GetFarmersList(out int count);
        Farmer GetFarmer(int Id);
        /// <summary>
        /// Takes the same engineer and region scope as GetFarmers, without a filter.
        /// </summary>
        int FarmerCount(string EngineerId, List<int> regionsIds);
        bool VerifyExistingCin(string cin, int? id);
    }
}
