/*
 * Implements IRepository over an EF Core DbContext. The object-based Find turns a filter object
 * into an equality predicate and hands it to the expression-based Find, which adds ordering and
 * paging and runs the query. Each write calls SaveChanges on the shared context at once, so it
 * commits on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace CalveFen.Core.Domain {
    /// <summary>
    /// Generic data access over the context's set of T, saving at once; subclasses add their own
    /// queries. These members are not virtual.
    /// </summary>
    public abstract class Repository<T>(DbContext context) : IRepository<T> where T : Model {
        protected readonly DbContext _context = context;

        public IEnumerable<T> Find(object filter, object sort, int? items, int? start)
        {
            // Keeps the rows whose columns equal each non-null property of the filter object.
            var row = Expression.Parameter(typeof(T));
            Expression body = Expression.Constant(true);
            // A null filter has no properties, so the predicate stays true and every row matches.
            // For example, new { Name = "a", Age = (int?)null } gives row => true && row.Name ==
            // "a".
            foreach (var property in filter?.GetType().GetProperties() ?? [])
            {
                var value = property.GetValue(filter);
                if (value == null) continue;
                // Each filter property must name a property of T, and its value must fit that
                // column's type; otherwise building the expression throws.
                var column = Expression.Property(row, property.Name);
                body = Expression.AndAlso(body, Expression.Equal(column, Expression.Constant(value, column.Type)));
            }
            return Find(Expression.Lambda<Func<T, bool>>(body, row), sort, items, start);
        }
        
        public IEnumerable<T> Find(Expression<Func<T, bool>> filter, object sort, int? items, int? start)
        {
            var query = _context.Set<T>().Where(filter);
            // Sorts ascending only, by the column named by sort's string form.
            if (sort != null) query = query.OrderBy(x => EF.Property<object>(x, sort.ToString()));
            // Skip runs before Take, so start is an offset and items is a page size: start 20 with
            // items 10 gives rows 21 to 30.
            if (start.HasValue) query = query.Skip(start.Value);
            if (items.HasValue) query = query.Take(items.Value);
            return query.ToList();
        }

        public IEnumerable<T> FindAll()
        {
            return _context.Set<T>().ToList();
        }

        public T FindById(int id)
        {
            // Returns an entity the context already tracks without querying, and the result is
            // tracked.
            return _context.Set<T>().Find(id);
        }
        
        public T FindByIdUntracked(int id)
        {
            // Always queries the store; the result is untracked, and null when no row has that Id.
            return _context.Set<T>().AsNoTracking().FirstOrDefault(x => x.Id == id);
        }

        public T Create(T model)
        {
            _context.Set<T>().Add(model);
            _context.SaveChanges();
            return model;
        }

        public T Update(T model)
        {
            _context.Set<T>().Update(model);
            _context.SaveChanges();
            return model;
        }

        public void Delete(int id)
        {
            // An unknown id returns without saving or throwing.
            var model = _context.Set<T>().Find(id);
            if (model == null) return;
            _context.Set<T>().Remove(model);
            _context.SaveChanges();
        }
    }
}
