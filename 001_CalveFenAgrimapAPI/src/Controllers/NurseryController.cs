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
    public class NurseryController : ControllerBase
    {
        [HttpGet]
        public IActionResult GetNurserys()
        {
            var nurserys = Agrimap.Domain.Rules.NurseryRule.Nursery;

            return Ok(nurserys);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            var nurserys  = Agrimap.Domain.Rules.NurseryRule.GetNursery(id);

            return Ok(nurserys);
        }


        [HttpPost]
        public IActionResult Create([FromBody] Nursery nursery)
        {
            var nurserys = Agrimap.Domain.Rules.NurseryRule.AddNursery(nursery);

            return Ok(nurserys);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] Nursery _nursery)
        {

            var nursery = Agrimap.Domain.Rules.NurseryRule.UpdateNursery(_nursery);

            return Ok(nursery);
        }




        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            var nursery = Agrimap.Domain.Rules.NurseryRule.DeleteNursery(id);

            return Ok(nursery);
        }
    }
}
