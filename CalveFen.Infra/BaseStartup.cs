/*
 * Provides shared ASP.NET Core startup for a service whose database is the EF Core context T.
 * ConfigureServices registers controllers with Newtonsoft JSON, CORS, response caching, JWT bearer
 * authentication, the shared dependency container, subclass services and Swagger, then migrates
 * the database. Configure builds the request pipeline in a fixed order, adds a middleware that
 * sets cache headers on every response, and finally calls ConfigureEventBus. Subclasses set flags
 * such as UseBus and override RegisterServices or ConfigureEventBus to add their own parts.
 */
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Net.Http.Headers;
using Microsoft.OpenApi.Models;
using Newtonsoft.Json;
using CalveFen.Core.Bus;
using Swashbuckle.AspNetCore.SwaggerUI;
using System.Reflection;

namespace CalveFen.Infra;

public abstract class BaseStartup<T> where T : DbContext
{
    protected IEventBus Bus { get; set; }
    protected string ServiceName;
    /// <summary>
    /// Read only by ConfigureEventBus, so a subclass has to set it before Configure runs.
    /// </summary>
    protected bool UseBus;
    protected bool UseSignalR;
    public IConfiguration Configuration { get; }

    protected BaseStartup(IConfiguration configuration)
    {
        Configuration = configuration;
    }

    public virtual void ConfigureServices(IServiceCollection services)
    {
        services
            .AddControllers()
            .AddNewtonsoftJson(x =>
            {
                // Ignoring loops lets entity graphs with back-navigations serialize: a repeated
                // object is left out instead of throwing.
                x.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
                x.SerializerSettings.Formatting = Newtonsoft.Json.Formatting.Indented;
                // NaN and Infinity are written as the type's default value instead of tokens that
                // are not valid JSON.
                x.SerializerSettings.FloatFormatHandling = FloatFormatHandling.DefaultValue;
                x.SerializerSettings.FloatParseHandling = FloatParseHandling.Double;
            });

        services.AddHttpContextAccessor();
        // No options are passed here, so T has to configure its own database provider.
        services.AddDbContext<T>();

        services.AddCors(options =>
        {
            options.AddPolicy("CorsPolicy", builder =>
            {
                builder.AllowAnyMethod()
                        .AllowAnyHeader()
                        .WithOrigins("http://localhost:4200")
                        .AllowCredentials();
            });
        });

        services.AddResponseCaching();

        // Making bearer the default scheme means a plain [Authorize] attribute authenticates with
        // JWT.
        services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearerFromSettings(Configuration);
        services.AddAuthorization();

        DependencyContainer.RegisterServices(services, Configuration);
        // Subclass registrations come after the shared ones, so when a service is resolved singly,
        // a registration made here replaces the shared one.
        RegisterServices(services);

        services.AddSwaggerGen(c =>
        {
            c.SwaggerDoc("v1", new OpenApiInfo
            {
                Title = "Identity API",
                Description = "Servicio de Identity Configuracion y CCO",
                Version = "v1"
            });

            // GetExecutingAssembly is the assembly holding this base class, not the derived
            // service's assembly.
            c.IncludeXmlComments(Assembly.GetExecutingAssembly());
        });

        // This builds a second provider just to migrate at startup, disposed with its context once
        // done; migration runs before the app serves requests and a failure aborts startup.
        using var provider = services.BuildServiceProvider();
        var context = provider.GetRequiredService<T>();
        context.Database.Migrate();
    }

    public virtual void RegisterServices(IServiceCollection services)
    {
    }

    public virtual void Configure(IApplicationBuilder app, IWebHostEnvironment env)
    {
        if (env.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }
        else
        {
            app.UseHsts();
        }

        // The UI endpoint below must match this template with documentName "v1", or the UI cannot
        // load the document.
        app.UseSwagger(a => a.RouteTemplate = "api/identity/swagger/{documentName}/swagger.json");
        app.UseSwaggerUI(c =>
        {
            c.SwaggerEndpoint("/api/identity/swagger/v1/swagger.json", "Identity API");
            c.DocExpansion(DocExpansion.None);
        });

        app.UseHttpsRedirection();

        // Routing has to come before CORS, authentication, authorization and endpoints so that
        // they can see the selected endpoint.
        app.UseRouting();

        app.UseCors();

        app.UseResponseCaching();

        app.UseAuthentication();
        app.UseAuthorization();

        // Enable MiddleWares

        app.Use(async (context, next) =>
        {
            // Headers are set before next() because they cannot be changed once the endpoint has
            // started writing the response.
            var cacheControl = GetCacheHeaders(context.Request);
            context.Response.GetTypedHeaders().CacheControl = cacheControl;
            context.Response.Headers[HeaderNames.Vary] = new[] { "Accept-Encoding" };

            await next();
        });

        app.UseEndpoints(endpoints => endpoints.MapControllers());

        // Enable Events
        ConfigureEventBus(app);
    }

    /// <summary>
    /// Resolves the singleton bus into Bus; an override can call the base method and then use Bus
    /// to subscribe.
    /// </summary>
    protected virtual void ConfigureEventBus(IApplicationBuilder app)
    {
        if (UseBus)
        {
            Bus = app.ApplicationServices.GetRequiredService<IEventBus>();
            if (Bus == null) return;
        }
    }

    /// <summary>
    /// StartsWithSegments matches whole segments without regard to case:
    /// "/api/configuration/tablerefval/5" gets "private, max-age=60", while
    /// "/api/configuration/tablerefvalues" and other paths get "no-cache, no-store,
    /// must-revalidate".
    /// </summary>
    private CacheControlHeaderValue GetCacheHeaders(HttpRequest request)
    {
        var cacheControlHeader = new CacheControlHeaderValue()
        {
            NoCache = true,
            NoStore = true,
            MustRevalidate = true
        };

        if (request.Path.StartsWithSegments("/api/configuration/tablerefval"))
        {
            cacheControlHeader = new CacheControlHeaderValue()
            {
                Private = true,
                MaxAge = TimeSpan.FromSeconds(60)
            };
        }

        return cacheControlHeader;
    }
}
