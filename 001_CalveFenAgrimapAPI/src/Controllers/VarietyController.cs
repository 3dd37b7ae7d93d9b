using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Agrimap.Data.DataAccess;
using CalveFen.Agrimap.Domain.Enums;
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class VarietyController : ControllerBase
    {
        [HttpGet]
        public IActionResult Get()
        {



            return Ok(CalveFen.Agrimap.Domain.Rules.VarietyRule.Varieties);
        }

        [HttpGet("{id}")]
        public IActionResult Get([FromRoute] int id)
        {
            return Ok(CalveFen.Agrimap.Domain.Rules.VarietyRule.GetVariety(id));
        }

        [HttpGet]
        [Route("GetByCulture/{id}")]
        public IActionResult GetByCulture([FromRoute] int id)
        {
            return Ok(CalveFen.Agrimap.Domain.Rules.VarietyRule.GetVarieties(id));
        }

        [HttpGet("GetByCultureCode/{code}")]
        public IActionResult GetByCultureCode([FromRoute] string code)
        {
            return Ok(CalveFen.Agrimap.Domain.Rules.VarietyRule.GetVarietiesByCultureCode(code));
        }

        [HttpGet]
        [Route("GetByVarietyCode/{code}")]
        public IActionResult GetByVarietyCode([FromRoute] string code)
        {
            return Ok(CalveFen.Agrimap.Domain.Rules.VarietyRule.GetVarietyByCode(code));
        }

        [HttpGet("VerifyExistingCode/{code}")]
        public IActionResult VerifyExistingCode([FromRoute] string code, [FromQuery] int? id)
        {
            return Ok(CalveFen.Agrimap.Domain.Rules.VarietyRule.VerifyExistingCode(code, id));
        }

        [HttpPut("{id}")]
        public IActionResult Put([FromRoute] int id, [FromBody] Variety variety)
        {
            return Ok(CalveFen.Agrimap.Domain.Rules.VarietyRule.EditVariety(variety));
        }

        [HttpPost]
        public IActionResult Post([FromBody] Variety variety)
        {
            return Ok(CalveFen.Agrimap.Domain.Rules.VarietyRule.AddVariety(variety));
        }



        [HttpDelete("{id}")]
        public IActionResult Delete([FromRoute] int id)
        {
            return Ok(CalveFen.Agrimap.Domain.Rules.VarietyRule.DeleteVariety(id));
        }
    }
}
