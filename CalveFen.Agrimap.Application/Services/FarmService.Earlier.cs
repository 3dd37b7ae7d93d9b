/*
 * Farm operations built on the shared Ctx. Listing and counting calls pass straight through to the
 * farm repository, which fills the out count. Single-farm reads build an Entity Framework query
 * with eager loading, so callers get related entities without further queries. Update writes
 * through the generic repository, commits, and then reads the farm back.
 */
using Microsoft.EntityFrameworkCore;
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Agrimap.Domain.Repositories;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Services
{
    public class FarmService : Service<Farm>, IFarmService
    {
        /// <summary>
        /// Eager-loads culture, variety, farmer, boundaries, water resource and regulations;
        /// returns null when no farm has this id.
        /// </summary>
        public Farm GetFarm(int Id)
        {
            return Ctx.Repository<IFarmRepository>().Query()
                .Include(f => f.Culture)
                .Include(f => f.Variety)
                .Include(f => f.Farmer)
                .Include(f => f.Boundaries)
                .Include(f => f.WaterResource)
                .Include(f => f.Regulations)
                .FirstOrDefault(f => f.Id == Id);
        }

        public IEnumerable<Farm> GetFarms(string EngineerId, List<int> regionsIds, FarmFilter filter, out int count)
        {
            return Ctx.Repository<IFarmRepository>().GetFarms(EngineerId, regionsIds, filter, out count);
        }

        public IEnumerable<Farm> GetFarmsList(out int count)
        {
            return Ctx.Repository<IFarmRepository>().GetFarmsList(out count);
        }

        public Farm Update(Farm farm)
        {

            // Rejects null before anything is tracked or saved.
            if (farm == null)
                throw new ArgumentNullException("farm");

            Repository(Ctx).Update(farm);
            // Commits before the reload, so the query below runs against the saved row.
            Ctx.SaveChanges();
            // Reloads with the same related entities as GetFarm except Boundaries; the result is
            // null if no row with farm.Id exists.
            return Ctx.Repository<IFarmRepository>().Query()
                    .Include(f => f.Culture)
                    .Include(f => f.Variety)
                    .Include(f => f.Farmer)
                    .Include(f => f.WaterResource)
                    .Include(f => f.Regulations)
                    .FirstOrDefault(f => f.Id == farm.Id);
        }

        
    }
}
