/*
 * Fixed code lists stored on the domain models; every member is numbered from 1, so the default
 * value 0 names no member.
 */
namespace CalveFen.Agrimap.Domain.Models;

/// <summary>
/// Used by Farm.LandOwnership and FarmFilter.LandOwnership.
/// </summary>
public enum Ownerships
{
    Owned = 1,
    Rented = 2
}

public enum FarmerStatus
{
    Active = 1,
    Provisional = 2,
    Inactive = 3
}

public enum SoilTypes
{
    Heavy = 1,
    Light = 2,
    Mixed = 3
}

public enum WaterSourceTypes
{
    Well = 1,
    PPI = 2,
    Borehole = 3,
    Oued = 4
}

public enum PlantingTypes
{
    Manual = 1,
    Mechanical = 2
}

/// <summary>
/// Used by both Advance.Type and Farmer.PaymentType.
/// </summary>
public enum PaymentTypes
{
    Cash = 1,
    Check = 2,
    BankTransfer = 3
}

public enum AccessibilityTypes
{
    Van = 1,
    HeavyWeight = 2,
    SemiTrailer = 3,
    TiltingTrailer = 4
}

public enum CrateTypes
{
    YellowCrate = 1,
    RedCrate = 2,
    BlueCrate = 3
}

public enum PlotDestinations
{
    DCT = 1,
    TPE = 2,
    TPC = 3
}
