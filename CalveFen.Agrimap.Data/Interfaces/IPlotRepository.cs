/*
 * Declares plot data access beyond IRepository<Plot>: scoped listings, lookup, planted-area and
 * count totals, and storing soil data.
 */
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Data.Interfaces
{
    public interface IPlotRepository : IRepository<Plot>
    {
        /// <summary>
        /// Plots are filtered with FarmFilter, the same filter type the farm repository uses.
        /// </summary>
        IEnumerable<Plot> GetPlots(string EngineerId, List<int> regionsIds, FarmFilter filter, out int count);
        Plot GetPlot(int Id);
        /// <summary>
        /// The result is nullable, so callers must handle a null area.
        /// </summary>
        float? PlantedArea(string EngineerId, List<int> regionsIds, FarmFilter filter);
        int PlotsCount(string EngineerId, List<int> regionsIds);
        PlotSoilData AddSoilData(PlotSoilData plotSoilData);
    }
}
