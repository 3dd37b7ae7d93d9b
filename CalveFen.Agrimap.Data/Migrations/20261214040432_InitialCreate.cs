/*
 * Builds the whole SQLite schema of the agricultural map: lookup tables for places, crops,
 * seasons, nurseries and collection points, then farmers, their farms and plots, and the records
 * hanging off them. Up creates the tables in an order where each comes after every table it
 * references, then adds one index per foreign key column. Down drops them in the reverse
 * dependency order, so no table is dropped while another still points at it. Deletes cascade down
 * the ownership chain from farmer to farm to plot to soil readings, while links to lookup rows
 * such as regions, varieties or nurseries have no delete action, so deleting a still-referenced
 * lookup row fails. The SQLite provider's mapping shows in the column types: dates are TEXT, flags
 * are INTEGER and measures are REAL.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace CalveFen.Agrimap.Data.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Comes first, among the tables that reference nothing, so later foreign keys have a
            // table to point at. The Sqlite:Autoincrement annotation makes Id an AUTOINCREMENT
            // key: with rows 1 to 5 and row 5 deleted, the next insert gets 6, never 5 again.
            // DeletedAt is a nullable timestamp; nothing in this schema filters on it, so a row
            // that has a value still satisfies the farmers' foreign key and still shows in plain
            // queries.
            migrationBuilder.CreateTable(
                name: "CollectionCenters",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Code = table.Column<string>(type: "TEXT", nullable: true),
                    DeletedAt = table.Column<DateTime>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The primary key name follows the PK_ plus table name pattern used by every
                    // table here; later migrations that alter a key refer to it by this name.
                    table.PrimaryKey("PK_CollectionCenters", x => x.Id);
                });

            // Parent of Varieties with a cascade, and referenced by Plots with no action: deleting
            // a culture removes its varieties. The whole delete fails while any plot names the
            // culture or one of those varieties.
            migrationBuilder.CreateTable(
                name: "Cultures",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Code = table.Column<string>(type: "TEXT", nullable: true),
                    DeletedAt = table.Column<DateTime>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Cultures", x => x.Id);
                });

            // Top of the place hierarchy, with Delegations under it and Imadas under those, and it
            // has no DeletedAt column. Deleting a governorate cascades to its delegations and then
            // to their imadas. The delete fails if any farm references the governorate, one of
            // those delegations or one of those imadas.
            migrationBuilder.CreateTable(
                name: "Governorates",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Code = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Governorates", x => x.Id);
                });

            // Has the same shape as Nurseries. It is referenced only by Farmers.LandingSiteId,
            // which has no delete action, so a landing site can't be deleted while a farmer still
            // points at it.
            migrationBuilder.CreateTable(
                name: "LandingSites",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Code = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LandingSites", x => x.Id);
                });

            // Referenced by both Farms and Plots through nullable keys with no delete action, so a
            // nursery can't be deleted while any farm or plot still names it.
            migrationBuilder.CreateTable(
                name: "Nurseries",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Code = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Nurseries", x => x.Id);
                });

            // TargetArea is an optional REAL. The integer Id is the kind of value RegionsIds
            // parses from the token's RegionId claims, and Farmers.RegionId points here. There is
            // no DeletedAt, so a region can only be removed outright, and only once no farmer
            // references it.
            migrationBuilder.CreateTable(
                name: "Regions",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Code = table.Column<string>(type: "TEXT", nullable: true),
                    TargetArea = table.Column<float>(type: "REAL", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Regions", x => x.Id);
                });

            // Label is optional, but both dates and IsCurrent are required. The schema itself
            // keeps neither StartDate before EndDate nor a limit on how many rows have IsCurrent
            // set. Advance and FarmSeasonData cascade from a season, but Plots.SeasonId has no
            // action, so a season used by any plot can't be deleted.
            migrationBuilder.CreateTable(
                name: "Seasons",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Label = table.Column<string>(type: "TEXT", nullable: true),
                    StartDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    EndDate = table.Column<DateTime>(type: "TEXT", nullable: false),
                    IsCurrent = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Seasons", x => x.Id);
                });

            // Each variety must belong to a culture: CultureId is required and cascades.
            // SuitableRegions is a free TEXT column with no key into Regions, so deleting a region
            // leaves it unchanged. The expected dates, tonnage and heat requirement are all
            // optional.
            migrationBuilder.CreateTable(
                name: "Varieties",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Code = table.Column<string>(type: "TEXT", nullable: true),
                    ExpectedHarvestDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    ExpectedSowingDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    ExpectedTonnage = table.Column<float>(type: "REAL", nullable: true),
                    RefErp = table.Column<string>(type: "TEXT", nullable: true),
                    HeatRequirement = table.Column<float>(type: "REAL", nullable: true),
                    SuitableRegions = table.Column<string>(type: "TEXT", nullable: true),
                    CultureId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The cascade key means deleting culture C removes every variety of C in the
                    // same statement. The IX_Varieties_CultureId index added later lets that
                    // cascade find those rows without scanning the table.
                    table.PrimaryKey("PK_Varieties", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Varieties_Cultures_CultureId",
                        column: x => x.CultureId,
                        principalTable: "Cultures",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Comes after Governorates, following the rule that each table follows the tables it
            // references. GovernorateId is required, so every delegation belongs to exactly one
            // governorate.
            migrationBuilder.CreateTable(
                name: "Delegations",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Code = table.Column<string>(type: "TEXT", nullable: true),
                    GovernorateId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Delegations", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Delegations_Governorates_GovernorateId",
                        column: x => x.GovernorateId,
                        principalTable: "Governorates",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The centre of the ownership chain: Advance and Farms cascade from a farmer, while
            // the farmer's own links to a collection centre, landing site and region are optional
            // and have no delete action. AssignedEngineerId is TEXT, the same type of value
            // EngineerId returns from the UserId claim. Status and PaymentType are stored as
            // integers. The Creation and LastUpdate groups each hold a date, a user id and a user
            // name, all nullable.
            migrationBuilder.CreateTable(
                name: "Farmers",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    FirstName = table.Column<string>(type: "TEXT", nullable: true),
                    LastName = table.Column<string>(type: "TEXT", nullable: true),
                    CIN = table.Column<string>(type: "TEXT", nullable: true),
                    Phone1 = table.Column<string>(type: "TEXT", nullable: true),
                    Phone2 = table.Column<string>(type: "TEXT", nullable: true),
                    Address = table.Column<string>(type: "TEXT", nullable: true),
                    Email = table.Column<string>(type: "TEXT", nullable: true),
                    TaxCode = table.Column<string>(type: "TEXT", nullable: true),
                    RefErp = table.Column<string>(type: "TEXT", nullable: true),
                    Company = table.Column<string>(type: "TEXT", nullable: true),
                    Status = table.Column<int>(type: "INTEGER", nullable: true),
                    AssignedEngineerName = table.Column<string>(type: "TEXT", nullable: true),
                    AssignedEngineerId = table.Column<string>(type: "TEXT", nullable: true),
                    PaymentType = table.Column<int>(type: "INTEGER", nullable: true),
                    ContractSigned = table.Column<bool>(type: "INTEGER", nullable: false),
                    LandingSiteId = table.Column<int>(type: "INTEGER", nullable: true),
                    CollectionCenterId = table.Column<int>(type: "INTEGER", nullable: true),
                    RegionId = table.Column<int>(type: "INTEGER", nullable: true),
                    CreationDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    CreationUserId = table.Column<string>(type: "TEXT", nullable: true),
                    CreationUserName = table.Column<string>(type: "TEXT", nullable: true),
                    LastUpdateDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    LastUpdateUserId = table.Column<string>(type: "TEXT", nullable: true),
                    LastUpdateUserName = table.Column<string>(type: "TEXT", nullable: true),
                    DeletedAt = table.Column<DateTime>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // ContractSigned is the only required column besides Id; every other farmer
                    // field, the three lookup keys included, may be null.
                    table.PrimaryKey("PK_Farmers", x => x.Id);
                    // These three keys give no onDelete, so the default, no action, applies:
                    // deleting a collection centre, landing site or region that farmers still
                    // reference fails instead of clearing their key.
                    table.ForeignKey(
                        name: "FK_Farmers_CollectionCenters_CollectionCenterId",
                        column: x => x.CollectionCenterId,
                        principalTable: "CollectionCenters",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Farmers_LandingSites_LandingSiteId",
                        column: x => x.LandingSiteId,
                        principalTable: "LandingSites",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Farmers_Regions_RegionId",
                        column: x => x.RegionId,
                        principalTable: "Regions",
                        principalColumn: "Id");
                });

            // Lowest level of the place hierarchy. DelegationId is required and cascades, so
            // deleting delegation D removes every imada under D, and that fails if a farm still
            // references one of them.
            migrationBuilder.CreateTable(
                name: "Imadas",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Code = table.Column<string>(type: "TEXT", nullable: true),
                    DelegationId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Imadas", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Imadas_Delegations_DelegationId",
                        column: x => x.DelegationId,
                        principalTable: "Delegations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each row needs both a farmer and a season and cascades from either: deleting season
            // S removes every advance in S, across all farmers. Amount is a required REAL, while
            // Type and Date may be null. Both parents are created earlier in Up.
            migrationBuilder.CreateTable(
                name: "Advance",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Type = table.Column<int>(type: "INTEGER", nullable: true),
                    Amount = table.Column<float>(type: "REAL", nullable: false),
                    Date = table.Column<DateTime>(type: "TEXT", nullable: true),
                    FarmerId = table.Column<int>(type: "INTEGER", nullable: false),
                    SeasonId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Advance", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Advance_Farmers_FarmerId",
                        column: x => x.FarmerId,
                        principalTable: "Farmers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Advance_Seasons_SeasonId",
                        column: x => x.SeasonId,
                        principalTable: "Seasons",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Only FarmerId and the Active flag are required. The governorate, delegation and
            // imada keys are each optional and independent, so nothing here makes a farm's imada
            // lie inside its delegation. Latitude and Longitude are TEXT here while PlotSoilDatas
            // keeps coordinates as REAL, so moving a point between the two means converting it.
            migrationBuilder.CreateTable(
                name: "Farms",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Latitude = table.Column<string>(type: "TEXT", nullable: true),
                    Longitude = table.Column<string>(type: "TEXT", nullable: true),
                    Overlay = table.Column<string>(type: "TEXT", nullable: true),
                    MonitoringId = table.Column<string>(type: "TEXT", nullable: true),
                    Area = table.Column<float>(type: "REAL", nullable: true),
                    Color = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    LandOwnership = table.Column<int>(type: "INTEGER", nullable: true),
                    Active = table.Column<bool>(type: "INTEGER", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "TEXT", nullable: true),
                    FarmerId = table.Column<int>(type: "INTEGER", nullable: false),
                    GovernorateId = table.Column<int>(type: "INTEGER", nullable: true),
                    DelegationId = table.Column<int>(type: "INTEGER", nullable: true),
                    ImadaId = table.Column<int>(type: "INTEGER", nullable: true),
                    NurseryId = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    // Farms need Delegations, Farmers, Governorates, Imadas and Nurseries to
                    // exist, which is why they come after all five in Up.
                    table.PrimaryKey("PK_Farms", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Farms_Delegations_DelegationId",
                        column: x => x.DelegationId,
                        principalTable: "Delegations",
                        principalColumn: "Id");
                    // The only cascading key on Farms: deleting a farmer removes all their farms,
                    // and from there those farms' plots, season data and water sources.
                    table.ForeignKey(
                        name: "FK_Farms_Farmers_FarmerId",
                        column: x => x.FarmerId,
                        principalTable: "Farmers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Farms_Governorates_GovernorateId",
                        column: x => x.GovernorateId,
                        principalTable: "Governorates",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Farms_Imadas_ImadaId",
                        column: x => x.ImadaId,
                        principalTable: "Imadas",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Farms_Nurseries_NurseryId",
                        column: x => x.NurseryId,
                        principalTable: "Nurseries",
                        principalColumn: "Id");
                });

            // Cascades from both farm and season. The FarmId and SeasonId indexes are plain, not
            // unique, so the same farm and season pair can appear more than once. Crate and tray
            // counts are nullable integers, so a missing count is stored as null, not zero.
            migrationBuilder.CreateTable(
                name: "FarmSeasonData",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ReceivedCrates = table.Column<int>(type: "INTEGER", nullable: true),
                    BrokenCrates = table.Column<int>(type: "INTEGER", nullable: true),
                    ReceivedTrays = table.Column<int>(type: "INTEGER", nullable: true),
                    NonCompliantTrays = table.Column<int>(type: "INTEGER", nullable: true),
                    AssignedEngineerName = table.Column<string>(type: "TEXT", nullable: true),
                    AssignedEngineerId = table.Column<string>(type: "TEXT", nullable: true),
                    FarmId = table.Column<int>(type: "INTEGER", nullable: false),
                    SeasonId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // Its two engineer columns repeat those on Farmers as TEXT, with no key tying
                    // either to another table.
                    table.PrimaryKey("PK_FarmSeasonData", x => x.Id);
                    table.ForeignKey(
                        name: "FK_FarmSeasonData_Farms_FarmId",
                        column: x => x.FarmId,
                        principalTable: "Farms",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_FarmSeasonData_Seasons_SeasonId",
                        column: x => x.SeasonId,
                        principalTable: "Seasons",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Owned by a farm through a required FarmId that cascades. Every other reference, to
            // culture, nursery, season and both varieties, is optional and has no delete action.
            // ZRP, MechanicalHarvesting, Interleaf and Mulch are required flags stored as 0 or 1,
            // so each new row needs a value for all four, while the planting and harvest numbers
            // and dates may be null. Status is TEXT here but an INTEGER on Farmers.
            migrationBuilder.CreateTable(
                name: "Plots",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Overlay = table.Column<string>(type: "TEXT", nullable: true),
                    MonitoringId = table.Column<string>(type: "TEXT", nullable: true),
                    Area = table.Column<float>(type: "REAL", nullable: true),
                    PlantedArea = table.Column<float>(type: "REAL", nullable: true),
                    Status = table.Column<string>(type: "TEXT", nullable: true),
                    Investment_Amount = table.Column<float>(type: "REAL", nullable: true),
                    Color = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Accessibility = table.Column<int>(type: "INTEGER", nullable: true),
                    ExpectedHarvestDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    ExpectedSowingDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    ExpectedTonnage = table.Column<float>(type: "REAL", nullable: true),
                    PlantNbr = table.Column<int>(type: "INTEGER", nullable: true),
                    CrateType = table.Column<int>(type: "INTEGER", nullable: true),
                    CrateNbr = table.Column<int>(type: "INTEGER", nullable: true),
                    BrokenCrateNbr = table.Column<int>(type: "INTEGER", nullable: true),
                    Density = table.Column<int>(type: "INTEGER", nullable: true),
                    ZRP = table.Column<bool>(type: "INTEGER", nullable: false),
                    MechanicalHarvesting = table.Column<bool>(type: "INTEGER", nullable: false),
                    HarvestRate = table.Column<float>(type: "REAL", nullable: true),
                    PlantingStartDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    PlantingEndDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    PlantingRate = table.Column<float>(type: "REAL", nullable: true),
                    PlantingType = table.Column<int>(type: "INTEGER", nullable: true),
                    Interleaf = table.Column<bool>(type: "INTEGER", nullable: false),
                    InterleafArea = table.Column<float>(type: "REAL", nullable: true),
                    SoilType = table.Column<int>(type: "INTEGER", nullable: true),
                    CulturalPrecedents = table.Column<string>(type: "TEXT", nullable: true),
                    Destination = table.Column<int>(type: "INTEGER", nullable: true),
                    Mulch = table.Column<bool>(type: "INTEGER", nullable: false),
                    FarmId = table.Column<int>(type: "INTEGER", nullable: false),
                    CultureId = table.Column<int>(type: "INTEGER", nullable: true),
                    ExpectedVarietyId = table.Column<int>(type: "INTEGER", nullable: true),
                    PlantedVarietyId = table.Column<int>(type: "INTEGER", nullable: true),
                    SeasonId = table.Column<int>(type: "INTEGER", nullable: true),
                    NurseryId = table.Column<int>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    // Plots is created after Cultures, Farms, Nurseries, Seasons and Varieties,
                    // every table its keys reference.
                    table.PrimaryKey("PK_Plots", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Plots_Cultures_CultureId",
                        column: x => x.CultureId,
                        principalTable: "Cultures",
                        principalColumn: "Id");
                    // Deleting farm F removes its plots here, and each removed plot then removes
                    // its PlotSoilDatas rows through their own cascade.
                    table.ForeignKey(
                        name: "FK_Plots_Farms_FarmId",
                        column: x => x.FarmId,
                        principalTable: "Farms",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_Plots_Nurseries_NurseryId",
                        column: x => x.NurseryId,
                        principalTable: "Nurseries",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Plots_Seasons_SeasonId",
                        column: x => x.SeasonId,
                        principalTable: "Seasons",
                        principalColumn: "Id");
                    // Expected and planted variety are two separate keys into Varieties, each with
                    // its own constraint name and index. Nothing requires the two to match, or
                    // either to belong to the plot's CultureId.
                    table.ForeignKey(
                        name: "FK_Plots_Varieties_ExpectedVarietyId",
                        column: x => x.ExpectedVarietyId,
                        principalTable: "Varieties",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_Plots_Varieties_PlantedVarietyId",
                        column: x => x.PlantedVarietyId,
                        principalTable: "Varieties",
                        principalColumn: "Id");
                });

            // WaterFlow is a required REAL while Name and Type may be null. Rows go away with
            // their farm through the cascade on FarmId.
            migrationBuilder.CreateTable(
                name: "WaterSources",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Type = table.Column<int>(type: "INTEGER", nullable: true),
                    WaterFlow = table.Column<float>(type: "REAL", nullable: false),
                    FarmId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_WaterSources", x => x.Id);
                    table.ForeignKey(
                        name: "FK_WaterSources_Farms_FarmId",
                        column: x => x.FarmId,
                        principalTable: "Farms",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Soil readings per plot point: coordinates are required REALs, FetchedAt is required,
            // and SoilData is optional TEXT. It comes last in Up because it depends on Plots.
            // Deleting farmer F removes F's farms, then their plots, then these rows: three
            // cascades deep.
            migrationBuilder.CreateTable(
                name: "PlotSoilDatas",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Latitude = table.Column<double>(type: "REAL", nullable: false),
                    Longitude = table.Column<double>(type: "REAL", nullable: false),
                    FetchedAt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    SoilData = table.Column<string>(type: "TEXT", nullable: true),
                    PlotId = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PlotSoilDatas", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PlotSoilDatas_Plots_PlotId",
                        column: x => x.PlotId,
                        principalTable: "Plots",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // One index per foreign key column follows. SQLite doesn't index a referencing column
            // by itself, so without these, each cascade or key check on deleting a parent, and
            // each lookup of children by parent, would scan the child table. None of them is
            // unique.
            migrationBuilder.CreateIndex(
                name: "IX_Advance_FarmerId",
                table: "Advance",
                column: "FarmerId");

            migrationBuilder.CreateIndex(
                name: "IX_Advance_SeasonId",
                table: "Advance",
                column: "SeasonId");

            // Serves both listing a governorate's delegations and the cascade when a governorate
            // is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Delegations_GovernorateId",
                table: "Delegations",
                column: "GovernorateId");

            // The three Farmers indexes back the no-action checks: deleting a region looks up
            // farmers by RegionId before it is allowed.
            migrationBuilder.CreateIndex(
                name: "IX_Farmers_CollectionCenterId",
                table: "Farmers",
                column: "CollectionCenterId");

            migrationBuilder.CreateIndex(
                name: "IX_Farmers_LandingSiteId",
                table: "Farmers",
                column: "LandingSiteId");

            migrationBuilder.CreateIndex(
                name: "IX_Farmers_RegionId",
                table: "Farmers",
                column: "RegionId");

            migrationBuilder.CreateIndex(
                name: "IX_Farms_DelegationId",
                table: "Farms",
                column: "DelegationId");

            // The cascade from a deleted farmer finds that farmer's farms through this index.
            migrationBuilder.CreateIndex(
                name: "IX_Farms_FarmerId",
                table: "Farms",
                column: "FarmerId");

            migrationBuilder.CreateIndex(
                name: "IX_Farms_GovernorateId",
                table: "Farms",
                column: "GovernorateId");

            migrationBuilder.CreateIndex(
                name: "IX_Farms_ImadaId",
                table: "Farms",
                column: "ImadaId");

            migrationBuilder.CreateIndex(
                name: "IX_Farms_NurseryId",
                table: "Farms",
                column: "NurseryId");

            // Both FarmSeasonData indexes are single-column, so a query on farm and season
            // together uses one of them and filters the rest.
            migrationBuilder.CreateIndex(
                name: "IX_FarmSeasonData_FarmId",
                table: "FarmSeasonData",
                column: "FarmId");

            migrationBuilder.CreateIndex(
                name: "IX_FarmSeasonData_SeasonId",
                table: "FarmSeasonData",
                column: "SeasonId");

            migrationBuilder.CreateIndex(
                name: "IX_Imadas_DelegationId",
                table: "Imadas",
                column: "DelegationId");

            // The Plots indexes cover all six of its keys, FarmId for the cascade and the five
            // optional lookups for their no-action checks.
            migrationBuilder.CreateIndex(
                name: "IX_Plots_CultureId",
                table: "Plots",
                column: "CultureId");

            migrationBuilder.CreateIndex(
                name: "IX_Plots_ExpectedVarietyId",
                table: "Plots",
                column: "ExpectedVarietyId");

            migrationBuilder.CreateIndex(
                name: "IX_Plots_FarmId",
                table: "Plots",
                column: "FarmId");

            migrationBuilder.CreateIndex(
                name: "IX_Plots_NurseryId",
                table: "Plots",
                column: "NurseryId");

            migrationBuilder.CreateIndex(
                name: "IX_Plots_PlantedVarietyId",
                table: "Plots",
                column: "PlantedVarietyId");

            migrationBuilder.CreateIndex(
                name: "IX_Plots_SeasonId",
                table: "Plots",
                column: "SeasonId");

            // Lets the cascade from a deleted plot find its soil rows without scanning
            // PlotSoilDatas.
            migrationBuilder.CreateIndex(
                name: "IX_PlotSoilDatas_PlotId",
                table: "PlotSoilDatas",
                column: "PlotId");

            migrationBuilder.CreateIndex(
                name: "IX_Varieties_CultureId",
                table: "Varieties",
                column: "CultureId");

            // The last index covers the last foreign key; after it every foreign key column in the
            // schema has its own index.
            migrationBuilder.CreateIndex(
                name: "IX_WaterSources_FarmId",
                table: "WaterSources",
                column: "FarmId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops each table before every table it references: first the leaves Advance,
            // FarmSeasonData, PlotSoilDatas and WaterSources, then Plots, then Farms. Dropping
            // Farms before Plots, for example, would remove a table another still points at.
            migrationBuilder.DropTable(
                name: "Advance");

            migrationBuilder.DropTable(
                name: "FarmSeasonData");

            migrationBuilder.DropTable(
                name: "PlotSoilDatas");

            migrationBuilder.DropTable(
                name: "WaterSources");

            // Plots goes before Farms, Seasons, Varieties, Nurseries and Cultures, all of which it
            // references.
            migrationBuilder.DropTable(
                name: "Plots");

            migrationBuilder.DropTable(
                name: "Farms");

            // Seasons can go once Advance, FarmSeasonData and Plots, the tables referencing it,
            // are gone.
            migrationBuilder.DropTable(
                name: "Seasons");

            // Varieties goes after Plots, whose two variety keys point here, and before Cultures,
            // which it references.
            migrationBuilder.DropTable(
                name: "Varieties");

            // Farmers follows Farms and Advance, its only dependants, and precedes
            // CollectionCenters, LandingSites and Regions, which it references.
            migrationBuilder.DropTable(
                name: "Farmers");

            // Imadas goes before Delegations, and Delegations before Governorates, so the place
            // hierarchy is undone from the bottom up.
            migrationBuilder.DropTable(
                name: "Imadas");

            // Nurseries is safe to drop here because Farms and Plots, its only referrers, are
            // already gone.
            migrationBuilder.DropTable(
                name: "Nurseries");

            migrationBuilder.DropTable(
                name: "Cultures");

            migrationBuilder.DropTable(
                name: "CollectionCenters");

            migrationBuilder.DropTable(
                name: "LandingSites");

            migrationBuilder.DropTable(
                name: "Regions");

            // Delegations comes after Imadas and Farms, which reference it.
            migrationBuilder.DropTable(
                name: "Delegations");

            // Governorates is dropped last, after Delegations and Farms, the tables that reference
            // it, leaving none of the tables Up created.
            migrationBuilder.DropTable(
                name: "Governorates");
        }
    }
}
