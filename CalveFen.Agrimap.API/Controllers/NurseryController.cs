/*
 * Maps the api/Nursery routes onto INurseryService so nurseries can be listed, fetched by id,
 * created, updated and deleted. Every action returns the service's value in a 200, and the
 * class-level Authorize requires an authenticated caller.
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
    public class NurseryController : ControllerBase
    {
        private readonly INurseryService _nurseryService;

        public NurseryController(INurseryService nurseryService)
        {
            _nurseryService = nurseryService;
        }

        [HttpGet]
        public IActionResult GetNurserys()
        {
            var nurserys = _nurseryService.GetAll();

            return Ok(nurserys);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            var nurserys  = _nurseryService.GetById(id);

            return Ok(nurserys);
        }


        [HttpPost]
        public IActionResult Create([FromBody] Nursery nursery)
        {
            // Whatever Create returns becomes the response body, so the caller sees exactly what
            // the service produced.
            var nurserys = _nurseryService.Create(nursery);

            return Ok(nurserys);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] Nursery _nursery)
        {

            var nursery = _nurseryService.Update(_nursery);

            return Ok(nursery);
        }




        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            _nurseryService.Delete(id);

            return Ok();
        }
    }
}
