// Stand-in for the POS back-end: the data in memory, loaded from seed.json, and the rules of each
// API call. Every call answers a Draveza.ClassLib.ResponseModel. Callers hold the lock on this
// object.
using System.Reflection;
using System.Security.Cryptography;
using System.Text.Json;
using Api.Models;
using Api.Models.HomeSummary;
using Api.Models.Linking;
using Draveza.ClassLib;

namespace PosServer;

/// <summary>
/// Keeps the server's state in memory and applies each call's checks to it, changing the seed
/// objects it was given. That state is tokens, devices registered per subscription, privileges
/// built from each seed entry's denied flag names, product-addition links, orders and periods.
/// Order calls go through WithOrder, WithOpenOrder, WithLine and WithFreeBoard, which find the
/// order, refuse one that is not open and still attach the recalculated order to a refusal. Every
/// order reply runs Recalculate first, so totals, remaining, table and address come from the lines,
/// discounts and payments. Payments go through AfterPayment, which closes a fully paid order that
/// has products and prints its bill through Printing.
/// </summary>
public class PosData
{
    private readonly ServerSettings settings;
    private readonly Seed seed;
    private readonly Printing printing;
    private readonly Dictionary<string, Guid?> tokens = new();
    private readonly Dictionary<Guid, HashSet<string>> devices = new();
    private readonly Dictionary<Guid, UserPrivilegeModel> privileges = new();
    private readonly List<ProductAdditionModel> productAdditions = new();
    private readonly List<OrderState> orders = new();
    private readonly List<PeriodModel> periods = new();
    private readonly Dictionary<Guid, List<PosDeporting>> deports = new();

    public PosData(ServerSettings settings, Seed seed, Printing printing)
    {
        this.settings = settings;
        this.seed = seed;
        this.printing = printing;
        seed.Store.Organization = seed.Organization;
        foreach (SeedPrivilege grant in seed.Privileges)
        {
            var privilege = new UserPrivilegeModel { Id = Guid.NewGuid(), UserId = grant.UserId };
            foreach (PropertyInfo flag in typeof(UserPrivilegeModel).GetProperties().Where(p => p.PropertyType == typeof(bool)))
                flag.SetValue(privilege, !grant.Denied.Contains(flag.Name));
            privileges[grant.UserId] = privilege;
        }
        foreach (SeedProduct product in seed.Products)
        {
            product.Units.ForEach(unit => unit.ProductId = product.Id);
            product.AdditionIds.ForEach(id => AddLink(product.Id, id, null));
            product.Options.ForEach(option => option.AdditionIds.ForEach(id => AddLink(product.Id, id, option.Id)));
        }
    }

    private void AddLink(Guid productId, Guid additionId, Guid? optionId) => productAdditions.Add(new ProductAdditionModel
    {
        Id = Guid.NewGuid(),
        ProductId = productId,
        AdditionId = additionId,
        ProductOptionId = optionId,
        Addition = seed.Additions.First(a => a.Id == additionId)
    });

    #region Replies and views

    private static ResponseModel Ok(object data, object files = null) => new() { Success = 1, Data = data, Files = files };

    private static ResponseModel Fail(string message) => new() { Success = 0, Message = message };

    private static T Copy<T>(T value) => JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value));

    private static decimal Round(decimal value) => Extensions.Round(value, 2);

    private UserModel User(Guid? id) => seed.Users.FirstOrDefault(u => u.Id == id);

    private SeedProduct Product(Guid id) => seed.Products.FirstOrDefault(p => p.Id == id);

    private PrinterModel Printer(Guid id) => seed.Printers.FirstOrDefault(p => p.Id == id);

    private PeriodModel OpenPeriod() => periods.FirstOrDefault(p => p.ClosedBy == null);

    private UserModel UserView(UserModel user)
    {
        UserModel view = Copy(user);
        view.Password = null;
        view.Store = seed.Store;
        view.TicketPrinter = Printer(user.TicketPrinterId);
        return view;
    }

    private static ProductModel ProductView(SeedProduct p) => new()
    {
        Id = p.Id,
        CategoryId = p.CategoryId,
        Title = p.Title,
        TitleAr = p.TitleAr,
        TitleEn = p.TitleEn,
        Description = p.Description,
        DescriptionAr = p.DescriptionAr,
        DescriptionEn = p.DescriptionEn,
        Image = p.Image,
        Combo = p.Combo,
        Active = p.Active,
        UnitCount = p.Units.Count,
        Tobacco = p.Tobacco,
        AllStores = true
    };

    private ProductUnitModel UnitView(Guid unitId)
    {
        SeedProduct product = seed.Products.First(p => p.Units.Any(u => u.Id == unitId));
        ProductUnitModel unit = product.Units.First(u => u.Id == unitId);
        return new() { Id = unit.Id, ProductId = product.Id, Title = unit.Title, Price = unit.Price, Product = ProductView(product) };
    }

    /// <summary>
    /// LastOrderId is the open order on the table; tables joined by a merge share it.
    /// </summary>
    private BoardModel BoardView(BoardModel board) => new()
    {
        Id = board.Id,
        Title = board.Title,
        Category = board.Category,
        LastOrderId = orders.FirstOrDefault(o => o.IsOpen && o.BoardIds.Contains(board.Id))?.Order.Id
    };

    private AddressModel AddressView(Guid? id)
    {
        AccountModel account = seed.Accounts.FirstOrDefault(a => a.Addresses?.Any(d => d.Id == id) == true);
        if (account == null) return null;
        AddressModel address = account.Addresses.First(d => d.Id == id);
        return new()
        {
            Id = address.Id,
            AccountId = account.Id,
            Description = address.Description,
            Account = new() { Id = account.Id, Title = account.Title, Phone = account.Phone, Points = account.Points }
        };
    }

    /// <summary>
    /// A line is Qty × Price less its discount, plus its additions; the order is its lines less the
    /// order discount and the coupon; Remaining is that less what was paid, never below 0.
    /// </summary>
    private void Recalculate(OrderState state)
    {
        OrderModel order = state.Order;
        foreach (OrderProductModel line in order.OrderProducts)
        {
            line.OrderProductsAdditions.ForEach(a => a.Total = Round(a.Qty * a.Price));
            line.Total = Round(line.Qty * line.Price * (100 - line.DiscountPer) / 100 + line.OrderProductsAdditions.Sum(a => a.Total));
        }
        decimal lines = order.OrderProducts.Sum(l => l.Total);
        order.Total = Math.Max(0, Round(lines * (100 - state.DiscountPer - state.CouponPer) / 100));
        order.Remaining = Math.Max(0, order.Total - state.Paid);
        order.Board = state.BoardIds.Count == 0 ? null : BoardView(seed.Boards.First(b => b.Id == state.BoardIds[0]));
        order.Address = AddressView(order.AddressId);
    }

    private ResponseModel Reply(OrderState state, object files = null)
    {
        Recalculate(state);
        return Ok(state.Order, files);
    }

    /// <summary>
    /// After a payment: an order with products and nothing remaining is closed, which frees its
    /// tables, and its bill is printed.
    /// </summary>
    private ResponseModel AfterPayment(OrderState state)
    {
        Recalculate(state);
        if (state.Order.OrderProducts.Count == 0 || state.Order.Remaining > 0) return Reply(state);
        state.Order.Status = (int)OrderStatus.Closed;
        return Reply(state, new[] { PrintBill(state) });
    }

    private ResponseModel WithOrder(Guid id, Func<OrderState, ResponseModel> action)
    {
        OrderState state = orders.FirstOrDefault(o => o.Order.Id == id);
        if (state == null) return Fail("Unknown order");
        // A refusal still carries the order as it stands, since the POS shows whatever Data holds.
        ResponseModel response = action(state);
        if (response.Success == 0) response.Data = Reply(state).Data;
        return response;
    }

    private ResponseModel WithOpenOrder(Guid id, Func<OrderState, ResponseModel> action)
        => WithOrder(id, state => state.IsOpen ? action(state) : Fail("The order is closed"));

    private ResponseModel WithFreeBoard(Guid boardId, Func<BoardModel, ResponseModel> action)
    {
        BoardModel board = seed.Boards.FirstOrDefault(b => b.Id == boardId);
        if (board == null) return Fail("Unknown table");
        return BoardView(board).LastOrderId == null ? action(board) : Fail("The table has an open order");
    }

    #endregion

    #region Authentication and users

    public bool TryToken(string token, out Guid? userId) => tokens.TryGetValue(token, out userId);

    private string NewToken(Guid? userId)
    {
        string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
        tokens[token] = userId;
        return token;
    }

    /// <summary>
    /// The app's token, only for the configured key and app user.
    /// </summary>
    public ResponseModel AppLogin(string key, AppLogin body)
        => key == settings.ApiKey && body?.UserName == settings.AppUser && body?.Password == settings.AppPassword
            ? Ok(new { token = NewToken(null) })
            : Fail("Wrong application key or user");

    public ResponseModel CheckAppVersion(string key, VersionCheck body)
    {
        if (key != settings.ApiKey) return new() { Success = -1, Message = "Unknown application key" };
        if (Version.TryParse(body?.AppVersion, out Version version) && version >= Version.Parse(settings.AppVersion)) return Ok(null);
        return new() { Success = 0, Message = "A newer version is available", Data = new { url = settings.DownloadUrl } };
    }

    /// <summary>
    /// The DeviceID header is registered against the subscription; a new device past
    /// MaxDeviceCount is refused.
    /// </summary>
    public ResponseModel UserLogin(UserCredentials body, string deviceId)
    {
        UserModel user = seed.Users.FirstOrDefault(u => u.Uid == body?.Uid && u.Password == body?.Password);
        if (user == null) return Fail("Wrong user id or password");
        if (!user.Status) return Fail("The user is not active");
        SubscriptionModel subscription = seed.Organization.Subscription;
        if (!devices.TryGetValue(subscription.Id, out HashSet<string> known)) devices[subscription.Id] = known = new();
        if (!known.Contains(deviceId) && known.Count >= subscription.MaxDeviceCount)
            return Fail($"The subscription allows {subscription.MaxDeviceCount} devices, and all are in use");
        known.Add(deviceId);
        return Ok(UserView(user));
    }

    public ResponseModel UserToken(UserCredentials body)
    {
        UserModel user = seed.Users.FirstOrDefault(u => u.Uid == body?.Uid && u.Password == body?.Password);
        return user == null ? Fail("Wrong user id or password") : Ok(new { token = NewToken(user.Id) });
    }

    public ResponseModel UserLogOut(Guid id) => User(id) == null ? Fail("Unknown user") : Ok(null);

    /// <summary>
    /// The console stands in for the message the real service sends the user.
    /// </summary>
    public ResponseModel ForgetPassword(UidBody body)
    {
        UserModel user = seed.Users.FirstOrDefault(u => u.Uid == body?.Uid);
        if (user == null) return Fail("Unknown user id");
        user.Password = Extensions.RandomString(6);
        Console.WriteLine($"Message to {user.Phone}: the new password of user {user.Uid} is {user.Password}");
        return Ok(null);
    }

    public ResponseModel ForgetUid(PhoneBody body)
    {
        UserModel user = seed.Users.FirstOrDefault(u => u.Phone == body?.Phone);
        if (user == null) return Fail("Unknown phone");
        Console.WriteLine($"Message to {user.Phone}: your user id is {user.Uid}");
        return Ok(null);
    }

    public ResponseModel Privileges(Guid userId)
        => privileges.TryGetValue(userId, out UserPrivilegeModel privilege) ? Ok(privilege) : Fail("Unknown user");

    #endregion

    #region Boards and periods

    public ResponseModel Boards(Guid userId)
        => User(userId) == null ? Fail("Unknown user") : Ok(seed.Boards.Select(BoardView).ToList());

    public ResponseModel Board(Guid id)
    {
        BoardModel board = seed.Boards.FirstOrDefault(b => b.Id == id);
        return board == null ? Fail("Unknown table") : Ok(BoardView(board));
    }

    public ResponseModel LastOpenedPeriod(Guid userId)
    {
        PeriodModel period = OpenPeriod();
        return period == null ? Fail("No period is open") : Ok(period);
    }

    public ResponseModel OpenPeriod(Guid userId)
    {
        if (User(userId) == null) return Fail("Unknown user");
        if (OpenPeriod() != null) return Fail("A period is already open");
        var period = new PeriodModel { Id = Guid.NewGuid(), StoreId = seed.Store.Id, StartDate = DateTime.Now, CreatedBy = userId };
        periods.Add(period);
        return Ok(period);
    }

    private List<OrderState> OrdersIn(PeriodModel period)
        => orders.Where(o => o.Order.Status != (int)OrderStatus.Canceled && o.Created >= period.StartDate && (period.EndDate == null || o.Created <= period.EndDate)).ToList();

    public ResponseModel ClosePeriod(Guid userId)
    {
        PeriodModel period = OpenPeriod();
        if (period == null) return Fail("No period is open");
        List<OrderState> sales = OrdersIn(period);
        period.ClosedBy = userId;
        period.EndDate = DateTime.Now;
        period.Duration = period.EndDate - period.StartDate;
        period.Cash = sales.Sum(o => o.Cash);
        period.GrandTotal = sales.Sum(o => o.Order.Total);
        return Ok(period);
    }

    #endregion

    #region Products

    public ResponseModel Menu(Guid? userId)
    {
        if (User(userId) == null) return Fail("Unknown user");
        return Ok(seed.Products.Where(p => p.Active).Select(p => new ProductMenuDto
        {
            Id = p.Id,
            CategoryId = p.CategoryId,
            StoreId = seed.Store.Id,
            Title = p.Title,
            TitleAr = p.TitleAr,
            TitleEn = p.TitleEn,
            Description = p.Description,
            DescriptionAr = p.DescriptionAr,
            DescriptionEn = p.DescriptionEn,
            Image = p.Image,
            Combo = p.Combo,
            Active = p.Active,
            UnitCount = p.Units.Count,
            Tobacco = p.Tobacco,
            CategoryTitle = seed.Categories.First(c => c.Id == p.CategoryId).Title,
            CategoryImage = seed.Categories.First(c => c.Id == p.CategoryId).Image,
            Price = p.Units.FirstOrDefault()?.Price,
            PriceIncludeTax = seed.Organization.PriceIncludeTax,
            ProductUnits = p.Units.Select(u => new ProductMenuUnitDto { Id = u.Id, Title = u.Title, Price = u.Price }).ToList()
        }).ToList());
    }

    public ResponseModel BulkInfo(Guid id)
    {
        SeedProduct product = Product(id);
        if (product == null) return Fail("Unknown product");
        return Ok(new BulkProductModel
        {
            Product = ProductView(product),
            ProductUnits = product.Units.Select(u => UnitView(u.Id)).ToList(),
            ProductAdditions = productAdditions.Where(a => a.ProductId == id && a.ProductOptionId == null)
                .Select(a => new QtyProductAdditionModel { ProductAddition = a }).ToList(),
            ProductOptions = product.Options.Select(o => new CustomProductOptionModel
            {
                Id = o.Id,
                Title = o.Title,
                MaxCount = o.MaxCount,
                Qty = o.Qty,
                ProductAdditions = productAdditions.Where(a => a.ProductOptionId == o.Id)
                    .Select(a => new CheckedProductAdditionModel { ProductAddition = a }).ToList()
            }).ToList()
        });
    }

    #endregion

    #region Orders

    private OrderState NewOrder(string kind, Guid? userId, bool online)
    {
        var state = new OrderState
        {
            Order = new OrderModel
            {
                Id = Guid.NewGuid(),
                Num = (++seed.Store.LastOrderNum).ToString(),
                Kind = kind,
                Status = (int)OrderStatus.Pending,
                Store = seed.Store
            },
            StoreId = seed.Store.Id,
            UserId = userId,
            Online = online
        };
        orders.Add(state);
        return state;
    }

    private static OrderProductModel NewLine(ProductUnitModel unit, decimal qty)
        => new() { Id = Guid.NewGuid(), ProductUnitId = unit.Id, ProductUnit = unit, Qty = qty, Price = unit.Price };

    public ResponseModel OrderById(Guid id) => WithOrder(id, state => Reply(state));

    /// <summary>
    /// A Hall order on a free table, numbered after the store's last one.
    /// </summary>
    public ResponseModel AddOrder(Guid userId, Guid boardId)
    {
        if (User(userId) == null) return Fail("Unknown user");
        return WithFreeBoard(boardId, board =>
        {
            OrderState state = NewOrder(MainKind.Hall, userId, online: false);
            state.BoardIds.Add(board.Id);
            return Reply(state);
        });
    }

    public ResponseModel AddLine(Guid orderId, Guid productId) => WithOpenOrder(orderId, state =>
    {
        SeedProduct product = Product(productId);
        if (product == null || !product.Active) return Fail("Unknown product");
        state.Order.OrderProducts.Add(NewLine(UnitView(product.Units[0].Id), 1));
        return Reply(state);
    });

    private ResponseModel WithLine(Guid lineId, Func<OrderState, OrderProductModel, ResponseModel> action)
    {
        OrderState state = orders.FirstOrDefault(o => o.Order.OrderProducts.Any(l => l.Id == lineId));
        if (state == null) return Fail("Unknown order line");
        return WithOpenOrder(state.Order.Id, s => action(s, s.Order.OrderProducts.First(l => l.Id == lineId)));
    }

    /// <summary>
    /// Takes the line as the POS edited it; additions are priced from the catalog.
    /// </summary>
    public ResponseModel UpdateLine(OrderProductModel edited) => WithLine(edited?.Id ?? Guid.Empty, (state, line) =>
    {
        if (edited.Qty <= 0) return Fail("The quantity must be above zero");
        if (edited.Price < 0 || edited.DiscountPer < 0 || edited.DiscountPer > 100) return Fail("The price or the discount is not valid");
        SeedProduct product = Product(line.ProductUnit.ProductId);
        if (product.Units.All(u => u.Id != edited.ProductUnitId)) return Fail("The unit is not one of the product's");
        line.ProductUnitId = edited.ProductUnitId;
        line.ProductUnit = UnitView(edited.ProductUnitId);
        line.Qty = edited.Qty;
        line.Price = edited.Price;
        line.DiscountPer = edited.DiscountPer;
        line.Note = edited.Note;
        line.OrderProductsAdditions = (edited.OrderProductsAdditions ?? new())
            .Select(a => (Edited: a, Link: productAdditions.FirstOrDefault(p => p.Id == a.ProductAdditionId && p.ProductId == product.Id)))
            .Where(a => a.Link != null && a.Edited.Qty > 0)
            .Select(a => new OrderProductsAdditionModel
            {
                Id = a.Edited.Id,
                OrderProductId = line.Id,
                ProductAdditionId = a.Link.Id,
                Qty = a.Edited.Qty,
                Price = a.Link.Addition.Price,
                Cost = a.Link.Addition.Cost
            }).ToList();
        return Reply(state);
    });

    public ResponseModel DeleteLine(Guid id) => WithLine(id, (state, line) =>
    {
        state.Order.OrderProducts.Remove(line);
        return Reply(state);
    });

    public ResponseModel DeleteLines(Guid orderId) => WithOpenOrder(orderId, state =>
    {
        state.Order.OrderProducts.Clear();
        return Reply(state);
    });

    public ResponseModel AddNote(Guid id, NoteBody body) => WithOpenOrder(id, state =>
    {
        state.Order.Note = body?.Note;
        return Reply(state);
    });

    /// <summary>
    /// No address id clears the order's customer.
    /// </summary>
    public ResponseModel AddAddress(Guid id, Guid? addressId) => WithOpenOrder(id, state =>
    {
        if (addressId != null && AddressView(addressId) == null) return Fail("Unknown address");
        state.Order.AddressId = addressId;
        return Reply(state);
    });

    public ResponseModel AddDriver(Guid id, Guid? driverId) => WithOpenOrder(id, state =>
    {
        if (driverId != null && seed.Drivers.All(d => d.Id != driverId)) return Fail("Unknown driver");
        state.DriverId = driverId;
        return Reply(state);
    });

    public ResponseModel ChangeBoard(Guid id, Guid boardId) => WithOpenOrder(id, state => WithFreeBoard(boardId, board =>
    {
        state.BoardIds = new() { board.Id };
        return Reply(state);
    }));

    public ResponseModel MergeBoard(Guid id, Guid boardId) => WithOpenOrder(id, state => WithFreeBoard(boardId, board =>
    {
        state.BoardIds.Add(board.Id);
        return Reply(state);
    }));

    public ResponseModel SplitBoard(Guid id) => WithOpenOrder(id, state =>
    {
        state.BoardIds = state.BoardIds.Take(1).ToList();
        return Reply(state);
    });

    /// <summary>
    /// Pays all that remains, in cash or by card.
    /// </summary>
    public ResponseModel Settle(Guid id, bool cash) => WithOpenOrder(id, state =>
    {
        if (state.Order.OrderProducts.Count == 0) return Fail("The order has no products");
        Recalculate(state);
        if (cash) state.Cash += state.Order.Remaining;
        else state.Visa += state.Order.Remaining;
        return AfterPayment(state);
    });

    public ResponseModel AddPayment(Guid id, decimal cash, decimal visa) => WithOpenOrder(id, state =>
    {
        if (cash < 0 || visa < 0) return Fail("A payment cannot be negative");
        state.Cash += cash;
        state.Visa += visa;
        return AfterPayment(state);
    });

    /// <summary>
    /// Records the card amount against the journal; the POS records the payment itself first, so
    /// the order may already be closed.
    /// </summary>
    public ResponseModel AddJournalEntry(Guid orderId, Guid journalId, decimal amount) => WithOrder(orderId, state =>
    {
        JournalModel journal = seed.Journals.FirstOrDefault(j => j.Id == journalId);
        if (journal == null) return Fail("Unknown journal");
        state.JournalEntries.Add(new JournalEntryModel { Journal = journal, Amount = amount });
        return Reply(state);
    });

    public ResponseModel AddCoupon(Guid id, string code) => WithOpenOrder(id, state =>
    {
        SeedCoupon coupon = seed.Coupons.FirstOrDefault(c => string.Equals(c.Code, code?.Trim(), StringComparison.OrdinalIgnoreCase));
        if (coupon == null) return Fail("Unknown coupon");
        state.CouponPer = coupon.Percent;
        return AfterPayment(state);
    });

    public ResponseModel AddDiscount(Guid id, decimal discountPer) => WithOpenOrder(id, state =>
    {
        if (discountPer < 0 || discountPer > 100) return Fail("The discount must be between 0 and 100");
        state.DiscountPer = discountPer;
        return AfterPayment(state);
    });

    /// <summary>
    /// What remains goes on the account of the order's customer.
    /// </summary>
    public ResponseModel CustomerSettle(Guid id) => WithOpenOrder(id, state =>
    {
        if (state.Order.AddressId == null) return Fail("The order has no customer");
        Recalculate(state);
        state.Wallet += state.Order.Remaining;
        return AfterPayment(state);
    });

    /// <summary>
    /// The customer's points pay at the point equivalent, as far as they reach. The order is not
    /// closed here: the POS settles it next when nothing remains.
    /// </summary>
    public ResponseModel CustomerPoint(Guid id) => WithOpenOrder(id, state =>
    {
        if (!seed.Organization.PointActive || seed.Organization.PointEquivalent <= 0) return Fail("Points are not active");
        AccountModel account = seed.Accounts.FirstOrDefault(a => a.Id == AddressView(state.Order.AddressId)?.AccountId);
        if (account == null) return Fail("The order has no customer");
        Recalculate(state);
        decimal value = Math.Min(account.Points * seed.Organization.PointEquivalent, state.Order.Remaining);
        account.Points -= (int)Math.Ceiling(value / seed.Organization.PointEquivalent);
        state.Point += value;
        return Reply(state);
    });

    public ResponseModel Void(Guid id) => WithOpenOrder(id, state =>
    {
        state.Order.Status = (int)OrderStatus.Canceled;
        return Reply(state);
    });

    public ResponseModel Print(Guid id, bool kitchen) => WithOrder(id, state =>
    {
        Recalculate(state);
        return Reply(state, new[] { kitchen ? PrintKitchen(state) : PrintBill(state) });
    });

    /// <summary>
    /// The orders of the user's store that pass the filter, newest first.
    /// </summary>
    private ResponseModel StoreOrders(Guid userId, Func<OrderState, bool> filter)
    {
        UserModel user = User(userId);
        if (user == null) return Fail("Unknown user");
        return Ok(orders.Where(o => o.StoreId == user.StoreId && filter(o)).OrderByDescending(o => o.Created)
            .Select(o => { Recalculate(o); return o.Order; }).ToList());
    }

    public ResponseModel OrdersOf(Guid userId) => StoreOrders(userId, _ => true);

    public ResponseModel CurrentOnline(Guid userId) => StoreOrders(userId, o => o.Online && o.IsOpen);

    public ResponseModel Submit(Guid userId, Guid id) => WithOpenOrder(id, state =>
    {
        state.Order.Status = (int)OrderStatus.Submitted;
        state.UserId ??= userId;
        return Reply(state);
    });

    /// <summary>
    /// An online order is paid on delivery, so what remains is taken as cash.
    /// </summary>
    public ResponseModel Close(Guid id) => WithOpenOrder(id, state =>
    {
        Recalculate(state);
        state.Cash += state.Order.Remaining;
        state.Order.Status = (int)OrderStatus.Closed;
        return Reply(state);
    });

    public ResponseModel Cancel(Guid id) => Void(id);

    /// <summary>
    /// Places a Delivery order the way the customer app would.
    /// </summary>
    public ResponseModel AddOnline(OnlineOrderBody body)
    {
        if (body?.StoreId != seed.Store.Id) return Fail("Unknown store");
        if (AddressView(body.AddressId) == null) return Fail("Unknown address");
        if (body.Products == null || body.Products.Count == 0 || body.Products.Any(p => Product(p.ProductId)?.Active != true || p.Qty <= 0))
            return Fail("Unknown product or quantity");
        OrderState state = NewOrder(MainKind.Delivery, null, online: true);
        state.Order.AddressId = body.AddressId;
        body.Products.ForEach(p => state.Order.OrderProducts.Add(NewLine(UnitView(Product(p.ProductId).Units[0].Id), p.Qty)));
        return Reply(state);
    }

    #endregion

    #region Customers, drivers, journals

    public ResponseModel Accounts(Guid userId) => User(userId) == null ? Fail("Unknown user") : Ok(seed.Accounts);

    public ResponseModel AddAccount(Guid userId, AccountModel body)
    {
        if (User(userId) == null) return Fail("Unknown user");
        if (string.IsNullOrWhiteSpace(body?.Title) || string.IsNullOrWhiteSpace(body.Phone)) return Fail("The name and the phone are required");
        if (seed.Accounts.Any(a => a.Phone == body.Phone.Trim())) return Fail("The phone is already in use");
        var account = new AccountModel { Id = Guid.NewGuid(), Title = body.Title.Trim(), Phone = body.Phone.Trim(), Addresses = new() };
        seed.Accounts.Add(account);
        return Ok(account);
    }

    public ResponseModel AddAddress(AddressModel body)
    {
        AccountModel account = seed.Accounts.FirstOrDefault(a => a.Id == body?.AccountId);
        if (account == null) return Fail("Unknown customer");
        if (string.IsNullOrWhiteSpace(body.Description)) return Fail("The address is required");
        var address = new AddressModel { Id = Guid.NewGuid(), AccountId = account.Id, Description = body.Description.Trim() };
        (account.Addresses ??= new()).Add(address);
        return Ok(address);
    }

    public ResponseModel Drivers() => Ok(seed.Drivers);

    public ResponseModel Journals() => Ok(seed.Journals);

    #endregion

    #region Summary

    /// <summary>
    /// The user's store over its open period, or its last one when none is open.
    /// </summary>
    public ResponseModel HomeSummary(Guid userId, bool print)
    {
        if (User(userId) == null) return Fail("Unknown user");
        PeriodModel period = OpenPeriod() ?? periods.LastOrDefault();
        List<OrderState> sales = period == null ? new() : OrdersIn(period);
        sales.ForEach(Recalculate);
        var summary = new HomeSummaryModel
        {
            Store = seed.Store,
            Period = period,
            TotalPayment = new TotalPayment { Cash = sales.Sum(o => o.Cash), Visa = sales.Sum(o => o.Visa), Point = sales.Sum(o => o.Point), Wallet = sales.Sum(o => o.Wallet) },
            TotalOrder = new TotalOrder
            {
                Hall = sales.Count(o => o.Order.Kind == MainKind.Hall),
                Delivery = sales.Count(o => o.Order.Kind == MainKind.Delivery),
                Takaway = sales.Count(o => o.Order.Kind == MainKind.Takaway),
                Outer = sales.Count(o => o.Order.Kind == MainKind.Outer),
                Inner = sales.Count(o => o.Order.Kind == MainKind.Inner),
                Comming = sales.Count(o => o.Order.Kind == MainKind.Comming)
            },
            MostSolds = sales.SelectMany(o => o.Order.OrderProducts).GroupBy(l => l.ProductUnit.ProductId)
                .Select(g => new MostSold { Product = ProductView(Product(g.Key)), Qty = g.Sum(l => l.Qty) })
                .OrderByDescending(m => m.Qty).Take(10).ToList(),
            AllUsers = sales.Where(o => o.UserId != null).GroupBy(o => o.UserId.Value)
                .Select(g => new AllUser
                {
                    User = new UserModel { Id = g.Key, StoreId = seed.Store.Id, Name = User(g.Key).Name, Uid = User(g.Key).Uid },
                    Cash = g.Sum(o => o.Cash),
                    Visa = g.Sum(o => o.Visa),
                    Point = g.Sum(o => o.Point),
                    Wallet = g.Sum(o => o.Wallet)
                }).ToList()
        };
        return Ok(summary, print ? new[] { PrintSummary(summary, User(userId)) } : null);
    }

    #endregion

    #region Linking

    private SeedLinkingOrganization Linking(Guid id) => seed.Linking.FirstOrDefault(o => o.Id == id);

    public ResponseModel LinkingOrganizations() => Ok(seed.Linking.Select(o => new LinkingOrganization { Id = o.Id, Name = o.Name }).ToList());

    public ResponseModel TaxTypes(Guid organizationId)
        => Linking(organizationId) is { } organization ? Ok(organization.TaxTypes) : Fail("Unknown organization");

    public ResponseModel ChartOfAccounts(Guid organizationId)
        => Linking(organizationId) is { } organization ? Ok(organization.ChartOfAccounts) : Fail("Unknown organization");

    /// <summary>
    /// Keeps the posted journal entries and deports and answers how many the organization holds.
    /// </summary>
    public ResponseModel Deport(Guid organizationId, PosDeporting body)
    {
        if (Linking(organizationId) == null) return Fail("Unknown organization");
        if (!deports.TryGetValue(organizationId, out List<PosDeporting> kept)) deports[organizationId] = kept = new();
        kept.Add(body ?? new PosDeporting());
        return Ok(new
        {
            JournalEntries = kept.Sum(d => d.JournalEntries?.Count ?? 0),
            PosDeports = kept.Sum(d => d.PosDeports?.Count ?? 0)
        });
    }

    #endregion

    #region Printing

    private PrinterModel BillPrinter(OrderState state)
        => Printer(User(state.UserId)?.TicketPrinterId ?? seed.BillPrinterId) ?? Printer(seed.BillPrinterId);

    private List<string> LinesOf(OrderState state, bool prices)
    {
        var lines = new List<string>();
        foreach (OrderProductModel line in state.Order.OrderProducts)
        {
            lines.Add($"{line.Qty:0.###} x {line.ProductUnit.Product?.Title} ({line.ProductUnit.Title})" + (prices ? $"  {line.Total:N2}" : ""));
            foreach (OrderProductsAdditionModel addition in line.OrderProductsAdditions)
                lines.Add($"   + {addition.Qty:0.###} {productAdditions.FirstOrDefault(a => a.Id == addition.ProductAdditionId)?.Addition.Title}");
            if (!string.IsNullOrWhiteSpace(line.Note)) lines.Add($"   {line.Note}");
        }
        return lines;
    }

    private string Tables(OrderState state) => string.Join(" + ", state.BoardIds.Select(id => seed.Boards.First(b => b.Id == id).Title));

    /// <summary>
    /// The cash drawer opens for a bill paid in cash.
    /// </summary>
    private PrintResponseModel PrintBill(OrderState state)
    {
        OrderModel order = state.Order;
        decimal tax = seed.Organization.Tax;
        var lines = new List<string>
        {
            seed.Store.Title,
            $"{seed.Organization.Name}  VAT {seed.Organization.TaxNumber}",
            $"Order #{order.Num}  {order.Kind}  {Tables(state)}",
            $"{state.Created:yyyy-MM-dd HH:mm}  {order.Address?.Account.Title}",
            new string('-', 40)
        };
        lines.AddRange(LinesOf(state, prices: true));
        lines.Add(new string('-', 40));
        if (state.DiscountPer + state.CouponPer > 0) lines.Add($"Discount {state.DiscountPer + state.CouponPer:0.##}%");
        lines.Add($"Total {order.Total:N2}  (VAT {Round(order.Total * tax / (100 + tax)):N2})");
        lines.Add($"Paid {state.Paid:N2}  Remaining {order.Remaining:N2}");
        return printing.Print(BillPrinter(state), Math.Max(1, User(state.UserId)?.TicketCopies ?? 1), state.Cash > 0, lines);
    }

    private PrintResponseModel PrintKitchen(OrderState state)
    {
        var lines = new List<string> { $"Kitchen  #{state.Order.Num}  {state.Order.Kind}  {Tables(state)}", $"{DateTime.Now:HH:mm}", new string('-', 40) };
        lines.AddRange(LinesOf(state, prices: false));
        if (!string.IsNullOrWhiteSpace(state.Order.Note)) lines.Add(state.Order.Note);
        return printing.Print(Printer(seed.KitchenPrinterId), 1, false, lines);
    }

    private PrintResponseModel PrintSummary(HomeSummaryModel summary, UserModel user)
    {
        var lines = new List<string>
        {
            summary.Store.Title,
            $"Period {summary.Period?.StartDate:yyyy-MM-dd HH:mm} - {summary.Period?.EndDate:yyyy-MM-dd HH:mm}",
            $"Cash {summary.TotalPayment.Cash:N2}  Card {summary.TotalPayment.Visa:N2}",
            $"Points {summary.TotalPayment.Point:N2}  Wallet {summary.TotalPayment.Wallet:N2}",
            $"Total {summary.TotalPayment.Total:N2}  Orders {summary.TotalOrder.Total:0}",
            new string('-', 40)
        };
        lines.AddRange(summary.MostSolds.Select(m => $"{m.Qty:0.###} x {m.Product.Title}"));
        lines.Add(new string('-', 40));
        lines.AddRange(summary.AllUsers.Select(u => $"{u.User.Name}  {u.Total:N2}"));
        return printing.Print(Printer(user.TicketPrinterId) ?? Printer(seed.BillPrinterId), 1, false, lines);
    }

    #endregion
}
