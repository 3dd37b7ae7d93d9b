/*
 * Builds the auth API host on BaseStartup<AuthContext>. The base registers its services first,
 * then this class adds cookie policy, Swagger with a bearer scheme, controllers with Newtonsoft
 * JSON, Identity over AuthContext and the application services. Configure runs the base pipeline,
 * adds the exception page and Swagger UI in Development only, then calls FirstAccount.Create with
 * the root service provider on every start. RegisterServices and ConfigureEventBus are overridden
 * empty, so their calls add nothing.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.OpenApi.Models;
using Newtonsoft.Json.Serialization;
using CalveFen.Auth.Application.Interfaces;
using CalveFen.Auth.Application.Services;
using CalveFen.Auth.API.AutoMapper;
using CalveFen.Auth.API.Services;
using CalveFen.Auth.Data.Contexts;
using CalveFen.Auth.Data.Interfaces;
using CalveFen.Auth.Data.Repositories;
using CalveFen.Auth.Domain.Models;
using CalveFen.Infra;
using CalveFen.Infra.Services;
using System;
using System.Text.Json.Serialization;
using System.Reflection;


namespace CalveFen.Auth.API
{
    public class Startup : BaseStartup<AuthContext>
    {
        public Startup(IConfiguration configuration) : base(configuration) { }

        public override void ConfigureServices(IServiceCollection services)
        {
            // Runs first so the settings below can replace or add to what the base registers, as
            // with the v1 Swagger document.
            base.ConfigureServices(services);

            services.Configure<CookiePolicyOptions>(options =>
            {
                // This lambda determines whether user consent for non-essential cookies is needed for a given request.
                options.CheckConsentNeeded = context => true;
                options.MinimumSameSitePolicy = Microsoft.AspNetCore.Http.SameSiteMode.None;
            });

            services.AddSwaggerGen(options =>
            {
                // The base declares "v1"; declaring it again throws, so its description is replaced.
                options.SwaggerGeneratorOptions.SwaggerDocs["v1"] = new OpenApiInfo
                {
                    Version = "v1",
                    Title = GetType().Namespace,
                    Description = "A cool API"
                };

                // Full type names as schema ids keep two classes with the same short name in
                // different namespaces from clashing, e.g. CalveFen.Auth.API.ViewModels.UserVM
                // instead of UserVM.
                options.CustomSchemaIds(type => type.ToString());

                // Accepting every pair puts every endpoint into every Swagger document, whatever
                // its group name.
                options.DocInclusionPredicate((docName, description) => true);

                options.EnableAnnotations();
                // Define the BearerAuth scheme that's in use
                options.AddSecurityDefinition("bearerAuth", new OpenApiSecurityScheme()
                {
                    Description = "JWT Authorization header using the Bearer scheme",
                    Name = "Authorization",
                    In = ParameterLocation.Header,
                    Type = SecuritySchemeType.ApiKey,
                    Scheme = "bearer",
                    BearerFormat = "JWT"
                });

                // Applies the bearerAuth scheme to all operations; the empty array is its scope
                // list.
                options.AddSecurityRequirement(new OpenApiSecurityRequirement
                {
                    {
                        new OpenApiSecurityScheme
                        {
                            Reference = new OpenApiReference {Id = "bearerAuth", Type = ReferenceType.SecurityScheme}
                        },
                        new string[] { }
                    }
                });
                // Set the comments path for the Swagger JSON and UI.
                var xmlFile = $"{Assembly.GetExecutingAssembly().GetName().Name}.xml";
                // The XML documentation file, named after the assembly, is expected beside the
                // running binaries, so the project must generate it.
                var xmlPath = System.IO.Path.Combine(AppContext.BaseDirectory, xmlFile);
                options.IncludeXmlComments(xmlPath);

                
            });

            // DefaultContractResolver keeps C# property names as JSON keys, so responses carry
            // AccessToken rather than the camelCase accessToken that AddNewtonsoftJson writes by
            // default.
            services.AddControllers().AddNewtonsoftJson(x => x.SerializerSettings.ContractResolver = new DefaultContractResolver());
            services.AddControllersWithViews();
            services.AddRazorPages();

            // Registered by concrete type as one shared instance, so any state it holds lives for
            // the whole process.
            services.AddSingleton<AuthenticationService>();

            // Identity without its cookie schemes, so JWT bearer stays the default scheme; the
            // password rules let the first password, the phone number, pass.
            services.AddIdentityCore<User>(options =>
                {
                    options.Password.RequireNonAlphanumeric = false;
                    options.Password.RequireUppercase = false;
                    options.Password.RequireLowercase = false;
                    options.Password.RequiredLength = 1;
                })
                .AddRoles<IdentityRole>()
                .AddEntityFrameworkStores<AuthContext>();
            services.AddAutoMapper(typeof(AutoMapperProfile));

            // Transient: each resolution gets a new instance of these services and repositories.
            services.AddTransient<IRolesService, RolesService>();
            services.AddTransient<IUsersRepository, UsersRepository>();
            services.AddTransient<IUsersService, UsersService>();
            services.AddTransient<IAccountService, AccountService>();
            services.AddTransient<IPermissionsRepository, PermissionsRepository>();
            services.AddTransient<IPermissionsService, PermissionsService>();

            this.RegisterServices(services);
        }
        public override void RegisterServices(IServiceCollection services)
        {
        }
        public override void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            base.Configure(app, env);
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();

                app.UseSwagger();

                app.UseSwaggerUI(c =>
                {
                    c.SwaggerEndpoint("/swagger/v1/swagger.json", "GALRINO GEOLOC AUTH API");
                    // An empty prefix serves Swagger UI at the site root rather than at /swagger.
                    c.RoutePrefix = string.Empty;
                });
            }

            ConfigureEventBus(app);
            // Runs after the pipeline is set up, using the root provider rather than a request
            // scope.
            FirstAccount.Create(app.ApplicationServices, Configuration);
        }

        protected override void ConfigureEventBus(IApplicationBuilder app)
        {
        }
    }
}
