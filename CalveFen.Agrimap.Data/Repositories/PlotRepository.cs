/*
 * Reads plots and planted-area totals from GeolocContext and stores soil data. The private Plots
 * query is the base of GetPlots, PlantedArea and PlotsCount: it takes the farms within the
 * caller's scope and filter, keeps their plots, then narrows by the plot's own culture and
 * variety. As a result the list, the count and the area cover the same plots. GetPlot loads one
 * plot with its farm's details.
 */
using Microsoft.EntityFrameworkCore;
using CalveFen.Agrimap.Data.Contexts;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Data.Repositories
{
    public class PlotRepository : Repository<Plot>, IPlotRepository
    {
        private readonly GeolocContext _context;

        public PlotRepository(GeolocContext context) : base(context)
        {
            _context = context;
        }

        /// <summary>
        /// Plots of the farms within the scope and the filter; culture and variety are the plot's own.
        /// </summary>
        private IQueryable<Plot> Plots(string engineerId, List<int> regionsIds, FarmFilter filter)
        {
            // A null filter becomes an empty FarmFilter, so Matching adds no condition; the farm
            // ids stay a subquery inside the plot query.
            var farms = _context.Farms.WithinScope(_context, engineerId, regionsIds).Matching(filter ?? new FarmFilter()).Select(f => f.Id);
            var plots = _context.Plots.Where(p => farms.Contains(p.FarmId));
            // filter?. is needed because PlotsCount passes null. Matching keeps a farm when any of
            // its plots has the culture, and this line then drops the farm's other plots: a farm
            // with a wheat plot and a barley plot yields only the wheat plot.
            if (filter?.CultureId != null)
                plots = plots.Where(p => p.CultureId == filter.CultureId);
            // A plot matches when either its expected or its planted variety is the one asked for.
            if (filter?.VarietyId != null)
                plots = plots.Where(p => p.ExpectedVarietyId == filter.VarietyId || p.PlantedVarietyId == filter.VarietyId);
            return plots;
        }

        /// <summary>
        /// count is the number within the scope and filter before paging.
        /// </summary>
        public IEnumerable<Plot> GetPlots(string EngineerId, List<int> regionsIds, FarmFilter filter, out int count)
        {
            var plots = Plots(EngineerId, regionsIds, filter);
            // Total across all pages, taken before OrderAndPage skips and takes.
            count = plots.Count();
            // OrderAndPage reads filter without a null check, so GetPlots needs a non-null filter.
            return plots
                .Include(p => p.Farm).ThenInclude(f => f.Farmer)
                .Include(p => p.Culture)
                .Include(p => p.ExpectedVariety)
                .Include(p => p.PlantedVariety)
                .Include(p => p.Nursery)
                .OrderAndPage(filter)
                .ToList();
        }

        public Plot GetPlot(int Id)
        {
            // Each ThenInclude under Farm needs its own Include(p => p.Farm) path. Null when no
            // plot has this Id.
            return _context.Plots
                .Include(p => p.Farm).ThenInclude(f => f.Farmer)
                .Include(p => p.Farm).ThenInclude(f => f.Governorate)
                .Include(p => p.Farm).ThenInclude(f => f.Delegation)
                .Include(p => p.Farm).ThenInclude(f => f.Imada)
                .Include(p => p.Farm).ThenInclude(f => f.WaterSources)
                .Include(p => p.Culture)
                .Include(p => p.ExpectedVariety)
                .Include(p => p.PlantedVariety)
                .Include(p => p.Nursery)
                .Include(p => p.PlotSoilDatas)
                .AsSplitQuery()
                .FirstOrDefault(p => p.Id == Id);
        }

        public float? PlantedArea(string EngineerId, List<int> regionsIds, FarmFilter filter)
        {
            // Plots with no planted area add nothing to the sum.
            return Plots(EngineerId, regionsIds, filter).Sum(p => p.PlantedArea);
        }

        public int PlotsCount(string EngineerId, List<int> regionsIds)
        {
            return Plots(EngineerId, regionsIds, null).Count();
        }

        public PlotSoilData AddSoilData(PlotSoilData plotSoilData)
        {
            _context.PlotSoilDatas.Add(plotSoilData);
            // SaveChanges also writes any other changes pending on this shared context.
            _context.SaveChanges();
            return plotSoilData;
        }
    }
}
