/*
 * Data access contract for Model types: both Find forms filter, sort and page, and the untracked
 * lookup returns an entity the context does not follow.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace CalveFen.Core.Domain {
    public interface IRepository<T> where T : Model {
        IEnumerable<T> Find(object filter, object sort, int? items, int? start);
        IEnumerable<T> Find(Expression<System.Func<T, bool>> filter, object sort, int? items, int? start);
        IEnumerable<T> FindAll();
        T Create(T model);
        T FindById(int id);
        T FindByIdUntracked(int id);
        T Update(T model);
        void Delete(int id);
    }
}
