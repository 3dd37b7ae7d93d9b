/*
 * Declares the governorate service contract: IService<Governorate> plus a GetAll method returning
 * an IEnumerable.
 */
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Application.Interfaces
{
    public interface IGovernorateService : IService<Governorate>
    {
        IEnumerable<Governorate> GetAll();

    }
}
