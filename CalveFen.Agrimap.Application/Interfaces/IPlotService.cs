/*
 * Declares the plot service contract over IService<Plot>. It offers filtered listing with an out
 * count, lookup by id, planted-area and plot-count figures scoped by engineer and regions, and
 * soil-data creation.
 */
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Application.Interfaces
{
    public interface IPlotService : IService<Plot>
    {
        /// <summary>
        /// Plots are filtered with a FarmFilter, the same filter type the farm listing uses.
        /// </summary>
        IEnumerable<Plot> GetPlots(string EngineerId, List<int> regionsIds, FarmFilter filter, out int count);
        Plot GetPlot(int id);
        /// <summary>
        /// The result is a nullable float, so callers must handle a null result.
        /// </summary>
        float? PlantedArea(string EngineerId, List<int> regionsIds, FarmFilter filter);
        int PlotsCount(string EngineerId, List<int> regionsIds);

        PlotSoilData AddSoilData(PlotSoilData plotSoilData);

    }
}
