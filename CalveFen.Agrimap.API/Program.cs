/*
 * Builds the default generic host, sets it up as a web host configured by Startup, and runs it;
 * Run blocks until the host shuts down.
 */
using CalveFen.Infra;

namespace CalveFen.Agrimap.API
{
    public class Program
    {
        public static void Main(string[] args)
        {
            CreateHostBuilder(args).Build().Run();
        }

        public static IHostBuilder CreateHostBuilder(string[] args) => Host.CreateDefaultBuilder(args)
                               .ConfigureWebHostDefaults(webBuilder =>
                               {
                                   webBuilder.UseStartup<Startup>();
                               });
    }
}
