// Stand-in for the POS back-end: the shape of seed.json, the data the server starts with.
using Api.Models;
using Api.Models.Linking;
using Api.Models.Tawseel;

namespace PosServer;

public class Seed
{
    public OrganizationModel Organization { get; set; }
    public StoreModel Store { get; set; }
    public Guid BillPrinterId { get; set; }
    public Guid KitchenPrinterId { get; set; }
    public List<PrinterModel> Printers { get; set; }
    public List<UserModel> Users { get; set; }
    public List<SeedPrivilege> Privileges { get; set; }
    public List<BoardModel> Boards { get; set; }
    public List<CategoryModel> Categories { get; set; }
    public List<AdditionModel> Additions { get; set; }
    public List<SeedProduct> Products { get; set; }
    public List<AccountModel> Accounts { get; set; }
    public List<DriverModel> Drivers { get; set; }
    public List<JournalModel> Journals { get; set; }
    public List<SeedCoupon> Coupons { get; set; }
    public List<SeedLinkingOrganization> Linking { get; set; }
    public TawseelSeed Tawseel { get; set; }
}

/// <summary>Every privilege flag is granted but the denied ones.</summary>
public class SeedPrivilege
{
    public Guid UserId { get; set; }
    public List<string> Denied { get; set; } = new();
}

public class SeedProduct : ProductModel
{
    public List<ProductUnitModel> Units { get; set; } = new();
    public List<Guid> AdditionIds { get; set; } = new();
    public List<SeedOption> Options { get; set; } = new();
}

public class SeedOption
{
    public Guid Id { get; set; }
    public string Title { get; set; }
    public int MaxCount { get; set; }
    public int Qty { get; set; }
    public List<Guid> AdditionIds { get; set; } = new();
}

public class SeedCoupon
{
    public string Code { get; set; }
    public decimal Percent { get; set; }
}

public class SeedLinkingOrganization : LinkingOrganization
{
    public List<TaxType> TaxTypes { get; set; } = new();
    public List<ChartOfAccount> ChartOfAccounts { get; set; } = new();
}

public class TawseelSeed
{
    public List<IdName> Authorities { get; set; }
    public List<IdName> CancellationReasons { get; set; }
    public List<IdName> Regions { get; set; }
    public List<SeedCity> Cities { get; set; }
    public List<IdName> Categories { get; set; }
    public List<IdName> IdentityTypes { get; set; }
    public List<IdName> PaymentMethods { get; set; }
    public List<IdName> CarTypes { get; set; }
    public List<IdName> Countries { get; set; }
}

public class SeedCity : IdName
{
    public string regionId { get; set; }
}
