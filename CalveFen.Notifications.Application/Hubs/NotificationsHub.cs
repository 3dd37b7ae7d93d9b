namespace CalveFen.Notifications.Application.Hubs
{
	using Microsoft.AspNetCore.Authorization;
	using Microsoft.AspNetCore.SignalR;
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Linq;
	using System.Security.Claims;
	using System.Threading.Tasks;

	/// <summary>
	/// Takes the Name claim as the SignalR user id, or null when there is none or the lookup
	/// throws.
	/// </summary>
	public class NameUserIdProvider : IUserIdProvider
	{
		public string GetUserId(HubConnectionContext connection)
		{
			try
			{
				var name = connection.User.FindFirst(ClaimTypes.Name);

				return name?.Value;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}

	[Authorize]
	public class NotificationsHub : Hub
	{
		/// <summary>
		/// Adds the connection to the group named after the Name claim, to one group per role and
		/// to the group named after the user's id.
		/// </summary>
		public async override Task OnConnectedAsync()
		{
			try
			{
				string name = Context.User.FindFirst(ClaimTypes.Name)?.Value;
				await Groups.AddToGroupAsync(Context.ConnectionId, name);
			}
			finally
			{
				List<string> roles = Context.User.Claims.Where(c => c.Type == ClaimTypes.Role).Select(x => x.Value).ToList();
				foreach (string role in roles)
				{
					await Groups.AddToGroupAsync(Context.ConnectionId, role);
				}
				string uid = Context.User.FindFirst("UserId")?.Value;
				await Groups.AddToGroupAsync(Context.ConnectionId, uid);
			}
			await base.OnConnectedAsync();
		}
	}
}
