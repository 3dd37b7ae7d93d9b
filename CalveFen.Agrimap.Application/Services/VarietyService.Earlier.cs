/*
 * Variety operations on Ctx through the variety repository. Culture and code lookups return Entity
 * Framework queries, so filtering runs in the database when the caller enumerates them, not when
 * the method returns. Create, Update and Delete each commit immediately with SaveChanges, so every
 * call is its own unit of work.
 */
using Microsoft.EntityFrameworkCore;
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Agrimap.Domain.Repositories;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Services
{
    public partial class VarietyService : IVarietyService
    {
        public IEnumerable<Variety> GetAll()
        {
            return Ctx.Repository<IVarietyRepository>().GetAll();
        }

        public Variety GetById(int id)
        {
            return Ctx.Repository<IVarietyRepository>().Get(id);
        }

        /// <summary>
        /// Includes each variety's culture; an unknown id yields an empty sequence, not null.
        /// </summary>
        public IEnumerable<Variety> GetByCultureId(int id)
        {
            return Ctx.Repository<IVarietyRepository>().Query()
                .Include(v => v.Culture)
                .Where(v => v.CultureId == id);
        }

        /// <summary>
        /// Filters on the related culture's code, and the Include makes that culture available on
        /// each result.
        /// </summary>
        public IEnumerable<Variety> GetByCultureCode(string code)
        {
            return Ctx.Repository<IVarietyRepository>().Query()
                .Include(v => v.Culture)
                .Where(v => v.Culture.Code == code);
        }

        public IEnumerable<Variety> GetByVarietyCode(string code)
        {
            return Ctx.Repository<IVarietyRepository>().Query().Where(v => v.Code == code);
        }

        /// <summary>
        /// Example: code "A1" with id 3 is true only when a variety other than 3 has code "A1".
        /// </summary>
        public bool VerifyExistingCode(string code, int? id)
        {
            return Ctx.Repository<IVarietyRepository>().Query().Any(v => v.Code == code && (id == null || v.Id != id));
        }

        public Variety Create(Variety variety)
        {
            if (variety == null)
                throw new ArgumentNullException("variety");

            Ctx.Repository<IVarietyRepository>().Create(variety);
            Ctx.SaveChanges();
            // Returns the same instance that was passed in.
            return variety;
        }

        public Variety Update(Variety variety)
        {
            if (variety == null)
                throw new ArgumentNullException("variety");

            Ctx.Repository<IVarietyRepository>().Update(variety);
            Ctx.SaveChanges();
            return variety;
        }

        public bool Delete(int id)
        {
            // A missing id returns false without touching the database further; otherwise it
            // deletes, commits and returns true.
            var variety = Ctx.Repository<IVarietyRepository>().Get(id);
            if (variety == null)
                return false;

            Ctx.Repository<IVarietyRepository>().Delete(variety);
            Ctx.SaveChanges();
            return true;
        }
    }
}
