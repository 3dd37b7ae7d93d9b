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
    public class CollectionCenterController : ControllerBase
    {
        private readonly ICollectionCenterService _collectionCenterService;

        [HttpGet]
        public IActionResult GetCollectionCenters()
        {
            var list = _collectionCenterService.GetCollectionCenters();
            return Ok(list);
        }

        [HttpGet("{id}")]
        public ActionResult Get([FromRoute] int id)
        {
            return Ok(_collectionCenterService.GetCollectionCenter(id));
        }

        [HttpPost]
        public IActionResult Create([FromBody] CollectionCenter collectionCenter)
        {
            var existing = _collectionCenterService.GetByNameAndArrivalPoint(collectionCenter.Name, collectionCenter.ArrivalPointId);
            if (existing != null)
                throw new TechnicalException("DuplicateItem");

            _collectionCenterService.CreateCollectionCenter(collectionCenter);
            return Ok(collectionCenter);
        }

        [HttpPut("{id}")]
        public ActionResult Update([FromBody] CollectionCenter _collectionCenter)
        {
            _collectionCenterService.UpdateCollectionCenter(_collectionCenter);
            return Ok(_collectionCenter);
        }

        [HttpDelete("{id}")]
        public ActionResult Delete([FromRoute] int id)
        {
            var val = _collectionCenterService.GetCollectionCenter(id);
            val.DeletedAt = DateTime.Now;
            _collectionCenterService.UpdateCollectionCenter(val);
            return Ok();
        }
    }
}
