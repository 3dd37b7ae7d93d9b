using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using CalveFen.Agrimap.Data.DataAccess;
using CalveFen.Agrimap.Domain.Enums;
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]
    public class RegionController : ControllerBase
    {
        [HttpGet]
        public IActionResult GetRegions()
        {
            var regions = Agrimap.Domain.Rules.RegionRule.Regions;

            return Ok(regions);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            var region  = Agrimap.Domain.Rules.RegionRule.GetRegion(id);

            return Ok(region);
        }


        [HttpPost]
        public IActionResult Create([FromBody] Region region)
        {
            var regions = Agrimap.Domain.Rules.RegionRule.AddRegion(region);

            return Ok(regions);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] Region _region)
        {

            var region = Agrimap.Domain.Rules.RegionRule.UpdateRegion(_region);

            return Ok(region);
        }




        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            var region = Agrimap.Domain.Rules.RegionRule.DeleteRegion(id);

            return Ok(region);
        }
    }
}
