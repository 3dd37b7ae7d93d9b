/*
 * Serves landing sites under api/LandingSite through list, single, create, update and delete
 * actions. Each action makes one call on ILandingSiteService and returns the value in a 200.
 * Authorize on the class requires an authenticated user for every route.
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
    public class LandingSiteController : ControllerBase
    {
        private readonly ILandingSiteService _landingSiteService;

        public LandingSiteController(ILandingSiteService landingSiteService)
        {
            _landingSiteService = landingSiteService;
        }

        [HttpGet]
        public IActionResult GetLandingSites()
        {
            var landingSites = _landingSiteService.GetAll();

            return Ok(landingSites);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            // The id must parse as an int during model binding. The service's value is sent back
            // unchanged, so a null result reaches the client as a 204 under the default
            // formatters.
            var landingSite  = _landingSiteService.GetById(id);

            return Ok(landingSite);
        }


        [HttpPost]
        public IActionResult Create([FromBody] LandingSite landingSite)
        {
            var created = _landingSiteService.Create(landingSite);

            return Ok(created);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] LandingSite _landingSite)
        {

            var landingSite = _landingSiteService.Update(_landingSite);

            return Ok(landingSite);
        }




        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            _landingSiteService.Delete(id);

            return Ok();
        }
    }
}
