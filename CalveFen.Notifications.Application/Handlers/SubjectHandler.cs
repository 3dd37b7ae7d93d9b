/*
 * Handles two MediatR commands on notification subjects: subscribing or unsubscribing a user for
 * one notification type, and creating a subject whose code is found from its name. Both handlers
 * do their work synchronously and return an already completed task. Bad input surfaces as
 * ArgumentException, thrown before any service is called.
 */
namespace CalveFen.Notifications.Application.Handlers
{
	using System;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using CalveFen.Core.Domain;
	using CalveFen.Notifications.Application.Commands;
	using CalveFen.Notifications.Application.Interfaces;
	using CalveFen.Notifications.Domain.Models;
	using MediatR;

	public class SubjectHandler : IRequestHandler<EditSubscriptionCommand, bool>,
		IRequestHandler<CreateSubjectCommand, int>
	{
		private readonly ISubjectsService _subjectsService;
		private readonly ISubscriptionsService _subscriptionsService;

		public SubjectHandler(ISubjectsService subjectsService, ISubscriptionsService subscriptionsService)
		{
			_subjectsService = subjectsService;
			_subscriptionsService = subscriptionsService;
		}

		/// <summary>
		/// A NotificationType that names no NotificationTypes member throws ArgumentException.
		/// </summary>
		public Task<bool> Handle(EditSubscriptionCommand request, CancellationToken cancellationToken)
		{
			// Case is ignored in the match, and a numeric string also parses, even to a value no
			// member has. The parse comes before either branch, so an unknown type leaves
			// subscriptions untouched.
			var type = Enum.Parse<NotificationTypes>(request.NotificationType, true);

			if (request.IsSubscribedUser)
				_subscriptionsService.Subscribe(request.SubjectId, request.UserId, type, request.UserEmail);
			else
				_subscriptionsService.Unsubscribe(request.SubjectId, request.UserId, type);

			return Task.FromResult(true);
		}

		/// <summary>
		/// A name that NotificationSubjectsNames does not spell throws ArgumentException.
		/// </summary>
		public Task<int> Handle(CreateSubjectCommand request, CancellationToken cancellationToken)
		{
			// Each public property of NotificationSubjectsNames is read with no instance, and its
			// value is compared to the requested name exactly and case-sensitively. The matching
			// property's own name is kept for the next step.
			var name = typeof(NotificationSubjectsNames).GetProperties()
				.FirstOrDefault(p => (string)p.GetValue(null) == request.SubjectName)
				?? throw new ArgumentException($"No notification subject is named '{request.SubjectName}'");

			// The code is the NotificationSubjects member named like the matched property, so the
			// two types must keep matching member names or Enum.Parse throws.
			var subject = _subjectsService.Create(new Subject
			{
				Name = request.SubjectName,
				Code = Enum.Parse<NotificationSubjects>(name.Name)
			});

			return Task.FromResult(subject.Id);
		}
	}
}
