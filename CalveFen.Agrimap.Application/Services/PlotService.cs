/*
 * Implements IPlotService by forwarding each call to an IPlotRepository, which is also passed to
 * the Service<Plot> base. Listing, counting, planted-area figures and soil-data creation are all
 * done by the repository. Soil data is written through the plot repository, not a separate one.
 */
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Core.Domain;
using System.Collections.Generic;

namespace CalveFen.Agrimap.Application.Services
{
    public class PlotService : Service<Plot>, IPlotService
    {
        /// <summary>
        /// Holds the same instance the base receives; the plot-specific calls below go through it.
        /// </summary>
        private readonly IPlotRepository _repository;
        public PlotService(IPlotRepository repository) : base(repository)
        {
            _repository = repository;
        }

        public Plot GetPlot(int Id)
        {
            return _repository.GetPlot(Id);
        }

        /// <summary>
        /// The out count is assigned by the repository call.
        /// </summary>
        public IEnumerable<Plot> GetPlots(string EngineerId, List<int> regionsIds, FarmFilter filter, out int count)
        {
            return _repository.GetPlots(EngineerId, regionsIds, filter, out count);
        }

        /// <summary>
        /// Takes no filter, unlike PlantedArea, so only the engineer id and region ids narrow the
        /// count.
        /// </summary>
        public int PlotsCount(string EngineerId, List<int> regionsIds)
        {
            return _repository.PlotsCount(EngineerId, regionsIds);
        }

        /// <summary>
        /// A null result from the repository is passed back unchanged to the caller.
        /// </summary>
        public float? PlantedArea(string EngineerId, List<int> regionsIds, FarmFilter filter)
        {
            return _repository.PlantedArea(EngineerId, regionsIds, filter);
        }

        /// <summary>
        /// Returns whatever PlotSoilData object the repository hands back.
        /// </summary>
        public PlotSoilData AddSoilData(PlotSoilData plotSoilData)
        {
            return _repository.AddSoilData(plotSoilData);
        }
    }
}
