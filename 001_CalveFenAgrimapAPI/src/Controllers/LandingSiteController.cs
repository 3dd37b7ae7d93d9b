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
    public class LandingSiteController : ControllerBase
    {
        [HttpGet]
        public IActionResult GetLandingSites()
        {
            var landingSites = Agrimap.Domain.Rules.LandingSiteRule.LandingSites;

            return Ok(landingSites);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            var landingSite  = Agrimap.Domain.Rules.LandingSiteRule.GetLandingSite(id);

            return Ok(landingSite);
        }


        [HttpPost]
        public IActionResult Create([FromBody] LandingSite landingSite)
        {
            var city = Agrimap.Domain.Rules.LandingSiteRule.AddLandingSite(landingSite);

            return Ok(city);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] LandingSite _landingSite)
        {

            var landingSite = Agrimap.Domain.Rules.LandingSiteRule.UpdateLandingSite(_landingSite);

            return Ok(landingSite);
        }




        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            var landingSite = Agrimap.Domain.Rules.LandingSiteRule.DeleteLandingSite(id);

            return Ok(landingSite);
        }
    }
}
