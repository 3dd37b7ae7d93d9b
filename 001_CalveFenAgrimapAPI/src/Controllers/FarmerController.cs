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
    public class FarmerController : ControllerBase
    {
        private readonly IFarmerService _farmerService;

        [HttpGet]
        public IActionResult GetFarmers([FromQuery] FarmerFilter filter)
        {
            var list = _farmerService.GetFarmers(filter);
            return Ok(list);
        }

        [HttpGet("GetAllFarmers")]
        public IActionResult GetAllFarms()
        {
            var list = _farmerService.GetAllFarmers();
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
            var exist = _farmerService.GetByCIN(cin);
            if (exist != null && exist.Id != id)
            {
                return Ok(false);
            }
            return Ok(true);
        }

        [HttpGet("FarmerCount")]
        public ActionResult FarmerCount()
        {
            return Ok(_farmerService.GetFarmerCount());
        }

        [HttpPost]
        public IActionResult Create([FromBody] Farmer farmer)
        {
            var exist = _farmerService.GetByCIN(farmer.CIN);
            if (exist != null)
                throw new TechnicalException("FarmerCINAlreadyExist");
            _farmerService.CreateFarmer(farmer);
            return Ok(farmer);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] Farmer _farmer)
        {
            _farmerService.UpdateFarmer(_farmer);
            return Ok(_farmer);
        }

        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            var val = _farmerService.GetFarmer(id);
            val.DeletedAt = DateTime.Now;
            _farmerService.UpdateFarmer(val);
            return Ok();
        }
    }
}
