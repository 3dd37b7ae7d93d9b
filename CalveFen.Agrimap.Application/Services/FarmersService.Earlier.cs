/*
 * Farmer operations that pass lookups, filtered listings and counts to the farmer repository
 * obtained from the shared Ctx. The cin check is built here as a query, so it runs as a single
 * existence test.
 */
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Agrimap.Domain.Repositories;
using CalveFen.Core.Domain;
using System.Linq;

namespace CalveFen.Agrimap.Application.Services
{
    public class FarmersService : Service<Farmer>, IFarmersService
    {


        public Farmer GetFarmer(int Id)
        {
            return Ctx.Repository<IFarmerRepository>().GetById(Id);
        }

        public IEnumerable<Farmer> GetFarmers(string EngineerId, List<int> regionsIds, FarmerFilter filter, out int count)
        {
            return Ctx.Repository<IFarmerRepository>().GetFarmers(EngineerId, regionsIds, filter, out count);
        }

        public IEnumerable<Farmer> GetFarmersList(out int count)
        {
            return Ctx.Repository<IFarmerRepository>().GetFarmersList(out count);
        }

        public int FarmerCount(string EngineerId, List<int> regionsIds)
        {
            return Ctx.Repository<IFarmerRepository>().FarmerCount(EngineerId, regionsIds);
        }

        /// <summary>
        /// Example: with cin "X" and id 5, the result is true only if a farmer other than 5 has cin
        /// "X"; with id null, any farmer with "X" counts.
        /// </summary>
        public bool VerifyExistingCin(string cin, int? id)
        {
            // Compared as given, as the number is stored, slashes included.
            return Ctx.Repository<IFarmerRepository>().Query().Any(f => f.Cin == cin && (id == null || f.Id != id));
        }

    }
}
