/*
 * Handles plot requests under api/Plot by passing each one to IPlotService. The list, planted-area
 * and count actions also pass the signed-in user's engineer id and region ids, so those results
 * depend on who is calling. The paged list puts the service's items and its out count into a
 * ResponseVM, giving the client the items and a total in one reply. The single-plot, create,
 * update, delete and soil-data actions pass their input straight through.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.API.ViewModels;
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]
    public class PlotController : ControllerBase
    {
        private readonly IPlotService _plotService;

        public PlotController(IPlotService plotService)
        {
            _plotService = plotService;
        }

        [HttpGet]
        public IActionResult GetPlots([FromQuery] FarmFilter filter)
        {
            // Before the query runs, the filter's ordering is checked against the Plot type, with
            // Id named as the property.
            filter.CheckOrdering<Domain.Models.Plot>(filter, typeof(Domain.Models.Plot), nameof(Domain.Models.Plot.Id));
            // Items and TotalItems come from a single service call; the count arrives through the
            // out parameter.
            var plots = new ResponseVM<Plot> { Items = _plotService.GetPlots(User.EngineerId(), User.RegionsIds(), filter, out var count), TotalItems = count };

            return Ok(plots);
        }

        [HttpGet("GetAllPlots")]
        public IActionResult GetAllPlots()
        {
            // Unlike GetPlots, this call passes no user and no filter, so the service alone
            // decides which plots come back.
            var plots = _plotService.GetAll();

            return Ok(plots);
        }

        [HttpGet("PlantedArea")]
        public ActionResult PlantedArea([FromQuery] FarmFilter filter)
        {
            var plotArea = _plotService.PlantedArea(User.EngineerId(), User.RegionsIds(), filter);

            return Ok(plotArea);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            var plot = _plotService.GetPlot(id);

            return Ok(plot);
        }


        [HttpGet("PlotsCount")]
        public ActionResult PlotsCount()
        {
            // The count is scoped by the same engineer id and region ids as the list, but no
            // filter is applied.
            var plotsCount = _plotService.PlotsCount(User.EngineerId(), User.RegionsIds());

            return Ok(plotsCount);
        }
        [HttpPost]
        public IActionResult Create([FromBody] Plot plot)
        {
            var plots = _plotService.Create(plot);

            return Ok(plots);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] Plot _plot)
        {

            var plot = _plotService.Update(_plot);

            return Ok(plot);
        }




        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            _plotService.Delete(id);

            return Ok();
        }

        [HttpPost("AddSoilData")]
        public IActionResult AddSoilData([FromBody] PlotSoilData plotSoilData)
        {
            var response = _plotService.AddSoilData(plotSoilData);

            return Ok(response);
        }
    }
}
