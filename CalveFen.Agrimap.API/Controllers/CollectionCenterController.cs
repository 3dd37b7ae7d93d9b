/*
 * Exposes collection centers on an authorized REST route. Reads go straight to the injected
 * service. Creation first rejects a name-and-code duplicate, and updates pass the posted body
 * through unchanged. Deletion loads the record, stamps its deletion time and saves it back through
 * the same Update call.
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
    public class CollectionCenterController : ControllerBase
    {
        private readonly ICollectionCenterService _collectionCenterService;

        public CollectionCenterController(ICollectionCenterService collectionCenterService)
        {
            _collectionCenterService = collectionCenterService;
        }

        [HttpGet]
        public IActionResult GetCollectionCenters()
        {
            var list = _collectionCenterService.GetAll();
            return Ok(list);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            return Ok(_collectionCenterService.GetById(id));
        }

        [HttpPost]
        public IActionResult Create([FromBody] CollectionCenter collectionCenter)
        {
            // Every center is loaded and compared in memory, and a match needs both Name and Code
            // equal. For example, posting Name "North" with Code "02" passes when only
            // "North"/"01" exists.
            var existing = _collectionCenterService.GetAll().FirstOrDefault(c => c.Name == collectionCenter.Name && c.Code == collectionCenter.Code);
            if (existing != null)
                throw new TechnicalException("DuplicateItem");

            _collectionCenterService.Create(collectionCenter);
            return Ok(collectionCenter);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] CollectionCenter _collectionCenter)
        {
            _collectionCenterService.Update(_collectionCenter);
            return Ok(_collectionCenter);
        }

        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            var val = _collectionCenterService.GetById(id);
            // This uses local server time, and the record is marked and saved here rather than
            // removed.
            val.DeletedAt = DateTime.Now;
            _collectionCenterService.Update(val);
            return Ok();
        }
    }
}
