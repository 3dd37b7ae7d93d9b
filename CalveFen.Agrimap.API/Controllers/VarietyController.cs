/*
 * Routes variety lookups and edits under api/Variety to IVarietyService, returning the service's
 * result in a 200 to an authenticated caller. Besides plain create, read, update and delete,
 * clients can look varieties up by culture id, culture code or variety code, and can check whether
 * a code is already taken.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class VarietyController : ControllerBase
    {
        private readonly IVarietyService _varietyService;

        public VarietyController(IVarietyService varietyService)
        {
            _varietyService = varietyService;
        }

        [HttpGet]
        public IActionResult Get()
        {



            return Ok(_varietyService.GetAll());
        }

        [HttpGet("{id}")]
        public IActionResult Get([FromRoute] int id)
        {
            return Ok(_varietyService.GetById(id));
        }

        /// <summary>
        /// The GetByCulture prefix keeps this two-segment route apart from the one-segment {id}
        /// route, so GET api/Variety/GetByCulture/3 lands here with id 3.
        /// </summary>
        [HttpGet]
        [Route("GetByCulture/{id}")]
        public IActionResult GetByCulture([FromRoute] int id)
        {
            return Ok(_varietyService.GetByCultureId(id));
        }

        [HttpGet("GetByCultureCode/{code}")]
        public IActionResult GetByCultureCode([FromRoute] string code)
        {
            return Ok(_varietyService.GetByCultureCode(code));
        }

        [HttpGet]
        [Route("GetByVarietyCode/{code}")]
        public IActionResult GetByVarietyCode([FromRoute] string code)
        {
            return Ok(_varietyService.GetByVarietyCode(code));
        }

        [HttpGet("VerifyExistingCode/{code}")]
        public IActionResult VerifyExistingCode([FromRoute] string code, [FromQuery] int? id)
        {
            return Ok(_varietyService.VerifyExistingCode(code, id));
        }

        [HttpPut("{id}")]
        public IActionResult Put([FromRoute] int id, [FromBody] Variety variety)
        {
            return Ok(_varietyService.Update(variety));
        }

        [HttpPost]
        public IActionResult Post([FromBody] Variety variety)
        {
            return Ok(_varietyService.Create(variety));
        }



        [HttpDelete("{id}")]
        public IActionResult Delete([FromRoute] int id)
        {
            // Unlike the delete actions in the other controllers, this one sends the service's
            // return value back as the body.
            return Ok(_varietyService.Delete(id));
        }
    }
}
