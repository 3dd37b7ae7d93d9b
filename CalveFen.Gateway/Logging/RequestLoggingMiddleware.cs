/*
 * Logs authenticated, non-GET gateway requests to the database through GatewayContext. Invoke
 * first calls GetRequestBody, which replaces Request.Body with a rewound in-memory copy so later
 * middleware can still read the body. It then runs the rest of the pipeline. Afterwards, whether
 * or not the pipeline threw, it restores the original stream and saves a RequestLog for requests
 * that qualify.
 */
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System.Diagnostics;

namespace CalveFen.Gateway.Logging
{
    public class RequestLoggingMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly IConfiguration _configuration;

        private readonly GatewayContext _ctx;

        public RequestLoggingMiddleware(RequestDelegate next, GatewayContext ctx)
        {
            _next = next;
            _ctx = ctx;
        }

        public async Task Invoke(HttpContext httpContext)
        {
            var originalRequestBody = httpContext.Request.Body;

            // This runs before _next so the body is captured while it is still unread.
            var requestBody = await GetRequestBody(httpContext.Request);

            try
            {
                await _next.Invoke(httpContext);
            }
            finally
            {
                // Puts back the original stream reference that GetRequestBody replaced.
                httpContext.Request.Body = originalRequestBody;

                var claims = httpContext.User.Claims;

                // A request is logged only if it is non-GET, carries an Authorization header and
                // has an authenticated user. The First calls below throw if the UserId or Username
                // claim is absent.
                if (httpContext.Request.Method != "GET" && httpContext.Request.Headers.Any(h => h.Key == "Authorization")
                    && httpContext.User.Identity?.IsAuthenticated == true)
                {
                    // Log request

                    var requestLog = new RequestLog()
                    {
                        UserId = claims.First(c => c.Type == "UserId").Value,
                        User = claims.First(c => c.Type == "Username").Value,
                        Microservice = GetRequestMicroservice(httpContext.Request.Path.Value),
                        Path = httpContext.Request.Path.Value,
                        Method = httpContext.Request.Method,
                        Data = requestBody, // Request Body
                        Date = DateTime.Now,
                        Params = JsonConvert.SerializeObject(httpContext.Request.Query)
                    };

                    _ctx.Add(requestLog);

                    try
                    {
                        // Save failures are caught so that a logging error does not fail the
                        // request.
                        await _ctx.SaveChangesAsync();
                    }
                    catch (Exception)
                    {
                        Debug.WriteLine("Failed to Log Request");
                    }
                }
            }
        }

        private string GetRequestMicroservice(string url)
        {
            // Index 1 is the first path segment. For example, "/auth/login" splits to "", "auth",
            // "login" and gives "Authentication", while "/" gives "" and so "Unknown".
            var microservice = url.Split("/")[1];

            switch (microservice)
            {
                case "auth":
                    return "Authentication";
                case "agrimap":
                    return "Agrimap";
                case "notifications":
                    return "Notifications";
                default:
                    return "Unknown";
            }
        }

        //gets request body
        private async Task<string> GetRequestBody(HttpRequest request)
        {
            var requestBodyStream = new MemoryStream();
            await request.Body.CopyToAsync(requestBodyStream);
            // The stream is rewound before reading and again afterwards, so the next reader starts
            // at the first byte.
            requestBodyStream.Seek(0, SeekOrigin.Begin);

            var requestBodyText = new StreamReader(requestBodyStream).ReadToEnd();

            requestBodyStream.Seek(0, SeekOrigin.Begin);
            request.Body = requestBodyStream;

            return requestBodyText;
        }
    }
}
