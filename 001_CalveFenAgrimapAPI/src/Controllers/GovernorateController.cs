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
    public class GovernorateController : ControllerBase
    {
        [HttpGet]
        public IActionResult GetGovernorates()
        {
            var governorates = Agrimap.Domain.Rules.GovernorateRule.Governorates;

            return Ok(governorates);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            var governorate  = Agrimap.Domain.Rules.GovernorateRule.GetGovernorates(id);

            return Ok(governorate);
        }


        [HttpPost]
        public IActionResult Create([FromBody] Governorate governorate)
        {
            var city = Agrimap.Domain.Rules.GovernorateRule.AddGovernorate(governorate);

            return Ok(city);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] Governorate _governorate)
        {

            var governorate = Agrimap.Domain.Rules.GovernorateRule.UpdateGovernorate(_governorate);

            return Ok(governorate);
        }




        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            var governorate = Agrimap.Domain.Rules.GovernorateRule.DeleteGovernorate(id);

            return Ok(governorate);
        }
    }
}
