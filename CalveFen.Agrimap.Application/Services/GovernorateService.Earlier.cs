/*
 * Lists governorates through the governorate repository taken from the shared Ctx; everything else
 * is inherited from the generic Service.
 */
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Agrimap.Domain.Repositories;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Services
{
    public class GovernorateService : Service<Governorate>, IGovernorateService
    {
        public IEnumerable<Governorate> GetAll()
        {
            return Ctx.Repository<IGovernorateRepository>().GetAll();
        }
    }

}
