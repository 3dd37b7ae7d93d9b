/*
 * Sets up an Entity Framework Core context on SQLite and exposes one DbSet per domain entity. The
 * connection string is read from the injected configuration inside OnConfiguring rather than
 * passed in as DbContextOptions, so the context can only be built from an IConfiguration. Global
 * query filters hide rows whose DeletedAt is set, for the entity types listed in OnModelCreating.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.Extensions.Configuration;
using CalveFen.Agrimap.Domain.Models;

namespace CalveFen.Agrimap.Data.Contexts
{
    /// <summary>
    /// Unit of work over SQLite for the geolocation records; each DbSet below maps one entity
    /// type to its table.
    /// </summary>
    public class GeolocContext : DbContext
    {
        /// <summary>
        /// Kept from the constructor only so OnConfiguring can read the connection string; it has
        /// no setter.
        /// </summary>
        private IConfiguration Configuration { get; }
        public DbSet<Farmer> Farmers { get; set; }
        public DbSet<Farm> Farms { get; set; }
        public DbSet<Plot> Plots { get; set; }
        public DbSet<Culture> Cultures { get; set; }
        public DbSet<Variety> Varieties { get; set; }
        public DbSet<Governorate> Governorates { get; set; }
        public DbSet<Delegation> Delegations { get; set; }
        public DbSet<Imada> Imadas { get; set; }
        public DbSet<WaterSource> WaterSources { get; set; }
        public DbSet<Season> Seasons { get; set; }
        public DbSet<FarmSeasonData> FarmSeasonData { get; set; }
        public DbSet<LandingSite> LandingSites { get; set; }
        public DbSet<CollectionCenter> CollectionCenters { get; set; }
        public DbSet<Nursery> Nurseries { get; set; }
        public DbSet<Region> Regions { get; set; }
        public DbSet<PlotSoilData> PlotSoilDatas { get; set; }


        /// <summary>
        /// The provider is picked in OnConfiguring, so no DbContextOptions argument is needed here.
        /// </summary>
        public GeolocContext(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Configuration must hold a ConnectionStrings entry named "DBConnection".
            optionsBuilder.UseSqlite((Configuration.GetConnectionString("DBConnection")));
        }

        /// <summary>
        /// Soft-deleted rows (DeletedAt set) are left out of every query.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Only CollectionCenter, Culture, Farm and Farmer get a filter, so other sets still
            // return rows with DeletedAt set; IgnoreQueryFilters lifts these filters for a single
            // query.
            modelBuilder.Entity<CollectionCenter>().HasQueryFilter(x => x.DeletedAt == null);
            modelBuilder.Entity<Culture>().HasQueryFilter(x => x.DeletedAt == null);
            modelBuilder.Entity<Farm>().HasQueryFilter(x => x.DeletedAt == null);
            modelBuilder.Entity<Farmer>().HasQueryFilter(x => x.DeletedAt == null);
        }
    }
}
