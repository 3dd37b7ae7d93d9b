using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;

namespace CalveFen.Agrimap.API.Controllers
{
    public partial class SentinelHubController
    {
        private readonly IConfiguration _cfg;

        /// <summary>
        /// The imagery service's last answer when it was an image (its bytes and content type), else null.
        /// </summary>
        private FileContentResult? _image;

        public SentinelHubController(IConfiguration cfg)
        {
            _cfg = cfg;
        }

        /// <summary>
        /// The imagery service's base URL (setting SentinelHub:BaseUrl) joined with path.
        /// </summary>
        private string CombineShUrl(string path)
        {
            return _cfg["SentinelHub:BaseUrl"].TrimEnd('/') + "/" + path.TrimStart('/');
        }

        /// <summary>
        /// The answer as parsed JSON, else as its text.
        /// </summary>
        private static object TryJson(string content)
        {
            try
            {
                return JToken.Parse(content);
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return content;
            }
        }
    }
}
