/*
 * Exposes cultures through an authorized CRUD pattern. List and single reads come from the service
 * unchanged, and create refuses a duplicate. Update saves the posted body and echoes it back.
 * Delete marks the stored record with a timestamp.
 */
using Infra.Exceptions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]
    public class CultureController : ControllerBase
    {
        private readonly ICultureService _cultureService;

        public CultureController(ICultureService cultureService)
        {
            _cultureService = cultureService;
        }

        [HttpGet]
        public IActionResult GetCultures()
        {
            var list = _cultureService.GetAll();
            return Ok(list);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            return Ok(_cultureService.GetById(id));
        }

        [HttpPost]
        public IActionResult Create([FromBody] Culture culture)
        {
            // A duplicate means the same Name and the same Code together. The whole list is
            // fetched and scanned, so the cost grows with the number of cultures.
            var exist = _cultureService.GetAll().FirstOrDefault(c => c.Name == culture.Name && c.Code == culture.Code);
            if (exist != null)
                throw new TechnicalException("DuplicateItem");

            _cultureService.Create(culture);
            return Ok(culture);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] Culture _culture)
        {
            _cultureService.Update(_culture);
            return Ok(_culture);
        }

        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            var val = _cultureService.GetById(id);
            // DeletedAt is set from local time, then saved through Update instead of a delete
            // call.
            val.DeletedAt = DateTime.Now;
            _cultureService.Update(val);
            return Ok();
        }
    }
}
