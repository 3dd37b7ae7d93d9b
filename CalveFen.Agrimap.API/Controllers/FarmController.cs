/*
 * Serves farms to authorized callers in two list shapes: a filtered, counted response scoped by
 * values read from the signed-in user, and a plain full list. Single reads, creation with a
 * per-farmer name check, updates, and deletion by timestamp through Update follow the pattern of
 * the other entity controllers.
 */
using Infra.Exceptions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Agrimap.API.ViewModels;

namespace CalveFen.Agrimap.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]
    public class FarmController : ControllerBase
    {
        private readonly IFarmService _farmService;

        public FarmController(IFarmService farmService)
        {
            _farmService = farmService;
        }

        [HttpGet]
        public IActionResult GetFarms([FromQuery] FarmFilter filter)
        {
            // The engineer id and region ids taken from User, plus the query filter, narrow what
            // the service returns. Its out count goes into TotalItems beside the items.
            var list = new ResponseVM<Farm> { Items = _farmService.GetFarms(User.EngineerId(), User.RegionsIds(), filter, out var count), TotalItems = count };
            return Ok(list);
        }

        [HttpGet("GetAllFarms")]
        public IActionResult GetAllFarms()
        {
            // The count is discarded, and only the list is returned.
            var list = _farmService.GetFarmsList(out _);
            return Ok(list);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            return Ok(_farmService.GetFarm(id));
        }

        [HttpPost]
        public IActionResult Create([FromBody] Farm farm)
        {
            // Two farms may share a name only if they belong to different farmers.
            var exist = _farmService.GetAll().FirstOrDefault(f => f.Name == farm.Name && f.FarmerId == farm.FarmerId);
            if (exist != null)
                throw new TechnicalException("DuplicateItem");
            // Active is forced to true whatever the posted body says.
            farm.Active = true;
            _farmService.Create(farm);
            return Ok(farm);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] Farm _farm)
        {
            _farmService.Update(_farm);
            return Ok(_farm);
        }

        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            var val = _farmService.GetFarm(id);
            val.DeletedAt = DateTime.Now;
            _farmService.Update(val);
            return Ok();
        }
    }
}
