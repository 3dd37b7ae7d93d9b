/*
 * Handles farmers for authorized callers. It offers a user-scoped filtered list with a total, an
 * unscoped full list, single reads, a count, and a CIN availability check that also guards
 * creation. Updates save the posted farmer as given. Deletion loads the farmer, stamps DeletedAt
 * and saves it through Update.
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
    public class FarmerController : ControllerBase
    {
        private readonly IFarmersService _farmerService;

        public FarmerController(IFarmersService farmerService)
        {
            _farmerService = farmerService;
        }

        [HttpGet]
        public IActionResult GetFarmers([FromQuery] FarmerFilter filter)
        {
            // As with farms, the service receives the caller's engineer id and region ids plus the
            // query filter. Its out count becomes TotalItems.
            var list = new ResponseVM<Farmer> { Items = _farmerService.GetFarmers(User.EngineerId(), User.RegionsIds(), filter, out var count), TotalItems = count };
            return Ok(list);
        }

        [HttpGet("GetAllFarmers")]
        public IActionResult GetAllFarmers()
        {
            var list = _farmerService.GetFarmersList(out _);
            return Ok(list);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            return Ok(_farmerService.GetFarmer(id));
        }

        [HttpGet("VerifyExistingCin/{cin}")]
        public IActionResult VerifyExistingCin([FromRoute] string cin, [FromQuery] int? id)
        {
            var exist = _farmerService.VerifyExistingCin(cin, id);
            if (exist)
            {
                return Ok(false);
            }
            return Ok(true);
        }

        [HttpGet("FarmerCount")]
        public ActionResult FarmerCount()
        {
            // The count is scoped by the same user values as the filtered list.
            return Ok(_farmerService.FarmerCount(User.EngineerId(), User.RegionsIds()));
        }

        [HttpPost]
        public IActionResult Create([FromBody] Farmer farmer)
        {
            // No id is given here, unlike the availability endpoint, and a positive result stops
            // creation with a named error.
            var exist = _farmerService.VerifyExistingCin(farmer.CIN, null);
            if (exist)
                throw new TechnicalException("FarmerCINAlreadyExist");
            _farmerService.Create(farmer);
            return Ok(farmer);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] Farmer _farmer)
        {
            _farmerService.Update(_farmer);
            return Ok(_farmer);
        }

        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            var val = _farmerService.GetFarmer(id);
            val.DeletedAt = DateTime.Now;
            _farmerService.Update(val);
            return Ok();
        }
    }
}
