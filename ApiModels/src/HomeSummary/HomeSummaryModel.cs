/*
 * Defines the data shapes for a store's summary over a period. There are generic name/count/amount
 * rows, cashier action rows, a period summary built from lists of those rows, and a home summary
 * that pairs a store and period with payment and order totals and per-user, per-driver,
 * per-account and per-store breakdowns. The payment-style classes have no setter on Total and
 * compute it on every read from their parts, so it always matches the current amounts. The
 * Remaining and MostSoldStore classes instead store a Total that whoever fills them must set.
 */
using Api.Models.Models;
using System;
using System.Collections.Generic;

namespace Api.Models.HomeSummary
{
    /// <summary>
    /// Count is a decimal, not an int, so this row can carry fractional quantities as well as whole
    /// counts.
    /// </summary>
    public class SingleRowModel
    {
        public string Name { get; set; }
        public decimal Count { get; set; }
        public decimal Amount { get; set; }
    }

    public class CashierActionRow
    {
        public string Type { get; set; }
        public string OrderNum { get; set; }
        public string Item { get; set; }
        public string Cashier { get; set; }
        public decimal Amount { get; set; }
        public DateTime Time { get; set; }
    }

    /// <summary>
    /// Each list stays null until assigned, so code reading a partly filled summary must allow for
    /// null as well as empty lists.
    /// </summary>
    public class PeriodSummaryModel
    {
        public PeriodModel Period { get; set; }
        public List<SingleRowModel> Summary { get; set; }
        public List<SingleRowModel> PaymentMethods { get; set; }
        public List<SingleRowModel> OrderKinds { get; set; }
        public List<SingleRowModel> Users{ get; set; }
        public List<SingleRowModel> Drivers{ get; set; }
        public List<SingleRowModel> LessStock{ get; set; }
        public List<SingleRowModel> Remaining{ get; set; }
        public List<SingleRowModel> Products{ get; set; }
        public List<SingleRowModel> Stores { get; set; }
        public List<CashierActionRow> CashierActions{ get; set; }
    }

    public class HomeSummaryModel
    {
        public StoreModel Store { get; set; }
        public PeriodModel Period { get; set; }
        public TotalPayment TotalPayment { get; set; }
        public TotalOrder TotalOrder { get; set; }
        public List<MostSold> MostSolds { get; set; }
        public List<AllUser> AllUsers { get; set; }
        public List<AllDriver> AllDrivers { get; set; }
        public List<ItemModel> LessStock { get; set; }
        public List<Remaining> Remaining { get; set; }
        public List<MostSoldStore> MostSoldStores { get; set; }
        public bool PeriodNotSent { get; set; }
    }

    public class TotalPayment
    {
        public decimal Cash { get; set; }
        public decimal Visa { get; set; }
        public decimal Point { get; set; }
        public decimal Wallet { get; set; }
        /// <summary>
        /// Recomputed on each read, for example Cash 100 + Visa 50 + Point 0 + Wallet 5 gives 155.
        /// </summary>
        public decimal Total { get { return Cash + Visa + Point + Wallet; } }
    }
    public class TotalOrder
    {
        public decimal Hall { get; set; }
        public decimal Delivery { get; set; }
        public decimal Takaway { get; set; }
        public decimal Outer { get; set; }
        public decimal Inner { get; set; }
        public decimal Comming { get; set; }
        /// <summary>
        /// Sums all six order-kind amounts, for example Hall 3 + Delivery 2 with the other four at
        /// 0 gives 5.
        /// </summary>
        public decimal Total { get { return Hall + Delivery + Takaway + Outer + Inner + Comming; } }
    }
    public class MostSold
    {
        public ProductModel Product { get; set; }
        public decimal Qty { get; set; }
    }
    public class AllUser
    {
        public UserModel User { get; set; }
        public decimal Cash { get; set; }
        public decimal Visa { get; set; }
        public decimal Point { get; set; }
        public decimal Wallet { get; set; }
        /// <summary>
        /// This is the same four-way sum as TotalPayment.Total, but for one user's takings.
        /// </summary>
        public decimal Total { get { return Cash + Visa + Point + Wallet; } }
    }
    public class AllDriver
    {
        public DriverModel Driver { get; set; }
        public decimal Cash { get; set; }
        public decimal Visa { get; set; }
        public decimal Point { get; set; }
        public decimal Wallet { get; set; }
        /// <summary>
        /// This is the same four-way sum as AllUser.Total, but for one driver.
        /// </summary>
        public decimal Total { get { return Cash + Visa + Point + Wallet; } }
    }
    public class Remaining
    {
        public AccountModel Account { get; set; }
        /// <summary>
        /// Unlike the payment rows, this Total is a stored value that the producer sets, not a
        /// computed sum.
        /// </summary>
        public decimal Total { get; set; }
    }
    public class MostSoldStore
    {
        public StoreModel Store { get; set; }
        /// <summary>
        /// This is a stored figure with no derivation, so it is only as current as whoever filled
        /// it.
        /// </summary>
        public decimal Total { get; set; }
    }
}
