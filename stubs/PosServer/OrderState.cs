// Stand-in for the POS back-end: an order as the server keeps it, with what the OrderModel the
// POS reads does not carry (its tables, payments, discount and coupon).
using Api.Models;

namespace PosServer;

public class OrderState
{
    public OrderModel Order { get; set; }
    public Guid StoreId { get; set; }
    public Guid? UserId { get; set; }
    public List<Guid> BoardIds { get; set; } = new();
    public bool Online { get; set; }
    public DateTime Created { get; set; } = DateTime.Now;
    public Guid? DriverId { get; set; }
    public decimal DiscountPer { get; set; }
    public decimal CouponPer { get; set; }
    public decimal Cash { get; set; }
    public decimal Visa { get; set; }
    public decimal Point { get; set; }
    public decimal Wallet { get; set; }
    public List<JournalEntryModel> JournalEntries { get; set; } = new();

    public decimal Paid => Cash + Visa + Point + Wallet;

    /// <summary>Pending, confirmed or submitted: neither closed nor canceled.</summary>
    public bool IsOpen => Order.Status >= (int)OrderStatus.Pending && Order.Status != (int)OrderStatus.Closed;
}
