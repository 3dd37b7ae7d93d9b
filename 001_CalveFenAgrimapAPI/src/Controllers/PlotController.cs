using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Agrimap.Data.DataAccess;
using CalveFen.Agrimap.Domain.Enums;
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]
    public class PlotController : ControllerBase
    {
        [HttpGet]
        public IActionResult GetPlots([FromQuery] FarmFilter filter)
        {
            CalveFen.Agrimap.Domain.Enums.Role.ToFilter(ref filter);

            filter.CheckOrdering<Domain.Models.Plot>(filter, typeof(Domain.Models.Plot), nameof(Domain.Models.Plot.UpdatedAt));
            var plots = Agrimap.Domain.Rules.PlotRule.GetPlots(filter);

            return Ok(plots);
        }

        [HttpGet("GetAllPlots")]
        public IActionResult GetAllPlots()
        {
            var plots = Agrimap.Domain.Rules.PlotRule.GetAllPlot();

            return Ok(plots);
        }

        [HttpGet("PlantedArea")]
        public ActionResult PlantedArea([FromQuery] FarmFilter filter)
        {
            CalveFen.Agrimap.Domain.Enums.Role.ToFilter(ref filter);

            var plotArea = Agrimap.Domain.Rules.PlotRule.PlantedArea(filter);

            return Ok(plotArea);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            var plot = Agrimap.Domain.Rules.PlotRule.GetPlot(id);

            return Ok(plot);
        }


        [HttpGet("PlotsCount")]
        public ActionResult PlotsCount()
        {
            var plotArea = Agrimap.Domain.Rules.PlotRule.PlotsCount();

            return Ok(plotArea);
        }
        [HttpPost]
        public IActionResult Create([FromBody] Plot plot)
        {
            var plots = Agrimap.Domain.Rules.PlotRule.AddPlot(plot);

            return Ok(plots);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] Plot _plot)
        {

            var plot = Agrimap.Domain.Rules.PlotRule.UpdatePlot(_plot);

            return Ok(plot);
        }




        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            var plot = Agrimap.Domain.Rules.PlotRule.DeletePlot(id);

            return Ok(plot);
        }

        [HttpPost("AddSoilData")]
        public IActionResult AddSoilData([FromBody] PlotSoilData plotSoilData)
        {
            var response = Agrimap.Domain.Rules.PlotRule.AddSoilData(plotSoilData);

            return Ok(response);
        }
    }
}
