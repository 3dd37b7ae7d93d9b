/*
 * Lists cultures through the culture repository taken from the shared Ctx; every other operation
 * comes from the generic Service base.
 */
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Agrimap.Domain.Repositories;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Services
{
    public class CultureService : Service<Culture>, ICultureService
    {

        public IEnumerable<Culture> GetAll()
        {
            return Ctx.Repository<ICultureRepository>().GetAll();
        }
    }
}
