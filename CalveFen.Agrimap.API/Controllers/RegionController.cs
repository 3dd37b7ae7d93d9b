/*
 * Offers region create, read, update and delete under api/Region. Each request is forwarded to
 * IRegionService and the result is wrapped in a 200. Every action is behind the class-level
 * Authorize attribute.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]
    public class RegionController : ControllerBase
    {
        private readonly IRegionService _regionService;

        public RegionController(IRegionService regionService)
        {
            _regionService = regionService;
        }

        [HttpGet]
        public IActionResult GetRegions()
        {
            var regions = _regionService.GetAll();

            return Ok(regions);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            // The id is bound from the path, so GET api/Region/7 asks the service for region 7.
            var region  = _regionService.GetById(id);

            return Ok(region);
        }


        [HttpPost]
        public IActionResult Create([FromBody] Region region)
        {
            var regions = _regionService.Create(region);

            return Ok(regions);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] Region _region)
        {

            var region = _regionService.Update(_region);

            return Ok(region);
        }




        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            // No body is returned: success shows only as the 200, and an exception from the
            // service escapes this action.
            _regionService.Delete(id);

            return Ok();
        }
    }
}
