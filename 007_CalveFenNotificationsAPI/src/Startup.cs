using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using CalveFen.EventBus.Interfaces;
using CalveFen.Infra;
using CalveFen.Infra.Attributes;
using CalveFen.Infra.Context;
using CalveFen.Infra.Policies;
using CalveFen.Notifications.Application.Commands;
using CalveFen.Notifications.Application.Handlers;
using CalveFen.Notifications.Application.IntegrationEvents.EventHandling;
using CalveFen.Notifications.Application.IntegrationEvents.Events;
using CalveFen.Notifications.Application.UnitOfWork;
using CalveFen.Notifications.Data;
using CalveFen.Notifications.Data.Repositories;
using CalveFen.Notifications.Data.UnitOfWork;
using CalveFen.Notifications.Domain.Interfaces;

namespace CalveFen.Notifications.API
{
    /// <summary>
    /// The shared base class drives registration and the pipeline; this class only adds the
    /// notification services and overrides the hooks below.
    /// </summary>
    public class Startup : BaseStartup<NotificationsContext>
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            // Options must be available before the base configuration runs, because the base may
            // bind settings during ConfigureServices.
            services.AddOptions();

            // Base registrations come after AddOptions so the options infrastructure is in place
            // first.
            base.ConfigureServices(services);
        }

        public override void RegisterServices(IServiceCollection services)
        {
            // Base registrations go first, so the scoped registrations below take precedence for
            // any interface registered twice.
            base.RegisterServices(services);

            #region Unit of work

            // Scoped so the unit of work shares one request lifetime with the repositories it
            // coordinates.
            services.AddScoped<ICommandUW, CommandUW>();

            #endregion Unit of work

            #region Repositories

            services.AddScoped<ISubscribedUserRepository, SubscribedUserRepository>();
            services.AddScoped<ISubjectRepository, SubjectRepository>();
            services.AddScoped<ITaskRepository, TaskRepository>();
            services.AddScoped<INotificationTypeRepository, NotificationTypeRepository>();
            services.AddScoped<INotificationRepository, NotificationRepository>();

            #endregion

            #region Commands and Handlers

            // SubjectHandler is registered for two request types, so each resolution creates its
            // own handler instance per scope.
            services.AddScoped<IRequestHandler<EditSubscriptionCommand, bool>, SubjectHandler>();
            // NotificationHandler serves three command types; every one of them must be listed
            // here, or the broker cannot resolve it.
            services.AddScoped<IRequestHandler<MarkNotificationReadCommand, bool>, NotificationHandler>();
            services.AddScoped<IRequestHandler<MarkAllNotificationReadCommand, bool>, NotificationHandler>();
            services.AddScoped<IRequestHandler<CreateSubjectCommand, int>, SubjectHandler>();
            services.AddScoped<IRequestHandler<NotifyCommand, bool>, NotificationHandler>();
            services.AddScoped<IRequestHandler<MarkTaskDoneCommand, bool>, TaskHandler>();

            // The handler is registered but no subscription is made in ConfigureEventBus below, so
            // nothing here routes NotifyEvent to it.
            services.AddScoped<IIntegrationEventHandler<NotifyEvent>, NotifyEventHandler>();

            #endregion Commands and Handlers
        }

        public override void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            base.Configure(app, env);

            // Runs after the base pipeline so the event bus is wired once the middleware is in
            // place.
            ConfigureEventBus(app);
        }

        /// <summary>
        /// Left empty, so the base event-bus configuration is replaced and no subscriptions are
        /// made.
        /// </summary>
        protected override void ConfigureEventBus(IApplicationBuilder app)
        {
        }
    }
}
