/*
 * Variety contract. It does not extend the generic service and declares its own lookups, code
 * check and create/update/delete.
 */
using CalveFen.Agrimap.Domain.Models;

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
        /// Id excludes the record being edited; null checks all varieties.
        /// </summary>
        bool VerifyExistingCode(string code, int? id);
        Variety Create(Variety variety);
        Variety Update(Variety variety);
        bool Delete(int id);
    }
}
