/*
 * Relays Sentinel Hub catalog, process and statistics calls. Each action reads the raw request
 * body and the X-Auth-Token header, posts the body to the matching upstream path through
 * PostShAsync, and returns the upstream status with its content. PostShAsync sends the token as a
 * bearer header. For image responses it also stores a file result in _image, which Render returns
 * in place of any JSON.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace CalveFen.Agrimap.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]
    public partial class SentinelHubController : ControllerBase
    {
        // Catalog search
        [HttpPost("catalog")]
        public async Task<IActionResult> Catalog()
        {
            // A missing header gives an empty string, which PostShAsync treats as no token, so no
            // Authorization header is sent.
            var token = Request.Headers["X-Auth-Token"].ToString();
            using var req = new StreamReader(Request.Body);
            var json = await req.ReadToEndAsync();

            // Construire correctement l’URL (concat non relative)
            var url = CombineShUrl("/api/v1/catalog/1.0.0/search");

            // The upstream status is passed through, so a 401 from upstream reaches the client as
            // a 401.
            var (content, status) = await PostShAsync(url, json, token);
            return StatusCode((int)status, TryJson(content));
        }

        [HttpPost("render")]
        public async Task<IActionResult> Render()
        {
            var token = Request.Headers["X-Auth-Token"].ToString();
            using var req = new StreamReader(Request.Body);
            var json = await req.ReadToEndAsync();

            var url = CombineShUrl("/api/v1/process");

            var (content, status) = await PostShAsync(url, json, token);
            // When the upstream answered with an image, the stored file result becomes the whole
            // response, sent with the default 200 rather than the upstream status.
            if (_image != null)
                return _image;

            object parsed;

            try
            {
                parsed = Newtonsoft.Json.Linq.JToken.Parse(content);
            }
            catch
            {
                // Text that is not JSON is wrapped rather than dropped: an upstream 500 with the
                // plain text "error" becomes a 500 whose body has ok false and text "error".
                parsed = new
                {
                    ok = status == HttpStatusCode.OK,
                    text = content
                };
            }

            return StatusCode((int)status, parsed);
        }

        // Stats (optional)
        [HttpPost("stats")]
        public async Task<IActionResult> Stats()
        {
            var token = Request.Headers["X-Auth-Token"].ToString();
            using var req = new StreamReader(Request.Body);
            var json = await req.ReadToEndAsync();

            var url = CombineShUrl("/api/v1/statistics");

            var (content, status) = await PostShAsync(url, json, token);
            return StatusCode((int)status, TryJson(content));
        }

        // -------- helpers ----------

        private async Task<(string content, HttpStatusCode status)> PostShAsync(string url, string json, string? token)
        {
            try
            {
                using var http = new HttpClient();
                using var msg = new HttpRequestMessage(HttpMethod.Post, url);
                msg.Content = new StringContent(json, Encoding.UTF8, "application/json");
                if (!string.IsNullOrWhiteSpace(token))
                    msg.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);

                var resp = await http.SendAsync(msg);
                // The media type is matched by prefix, so image/png and image/tiff both become a
                // file result. The body is read again as text afterwards, which works because
                // SendAsync buffers the content by default.
                if (resp.Content.Headers.ContentType?.MediaType?.StartsWith("image/") == true)
                    _image = File(await resp.Content.ReadAsByteArrayAsync(), resp.Content.Headers.ContentType.MediaType);
                string content = await resp.Content.ReadAsStringAsync();
                return (content, resp.StatusCode);
            }
            catch (Exception ex)
            {
                // Any exception, such as an unreachable host, is reported as a 400 whose content
                // is the exception message.
                return (ex.Message, HttpStatusCode.BadRequest);
            }
        }
    }
}
