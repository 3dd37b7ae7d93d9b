using CalveFen.Auth.Domain.Models;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace CalveFen.Auth.Data.Contexts;

/// <summary>
/// Identity's tables over User, with permissions, refresh tokens and region access; the connection
/// string "DBConnection" is read from configuration.
/// </summary>
public class AuthContext : IdentityDbContext<User>
{
    private IConfiguration Configuration { get; }

    public DbSet<Permission> Permissions { get; set; }
    public DbSet<UserPermissions> UserPermissions { get; set; }
    public DbSet<PermissionsRoles> PermissionsRoles { get; set; }
    public DbSet<RefreshToken> RefreshTokens { get; set; }
    public DbSet<UserRegion> UserRegions { get; set; }

    public AuthContext(IConfiguration configuration)
    {
        Configuration = configuration;
    }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        => optionsBuilder.UseSqlite(Configuration.GetConnectionString("DBConnection"));

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);

        // The repositories remove grants by new key-only instances, so these keys are the pairs.
        modelBuilder.Entity<UserPermissions>().HasKey(up => new { up.UserId, up.PermissionId });
        modelBuilder.Entity<PermissionsRoles>().HasKey(pr => new { pr.PermissionId, pr.RoleId });
        modelBuilder.Entity<RefreshToken>().HasKey(rt => rt.Token);
        modelBuilder.Entity<User>().Navigation(u => u.UserRegions).AutoInclude();
    }
}
