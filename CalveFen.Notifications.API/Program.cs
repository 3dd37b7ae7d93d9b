/*
 * The entry point builds the generic host with its default configuration and logging, uses Startup
 * for the web host, and runs until shutdown.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;

namespace CalveFen.Notifications.API
{
    /// <summary>
    /// Main class
    /// </summary>
    public class Program
    {
        public static void Main(string[] args) =>
            CreateHostBuilder(args).Build().Run();

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    webBuilder.UseStartup<Startup>();
                });
    }
}
