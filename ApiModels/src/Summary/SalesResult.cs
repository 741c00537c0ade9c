/*
 * Defines result shapes for sales, product, money, refund, custody and profit reports. Most of
 * them are plain containers filled by the producer. SimpleResult and ProductReportRow derive
 * totals on read and round them to two decimals. Summary derives its net figures as unrounded
 * differences of its stored fields, so callers only ever set the inputs.
 */
using System;
using System.Collections.Generic;

namespace Api.Models.Summary
{
    /// <summary>
    /// The amount and count breakdowns are kept in separate lists, so the same kind can appear in
    /// both with different values.
    /// </summary>
    public class SalesResult
    {
        public List<SimpleKeyValueResult> PaymentMethods { get; set; }
        public List<SimpleKeyValueResult> Users { get; set; }
        public List<SimplePaymentResult> UsersWithPaymentMethods { get; set; }
        public List<SimpleKeyValueResult> KindsWithAmount { get; set; }
        public List<SimpleKeyValueResult> KindsWithCount { get; set; }
    }

    public class SalesProductsResult
    {
        public List<SimpleKeyValueResult> ProductCategoryWithAmount { get; set; }
        public List<SimpleKeyValueResult> ProductCategoryWithCount { get; set; }
        public List<SimpleKeyValueResult> ProductWithAmount { get; set; }
        public List<SimpleKeyValueResult> ProductWithCount { get; set; }
    }

    public class SimpleKeyValueResult
    {
        public string Name { get; set; }
        public decimal Value { get; set; }
        /// <summary>
        /// Percentage is stored as given and is not computed here from Value or from the list's
        /// sum.
        /// </summary>
        public decimal Percentage { get; set; }
    }

    /// <summary>
    /// One row per name, holding that name's split across the four payment methods, with no total
    /// field.
    /// </summary>
    public class SimplePaymentResult
    {
        public string Name { get; set; }
        public decimal Cash { get; set; }
        public decimal Visa { get; set; }
        public decimal Wallet { get; set; }
        public decimal Point { get; set; }
    }
    public class MoneyResult
    {
        public List<SimpleKeyValueResult> PaymentMethods { get; set; }
        public List<SimpleKeyValueResult> Category { get; set; }
        public List<SimpleKeyValueResult> Details { get; set; }
    }
    public class RefundProductResult
    {
        public string OrderNum { get; set; }
        public string By { get; set; }
        public OrderProductModel OrderProduct { get; set; }
    }
    public class CustodyResult
    {
        public string Name { get; set; }
        public decimal Custody { get; set; }
        public decimal Cash { get; set; }
        public decimal Closure { get; set; }
        public decimal Balance { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// EndDate is nullable, so a custody period can still be open. StartDate is required.
        /// </summary>
        public DateTime? EndDate { get; set; }
    }
    public class SimpleResult
    {
        public string Name { get; set; }
        public decimal Qty { get; set; }
        public decimal Price { get; set; }
        public decimal Cost { get; set; }
        public decimal Earn { get; set; }
        /// <summary>
        /// Math.Round on a decimal rounds half to even, so Qty 1 × Price 2.345 gives 2.34, not
        /// 2.35. TotalCost and TotalEarn follow the same rule.
        /// </summary>
        public decimal Total { get { return Math.Round(Qty * Price, 2); } }
        public decimal TotalCost { get { return Math.Round(Qty * Cost, 2); } }
        public decimal TotalEarn { get { return Math.Round(Qty * Earn, 2); } }
        /// <summary>
        /// Count and Service are stored independently and none of the derived totals use them.
        /// </summary>
        public int Count { get; set; }
        public decimal Service { get; set; }
    }
    public class ProductReportRow
    {
        public string Store { get; set; }
        public DateTime Date { get; set; }
        public decimal Qty { get; set; }
        public decimal Revenue { get; set; }
        public decimal Cost { get; set; }
        /// <summary>
        /// Rounded to two decimals half to even, for example Revenue 10.005 with Cost 0 gives
        /// 10.00.
        /// </summary>
        public decimal Profit { get { return Math.Round(Revenue - Cost, 2); } }
    }
    public class Summary
    {
        public decimal Sales { get; set; }
        public decimal Receipts { get; set; }
        public decimal Purchase { get; set; }
        public decimal Payments { get; set; }
        /// <summary>
        /// Net position with no rounding, for example Sales 1000 − Purchase 400 + Receipts 50 −
        /// Payments 150 gives 500.
        /// </summary>
        public decimal Total { get { return Sales - Purchase + Receipts - Payments; } }
        public decimal SalesTax { get; set; }
        public decimal PurchaseTax { get; set; }
        /// <summary>
        /// Output tax minus input tax. A negative result means more tax was paid on purchases than
        /// was collected on sales.
        /// </summary>
        public decimal TotalTax { get { return SalesTax - PurchaseTax; } }
        public decimal ForHim { get; set; }
        public decimal OnHim { get; set; }
        /// <summary>
        /// A simple difference of the two stored fields, for example ForHim 300 − OnHim 120 gives
        /// 180.
        /// </summary>
        public decimal TotalHim { get { return ForHim - OnHim; } }
    }
}
