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
                        // The logging middleware takes the context in its constructor, so it lives as
                        // long as the program.
                        services.AddDbContext<GatewayContext>(
                            options => options.UseSqlite(context.Configuration.GetConnectionString("DBConnection")),
                            ServiceLifetime.Singleton);
                        services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
                            .AddJwtBearerFromSettings(context.Configuration);
                        services.AddReverseProxy().LoadFromConfig(context.Configuration.GetSection("ReverseProxy"));
                    })
                    .Configure(app =>
                    {
                        app.ApplicationServices.GetRequiredService<GatewayContext>().Database.EnsureCreated();
                        app.UseRouting();
                        app.UseAuthentication();
                        app.UseMiddleware<RequestLoggingMiddleware>();
                        app.UseEndpoints(endpoints => endpoints.MapReverseProxy());
                    }));
    }
}
