using CalveFen.Gateway.Logging;
using CalveFen.Infra;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.EntityFrameworkCore;

namespace CalveFen.Gateway
{
    /// <summary>
    /// The front door: /auth, /agrimap and /notifications are proxied to the three programs named in
    /// the ReverseProxy settings, and every authenticated change is logged on the way.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args) =>
            CreateHostBuilder(args).Build().Run();

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .ConfigureWebHostDefaults(webBuilder => webBuilder
                    .ConfigureServices((context, services) =>
                    {
                        // The logging middleware takes the context in its constructor, so it is made for
                        // each request with a context of its own: two requests never share one.
                        services.AddDbContext<GatewayContext>(
                            options => options.UseSqlite(context.Configuration.GetConnectionString("DBConnection")));
                        services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
                            .AddJwtBearerFromSettings(context.Configuration);
                        services.AddReverseProxy().LoadFromConfig(context.Configuration.GetSection("ReverseProxy"));
                    })
                    .Configure(app =>
                    {
                        using (var scope = app.ApplicationServices.CreateScope())
                            scope.ServiceProvider.GetRequiredService<GatewayContext>().Database.EnsureCreated();
                        app.UseRouting();
                        app.UseAuthentication();
                        app.Use(next => http => new RequestLoggingMiddleware(next,
                            http.RequestServices.GetRequiredService<GatewayContext>()).Invoke(http));
                        app.UseEndpoints(endpoints => endpoints.MapReverseProxy());
                    }));
    }
}
