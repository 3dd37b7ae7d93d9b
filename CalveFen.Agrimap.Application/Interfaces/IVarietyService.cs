/*
 * Declares the variety contract as a standalone interface that does not extend IService. It
 * therefore lists its own create, read, update and delete methods alongside lookups by culture id,
 * culture code and variety code, and a code existence check.
 */
using CalveFen.Agrimap.Domain.Models;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Application.Interfaces
{
    public interface IVarietyService
    {
        IEnumerable<Variety> GetAll();
        Variety GetById(int id);

        IEnumerable<Variety> GetByCultureId(int id);

        IEnumerable<Variety> GetByCultureCode(string code);

        IEnumerable<Variety> GetByVarietyCode(string code);

        /// <summary>
        /// id is nullable, so the check can be made with or without an id.
        /// </summary>
        bool VerifyExistingCode(string code, int? id);

        Variety Create(Variety variety);
        Variety Update(Variety variety);

        bool Delete(int id);
    }
}
