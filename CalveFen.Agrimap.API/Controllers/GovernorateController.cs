/*
 * Serves create, read, update and delete for governorates under api/Governorate. Each action makes
 * one call on the injected IGovernorateService and returns its result in a 200. The class-level
 * Authorize attribute rejects unauthenticated callers before any action runs.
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
    public class GovernorateController : ControllerBase
    {
        private readonly IGovernorateService _governorateService;

        public GovernorateController(IGovernorateService governorateService)
        {
            _governorateService = governorateService;
        }

        [HttpGet]
        public IActionResult GetGovernorates()
        {
            var governorates = _governorateService.GetAll();

            return Ok(governorates);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            // If the service returns null for an unknown id, the default no-content output
            // formatter sends Ok(null) as a 204, not a 404.
            var governorate  = _governorateService.GetById(id);

            return Ok(governorate);
        }


        [HttpPost]
        public IActionResult Create([FromBody] Governorate governorate)
        {
            var created = _governorateService.Create(governorate);

            return Ok(created);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] Governorate _governorate)
        {

            var governorate = _governorateService.Update(_governorate);

            return Ok(governorate);
        }




        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            // The caller gets an empty 200 whenever Delete returns without throwing; an exception
            // from the service leaves this action unhandled.
            _governorateService.Delete(id);

            return Ok();
        }
    }
}
