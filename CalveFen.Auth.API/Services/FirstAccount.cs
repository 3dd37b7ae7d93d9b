/*
 * Seeds the Auth database: it makes sure the SuperAdmin and Admin roles exist. Only when no user
 * holds SuperAdmin does it create one from configuration and add it to that role. Each Identity
 * call is blocked on in turn inside a service scope of its own, so Create can run outside any
 * request.
 */
using System;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using CalveFen.Auth.Domain.Models;

namespace CalveFen.Auth.API.Services
{
    /// <summary>
    /// The first account: the roles SuperAdmin and Admin, and one SuperAdmin user named by
    /// SuperAdmin:UserName and SuperAdmin:Password, each created when missing.
    /// </summary>
    public static class FirstAccount
    {
        public static void Create(IServiceProvider services, IConfiguration configuration)
        {
            // RoleManager and UserManager are scoped, and disposing the scope on return releases
            // them.
            using var scope = services.CreateScope();
            var roleManager = scope.ServiceProvider.GetRequiredService<RoleManager<IdentityRole>>();
            var userManager = scope.ServiceProvider.GetRequiredService<UserManager<User>>();

            foreach (var role in new[] { "SuperAdmin", "Admin" })
            {
                if (!roleManager.RoleExistsAsync(role).GetAwaiter().GetResult())
                    roleManager.CreateAsync(new IdentityRole(role)).GetAwaiter().GetResult();
            }

            // A later run finds the SuperAdmin and stops here.
            if (userManager.GetUsersInRoleAsync("SuperAdmin").GetAwaiter().GetResult().Count > 0)
                return;

            var user = new User { UserName = configuration["SuperAdmin:UserName"], Firstname = "Super", Lastname = "Admin" };
            var result = userManager.CreateAsync(user, configuration["SuperAdmin:Password"]).GetAwaiter().GetResult();
            // Identity rejects, for instance, a taken name or a password failing its rules; the
            // first reason goes into the exception.
            if (!result.Succeeded)
                throw new InvalidOperationException("The first SuperAdmin could not be created: " + result.Errors.First().Description);
            // Runs only after creation succeeded, once the user row exists to link the role to.
            userManager.AddToRoleAsync(user, "SuperAdmin").GetAwaiter().GetResult();
        }
    }
}
