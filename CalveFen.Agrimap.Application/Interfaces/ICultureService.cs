/*
 * Declares the culture service contract: everything from IService<Culture> plus a GetAll method
 * that returns cultures as an IEnumerable.
 */
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Application.Interfaces
{
    public interface ICultureService : IService<Culture>
    {
        IEnumerable<Culture> GetAll();
    }
}
