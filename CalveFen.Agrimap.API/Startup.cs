/*
 * Registers the Agrimap repositories and services in the dependency injection container, on top of
 * what BaseStartup sets up for GeolocContext. Each repository and service interface is bound to
 * its concrete class with a scoped lifetime. The container resolves every type by its interface,
 * so the order of the calls below does not matter.
 */
using Microsoft.AspNetCore.Authorization;
using CalveFen.Agrimap.Application.Interfaces;
using CalveFen.Agrimap.Application.Services;
using CalveFen.Agrimap.Data.Contexts;
using CalveFen.Agrimap.Data.Interfaces;
using CalveFen.Agrimap.Data.Repositories;
using CalveFen.Agrimap.Domain.Models;
using CalveFen.Infra;

namespace CalveFen.Agrimap.API
{
    public class Startup : BaseStartup<GeolocContext>
    {
        public Startup(IConfiguration configuration) : base(configuration) { }

        /// <summary>
        /// A registration added after the base call replaces any base registration of the same
        /// interface when a single instance is resolved, because the container uses the last
        /// registration.
        /// </summary>
        public override void RegisterServices(IServiceCollection services)
        {
            // Base registrations come first so the context and shared services exist before the
            // repositories and services below depend on them.
            base.RegisterServices(services);

            // Scoped means one instance per request scope, shared by everything that asks for that
            // interface during the same request.
            services.AddScoped<ICollectionCenterRepository, CollectionCenterRepository>();
            services.AddScoped<ICultureRepository, CultureRepository>();
            services.AddScoped<IFarmRepository, FarmRepository>();
            services.AddScoped<IFarmersRepository, FarmersRepository>();
            services.AddScoped<IGovernorateRepository, GovernorateRepository>();
            services.AddScoped<ILandingSiteRepository, LandingSiteRepository>();
            services.AddScoped<INurseryRepository, NurseryRepository>();
            services.AddScoped<IPlotRepository, PlotRepository>();
            services.AddScoped<IRegionRepository, RegionRepository>();
            services.AddScoped<IVarietyRepository, VarietyRepository>();
            // The services are scoped like the repositories, so a service never outlives the
            // request whose repositories it was given.
            services.AddScoped<ICollectionCenterService, CollectionCenterService>();
            services.AddScoped<ICultureService, CultureService>();
            services.AddScoped<IFarmService, FarmService>();
            services.AddScoped<IFarmersService, FarmersService>();
            services.AddScoped<IGovernorateService, GovernorateService>();
            services.AddScoped<ILandingSiteService, LandingSiteService>();
            services.AddScoped<INurseryService, NurseryService>();
            services.AddScoped<IPlotService, PlotService>();
            services.AddScoped<IRegionService, RegionService>();
            services.AddScoped<IVarietyService, VarietyService>();
        }
    }
}
