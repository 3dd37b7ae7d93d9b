/*
 * Configures the notifications API on top of the shared base startup: it turns the event bus on,
 * registers repositories, services, command handlers and event handlers, and adds a SignalR hub.
 * Commands from the controllers go through the command broker to the handler registered for each
 * command type. Events from the bus go to the three handlers subscribed in ConfigureEventBus.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using CalveFen.Infra;
using CalveFen.Infra.Brokers;
using CalveFen.Core.Domain;
using CalveFen.Core.Events;
using CalveFen.Notifications.Application.Commands;
using CalveFen.Notifications.Application.EventHandlers;
using CalveFen.Notifications.Application.Handlers;
using CalveFen.Notifications.Application.Hubs;
using CalveFen.Notifications.Application.Interfaces;
using CalveFen.Notifications.Application.Services;
using CalveFen.Notifications.Data;
using CalveFen.Notifications.Data.Repositories;
using CalveFen.Notifications.Data.Interfaces;
using CalveFen.Notifications.Domain.Events;
using MediatR;
using Microsoft.AspNetCore.SignalR;

namespace CalveFen.Notifications.API
{
    public class Startup : BaseStartup<NotificationsContext>
    {
        public Startup(IConfiguration configuration) : base(configuration)
        {
            // The constructor runs before the host calls ConfigureServices and Configure, so the
            // base already sees UseBus as true there.
            UseBus = true;
        }

        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddOptions();

            base.ConfigureServices(services);
        }

        public override void RegisterServices(IServiceCollection services)
        {
            base.RegisterServices(services);

            #region Repositories

            // Each scoped registration gives one instance per request scope, shared by everything
            // resolved in that request.
            services.AddScoped<ISubscriptionsRepository, SubscriptionsRepository>();
            services.AddScoped<ISubjectsRepository, SubjectsRepository>();
            services.AddScoped<IAdminTasksRepository, AdminTaskRepository>();
            services.AddScoped<INotificationsRepository, NotificationsRepository>();

            #endregion

            #region Services

            services.AddScoped<IAdminTasksService, AdminTasksService>();
            services.AddScoped<INotificationsService, NotificationsService>();
            services.AddScoped<ISubjectsService, SubjectsService>();
            services.AddScoped<ISubscriptionsService, SubscriptionsService>();
            services.AddScoped<IMailerService, MailerService>();

            // The live hub knows each connection's user by the token's Name claim.
            services.AddSignalR();
            // This registration comes after AddSignalR, so it is the IUserIdProvider resolved in
            // place of SignalR's default.
            services.AddSingleton<IUserIdProvider, NameUserIdProvider>();

            #endregion Services

            #region Commands and Handlers

            services.AddScoped<IRequestHandler<EditSubscriptionCommand, bool>, SubjectHandler>();
            // NotificationHandler serves two command types; every one of them must be listed
            // here, or the broker cannot resolve it.
            services.AddScoped<IRequestHandler<MarkNotificationReadCommand, bool>, NotificationHandler>();
            services.AddScoped<IRequestHandler<MarkAllNotificationReadCommand, bool>, NotificationHandler>();
            // SubjectHandler is also registered for EditSubscriptionCommand with a bool result.
            // Here its result is int, and MediatR's constraint makes this type argument match the
            // result the command declares.
            services.AddScoped<IRequestHandler<CreateSubjectCommand, int>, SubjectHandler>();
            services.AddScoped<IRequestHandler<MarkTaskDoneCommand, bool>, TaskHandler>();

            // The controllers only ever resolve ICommandBroker and never the handlers directly.
            services.AddScoped<ICommandBroker, CommandBroker>();

            // The bus resolves these by their own type, from a scope of its own per event.
            services.AddScoped<AdminTaskRequiredEventHandler>();
            services.AddScoped<SubjectNotificationEventHandler>();
            services.AddScoped<UserNotificationEventHandler>();

            #endregion Commands and Handlers
        }

        public override void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            // UseEndpoints below depends on the routing that the base pipeline sets up, so
            // base.Configure must run first.
            base.Configure(app, env);

            // base.Configure has already run ConfigureEventBus; the hub joins the endpoints routed there.
            app.UseEndpoints(endpoints => endpoints.MapHub<NotificationsHub>("/hubs/notifications"));
        }

        /// <summary>
        /// The base sets Bus; then each event from the bus goes to its handler.
        /// </summary>
        protected override void ConfigureEventBus(IApplicationBuilder app)
        {
            base.ConfigureEventBus(app);
            Bus.Subscribe<AdminTaskRequiredEvent, AdminTaskRequiredEventHandler>();
            // The type argument is part of the event type, so a SubjectNotificationEvent closed
            // over another type is a different event from this one.
            Bus.Subscribe<SubjectNotificationEvent<NotificationData>, SubjectNotificationEventHandler>();
            Bus.Subscribe<UserNotificationEvent<NotificationData>, UserNotificationEventHandler>();
        }
    }
}
