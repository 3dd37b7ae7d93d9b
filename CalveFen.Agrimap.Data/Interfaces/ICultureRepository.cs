/*
 * Adds a GetAll call for Culture records to the generic repository contract.
 */
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Data.Interfaces
{
    public interface ICultureRepository : IRepository<Culture>
    {
        IEnumerable<Culture> GetAll();
    }
}
