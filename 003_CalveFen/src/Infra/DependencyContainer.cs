using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using CalveFen.Core.Bus;
using CalveFen.Infra.Data;
using CalveFen.Infra.Data.Repository;

namespace CalveFen.Infra;

public class DependencyContainer
{
    /// <summary>
    /// All registrations are scoped, so each HTTP request gets its own repository instances; they
    /// must not be injected into singletons.
    /// </summary>
    public static void RegisterServices(IServiceCollection services, IConfiguration Configuration)
    {
        // api Mobility

        services.AddScoped<IMediator, Mediator>();
        // The permissions query is answered directly by the repository rather than a separate
        // handler class.
        services.AddScoped<IQueryHandler<GetAllPermisosQuery>, PermisoRepository>();

        #region Services

        // Each interface maps to exactly one repository; registering a second implementation for
        // the same interface makes the later one win on single resolution.
        services.AddScoped<IAreasCoberturaRedesRepository, AreasCoberturaRedesRepository>();
        services.AddScoped<ICapacidadesMaximasRepository, CapacidadesMaximasRepository>();
        services.AddScoped<ICargoRepository, CargoRepository>();
        services.AddScoped<ICasosComercialesRepository, CasosComercialesRepository>();
        services.AddScoped<ICasosGepRepository, CasosGepRepository>();
        services.AddScoped<ICodigoUnicoBrubusRepository, CodigoUnicoBrubusRepository>();
        services.AddScoped<IEmiRepository, EmiRepository>();
        services.AddScoped<IEstadoRepository, EstadoRepository>();
        services.AddScoped<IEstadosServiciosRepository, EstadosServiciosRepository>();
        services.AddScoped<IMotivoSalidaRepository, MotivoSalidaRepository>();
        services.AddScoped<IPapsRepository, PapsRepository>();
        services.AddScoped<IParqueInventariosRepository, ParqueInventariosRepository>();
        services.AddScoped<IPasoPorPapsRepository, PasoPorPapsRepository>();
        services.AddScoped<IProcesoRepository, ProcesoRepository>();
        services.AddScoped<IRecorridoRepository, RecorridoRepository>();
        services.AddScoped<IRolRepository, RolRepository>();
        services.AddScoped<IServiceHistoryRepository, ServiceHistoryRepository>();
        services.AddScoped<ISubestacionesRepository, SubestacionesRepository>();
        services.AddScoped<ITcasRepository, TcasRepository>();
        services.AddScoped<IEstadoMovilRepository, EstadoMovilRepository>();
        
        #endregion
    }
}
