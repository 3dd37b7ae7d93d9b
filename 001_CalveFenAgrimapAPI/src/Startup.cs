using Microsoft.AspNetCore.Authorization;
using CalveFen.Agrimap.Application.EntityServices;
using CalveFen.Agrimap.Application.Mapping;
using CalveFen.Agrimap.Application.Settings;
using CalveFen.Agrimap.Data.Contexts;
using CalveFen.Agrimap.Data.Repositories;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Infra;

namespace CalveFen.Agrimap.API
{
    public class Startup : BaseStartup<GeolocContext>
    {
        public override void RegisterServices(IServiceCollection services)
        {
            // Base registrations come first so the context and shared services exist before the
            // repositories and handlers below depend on them.
            base.RegisterServices(services);

            // Open generic registration gives every entity type its own scoped repository without
            // listing each one.
            services.AddScoped(typeof(IRepo<>), typeof(Repo<>));
            // Profiles are discovered from the assembly containing MainProfile, so new profiles
            // must live there to be picked up.
            services.AddAutoMapper(typeof(MainProfile));
            services.AddScoped<FailedRequestService>();
            services.AddScoped<FarmService>();
            services.AddScoped<FarmerService>();
            services.AddScoped<SeasonService>();
            services.AddScoped<ImageService>();
            services.AddScoped<FarmSeasonDataService>();
            services.AddScoped<PlotService>();
            services.AddScoped<NurseryService>();
            services.AddScoped<WaterSourceService>();
            services.AddScoped<PlotSeasonDataService>();
            services.AddScoped<PlotImageService>();
            services.AddScoped<CropService>();
            services.AddScoped<KPIService>();
            services.AddScoped<AnomalyService>();
            services.AddScoped<MonitoringService>();
            services.AddScoped<ConfigService>();
            // Each handler is registered under the same interface; the authorization system runs
            // all of them, so order here does not matter.
            services.AddScoped<IAuthorizationHandler, AdminOperationHandler>();
            services.AddScoped<IAuthorizationHandler, FarmerOperationHandler>();
            services.AddScoped<IAuthorizationHandler, PlotOperationHandler>();
            services.AddScoped<IAuthorizationHandler, FarmOperationHandler>();
        }
    }
}
