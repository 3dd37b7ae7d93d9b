/*
 * Plot operations on the shared Ctx. Listing, counting and planted-area totals are handed to the
 * plot repository with the engineer id, region ids and filter unchanged. GetPlot builds an
 * eager-loading query so a plot arrives with its boundaries, water resource, regulations and soil
 * data. AddSoilData writes through a separate soil repository and commits at once.
 */
using Microsoft.EntityFrameworkCore;
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Agrimap.Domain.Repositories;
using CalveFen.Core.Domain;

namespace CalveFen.Agrimap.Application.Services
{
    public class PlotService : Service<Plot>, IPlotService
    {
        /// <summary>
        /// Loads all four boundary collections, plus each soil entry's compost type via
        /// ThenInclude; returns null when no plot has this id.
        /// </summary>
        public Plot GetPlot(int Id)
        {
            return Ctx.Repository<IPlotRepository>().Query()
                .Include(p => p.Plot1Boundries)
                .Include(p => p.Plot2Boundries)
                .Include(p => p.Plot3Boundries)
                .Include(p => p.Plot4Boundries)
                .Include(p => p.WaterResource)
                .Include(p => p.Regulations)
                .Include(p => p.SoilData)
                .ThenInclude(p => p.CompostType)
                .FirstOrDefault(p => p.Id == Id);
        }

        public IEnumerable<Plot> GetPlots(string EngineerId, List<int> regionsIds, FarmFilter filter,out int count)
        {
            return Ctx.Repository<IPlotRepository>().GetPlots(EngineerId, regionsIds, filter,out count);
        }
        public int PlotsCount(string EngineerId, List<int> regionsIds)
        {
            return Ctx.Repository<IPlotRepository>().PlotsCount(EngineerId, regionsIds);
        }
        public float? PlantedArea(string EngineerId, List<int> regionsIds, FarmFilter filter)
        {
            return Ctx.Repository<IPlotRepository>().PlantedArea(EngineerId, regionsIds, filter);
        }


        public PlotSoilData AddSoilData(PlotSoilData plotSoilData)
        {
            // Create only stages the entity; the SaveChanges call below commits it.
            var response = Ctx.Repository<IPlotSoilRepository>().Create(plotSoilData);
            Ctx.SaveChanges();
            // Returns whatever the repository's Create gave back, not necessarily the argument.
            return response;
        }
    }
}
