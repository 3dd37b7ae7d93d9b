/*
 * Reads and writes Variety rows through one GeolocContext: queries return filtered sets, some with
 * the related Culture loaded, while Create, Update and Delete each save immediately.
 */
using Microsoft.EntityFrameworkCore;
using CalveFen.Agrimap.Data.Contexts;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.Data.Repositories
{
    public class VarietyRepository : IVarietyRepository
    {

        private readonly GeolocContext _ctx;

        public VarietyRepository(GeolocContext ctx)
        {
            _ctx = ctx;
        }

        /// <summary>
        /// The query is returned unexecuted, so it hits the database each time the caller
        /// enumerates it.
        /// </summary>
        public IEnumerable<Variety> GetAll()
        {
            return _ctx.Varieties
                .Include(v => v.Culture);
        }

        public Variety GetById(int id)
        {
            // Yields null when no variety has this id.
            return _ctx.Varieties.Where(s => s.Id == id)
                .Include(v => v.Culture)
                .FirstOrDefault();
        }

        public IEnumerable<Variety> GetByCultureId(int id)
        {
            // Culture stays unloaded here, unlike GetAll and GetById.
            return _ctx.Varieties.Where(v => v.CultureId == id);
        }

        public IEnumerable<Variety> GetByVarietyCode(string code)
        {
            return _ctx.Varieties.Where(v => v.Code == code);
        }

        public IEnumerable<Variety> GetByCultureCode(string code)
        {
            return _ctx.Varieties.Where(v => v.Culture.Code == code);
        }

        /// <summary>
        /// With an id, e.g. 5 while editing variety 5, that row's own code is ignored; without one,
        /// any row with the code counts as existing.
        /// </summary>
        public bool VerifyExistingCode(string code, int? id)
        {
            if(id != null)
                return _ctx.Varieties.Where(s => s.Code == code && s.Id != id).Any();
            
            return _ctx.Varieties.Where(s => s.Code == code).Any();
        }

        public Variety Create(Variety variety)
        {
            _ctx.Varieties.Add(variety);
            _ctx.SaveChanges();
            return variety;
        }

        public Variety Update(Variety variety)
        {
            _ctx.Attach(variety);
            // Update marks every property modified, so SaveChanges writes all columns.
            _ctx.Varieties.Update(variety);
            _ctx.SaveChanges();

            return variety;
        }

        public bool Delete(int id)
        {
            var entity = _ctx.Varieties.Find(id);
            // A missing id reports false rather than throwing.
            if (entity == null)
            {
                return false;
            }

            _ctx.Varieties.Remove(entity);
            _ctx.SaveChanges();

            return true;
        }
    }
}
