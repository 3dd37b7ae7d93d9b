/*
 * Plot service contract. It provides filtered listing with a count, single lookup, scoped totals
 * (planted area, plot count) and storage of soil measurements for a plot.
 */
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Interfaces
{
    public interface IPlotService : IService<Plot>
    {
        IEnumerable<Plot> GetPlots(string EngineerId, List<int> regionsIds, FarmFilter filter,out int count);
        Plot GetPlot(int id);

        /// <summary>
        /// Nullable result.
        /// </summary>
        float? PlantedArea(string EngineerId, List<int> regionsIds, FarmFilter filter);

        int PlotsCount(string EngineerId, List<int> regionsIds);

        PlotSoilData AddSoilData(PlotSoilData plotSoilData);
    }
}
