using Infra.Exceptions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CalveFen.Agrimap.Domain.IServices;
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]
    public class CultureController : ControllerBase
    {
        private readonly ICultureService _cultureService;
        [HttpGet]
        public IActionResult GetCultures()
        {
            var list = _cultureService.GetCultures();
            return Ok(list);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            return Ok(_cultureService.GetCulture(id));
        }

        [HttpPost]
        public IActionResult Create([FromBody] Culture culture)
        {
            var exist = _cultureService.GetByNameAndFarmId(culture.Name, culture.FarmId, culture.Language);
            if (exist != null)
                throw new TechnicalException("DuplicateItem");

            _cultureService.CreateCulture(culture);
            return Ok(culture);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] Culture _culture)
        {
            _cultureService.UpdateCulture(_culture);
            return Ok(_culture);
        }

        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            var val = _cultureService.GetCulture(id);
            val.DeletedAt = DateTime.Now;
            _cultureService.UpdateCulture(val);
            return Ok();
        }
    }
}
