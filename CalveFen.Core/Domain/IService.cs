/*
 * Service contract for Model types, mirroring the repository's operations under Get names.
 */
using System.Collections.Generic;

namespace CalveFen.Core.Domain {
    public interface IService<T> where T : Model {
        IEnumerable<T> GetAll();
        T Create(T model);
        T GetById(int id);
        T GetByIdUntracked(int id);
        T Update(T model);
        void Delete(int id);
    }
}
