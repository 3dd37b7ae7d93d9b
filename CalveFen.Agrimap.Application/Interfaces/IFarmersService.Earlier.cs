/*
 * Farmer service contract. It covers filtered and unfiltered listings that report a count, single
 * lookup, a scoped count, and a uniqueness check on the cin field.
 */
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Interfaces
{
    public interface IFarmersService : IService<Farmer>
    {
        IEnumerable<Farmer> GetFarmers(string EngineerId, List<int> regionsIds, FarmerFilter filter, out int count);
        IEnumerable<Farmer> GetFarmersList(out int count);
        Farmer GetFarmer(int Id);
        int FarmerCount(string EngineerId, List<int> regionsIds);
        /// <summary>
        /// Returns true when some farmer already holds cin; id excludes the record being edited,
        /// and null checks every farmer.
        /// </summary>
        bool VerifyExistingCin(string cin, int? id);
    }
}
