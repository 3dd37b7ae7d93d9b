using System;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace CalveFen.Core.Domain {
    /// <summary>
    /// Every operation throws NotSupportedException, so subclasses must hide each one with "new";
    /// these members are not virtual.
    /// </summary>
    public abstract class Repository<T>(DbContext context) : IRepository<T> where T : Model {
        protected readonly DbContext _context = context;

        /// <summary>
        /// Untyped filter and sort overload; items and start may be null.
        /// </summary>
        public IEnumerable<T> Find(object filter, object sort, int? items, int? start)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Expression overload, so a LINQ provider can translate the filter.
        /// </summary>
        public IEnumerable<T> Find(Expression<Func<T, bool>> filter, object sort, int? items, int? start)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<T> FindAll()
        {
            throw new NotSupportedException();
        }

        public T FindById(int id)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Unlike FindById, meant for reads where the entity is not tracked.
        /// </summary>
        public T FindByIdUntracked(int id)
        {
            throw new NotSupportedException();
        }

        public T Create(T model)
        {
            throw new NotSupportedException();
        }

        public T Update(T model)
        {
            throw new NotSupportedException();
        }

        public void Delete(int id)
        {
            throw new NotSupportedException();
        }
    }
}
