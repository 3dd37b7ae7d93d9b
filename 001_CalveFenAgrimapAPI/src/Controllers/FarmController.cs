using Infra.Exceptions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Agrimap.Domain.Filters;
using CalveFen.Agrimap.Domain.IServices;
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]
    public class FarmController : ControllerBase
    {
        private readonly IFarmService _farmService;

        [HttpGet]
        public IActionResult GetFarms([FromQuery] FarmFilter filter)
        {
            var list = _farmService.GetFarms(filter);
            return Ok(list);
        }

        [HttpGet("GetAllFarms")]
        public IActionResult GetAllFarms()
        {
            var list = _farmService.GetAllFarms();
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
            var exist = _farmService.GetByNameAndRFC(farm.Name, farm.RFC);
            if (exist != null)
                throw new TechnicalException("DuplicateItem");
            farm.Active = true;
            _farmService.CreateFarm(farm);
            return Ok(farm);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] Farm _farm)
        {
            _farmService.UpdateFarm(_farm);
            return Ok(_farm);
        }

        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            var val = _farmService.GetFarm(id);
            val.DeletedAt = DateTime.Now;
            _farmService.UpdateFarm(val);
            return Ok();
        }
    }
}
