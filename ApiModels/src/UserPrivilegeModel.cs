/*
 * Holds one user's permission flags as plain boolean properties, with no logic of its own. The
 * flags come in groups per area: a base flag named after the area, usually followed by Add, Delete
 * and Update variants, with some areas adding extra actions such as Portion, Pricing or Verify.
 * Every flag starts false on a new instance, and User stays null until something assigns it.
 */
using System;

namespace Api.Models
{
    public class UserPrivilegeModel
    {
        /// <summary>
        /// Id and UserId are non-nullable Guids, so every record carries a value for both even when
        /// User is not set.
        /// </summary>
        public Guid Id { get; set; }
        public Guid UserId { get; set; }
        public bool Advertise { get; set; }
        public bool AdvertiseAdd { get; set; }
        public bool AdvertiseDelete { get; set; }
        public bool AdvertiseUpdate { get; set; }
        /// <summary>
        /// Addition has Portion and Pricing flags on top of the usual three variants.
        /// </summary>
        public bool Addition { get; set; }
        public bool AdditionAdd { get; set; }
        public bool AdditionDelete { get; set; }
        public bool AdditionUpdate { get; set; }
        public bool AdditionPortion { get; set; }
        public bool AdditionPricing { get; set; }
        public bool Allowance { get; set; }
        public bool AllowanceAdd { get; set; }
        public bool AllowanceDelete { get; set; }
        public bool AllowanceUpdate { get; set; }
        public bool Board { get; set; }
        public bool BoardAdd { get; set; }
        public bool BoardDelete { get; set; }
        public bool BoardUpdate { get; set; }
        public bool Category { get; set; }
        public bool CategoryAdd { get; set; }
        public bool CategoryDelete { get; set; }
        public bool CategoryUpdate { get; set; }
        public bool Coupon { get; set; }
        public bool CouponAdd { get; set; }
        public bool CouponDelete { get; set; }
        public bool CouponUpdate { get; set; }
        public bool Driver { get; set; }
        public bool DriverAdd { get; set; }
        public bool DriverDelete { get; set; }
        public bool DriverUpdate { get; set; }
        /// <summary>
        /// Invoice has an extra Production flag alongside Add, Delete and Update.
        /// </summary>
        public bool Invoice { get; set; }
        public bool InvoiceAdd { get; set; }
        public bool InvoiceDelete { get; set; }
        public bool InvoiceUpdate { get; set; }
        public bool InvoiceProduction { get; set; }
        public bool Item { get; set; }
        public bool ItemAdd { get; set; }
        public bool ItemDelete { get; set; }
        public bool ItemUpdate { get; set; }
        public bool ItemPortion { get; set; }
        public bool Kitchen { get; set; }
        public bool KitchenAdd { get; set; }
        public bool KitchenDelete { get; set; }
        public bool KitchenUpdate { get; set; }
        /// <summary>
        /// Linking has no Add or Delete flag, only Update and Deport.
        /// </summary>
        public bool Linking { get; set; }
        public bool LinkingUpdate { get; set; }
        public bool LinkingDeport { get; set; }
        /// <summary>
        /// Money has an extra Verify flag.
        /// </summary>
        public bool Money { get; set; }
        public bool MoneyAdd { get; set; }
        public bool MoneyDelete { get; set; }
        public bool MoneyUpdate { get; set; }
        public bool MoneyVerify { get; set; }
        /// <summary>
        /// The base flag is the plural Orders while its variants begin with the singular Order.
        /// Beyond Add, Delete and Update the group has five extra actions: Gift, ChangePrice,
        /// Discount, Void and Point.
        /// </summary>
        public bool Orders { get; set; }
        public bool OrderAdd { get; set; }
        public bool OrderDelete { get; set; }
        public bool OrderUpdate { get; set; }
        public bool OrderGift { get; set; }
        public bool OrderChangePrice { get; set; }
        public bool OrderDiscount { get; set; }
        public bool OrderVoid { get; set; }
        public bool OrderPoint { get; set; }
        /// <summary>
        /// Period has only Delete and Summary variants, with no Add or Update.
        /// </summary>
        public bool Period { get; set; }
        public bool PeriodDelete { get; set; }
        public bool PeriodSummary { get; set; }
        public bool Printer { get; set; }
        public bool PrinterAdd { get; set; }
        public bool PrinterDelete { get; set; }
        public bool PrinterUpdate { get; set; }
        /// <summary>
        /// Product has Portion, Pricing and Combo flags beyond the usual three variants.
        /// </summary>
        public bool Product { get; set; }
        public bool ProductAdd { get; set; }
        public bool ProductDelete { get; set; }
        public bool ProductUpdate { get; set; }
        public bool ProductPortion { get; set; }
        public bool ProductPricing { get; set; }
        public bool ProductCombo { get; set; }
        public bool Staffer { get; set; }
        public bool StafferAdd { get; set; }
        public bool StafferDelete { get; set; }
        public bool StafferUpdate { get; set; }
        /// <summary>
        /// Store has Change, Rate and RateDelete flags beyond the usual three, and nothing in this
        /// class ties RateDelete to Rate.
        /// </summary>
        public bool Store { get; set; }
        public bool StoreAdd { get; set; }
        public bool StoreDelete { get; set; }
        public bool StoreUpdate { get; set; }
        public bool StoreChange { get; set; }
        public bool StoreRate { get; set; }
        public bool StoreRateDelete { get; set; }
        /// <summary>
        /// Like Orders, the base flag is the plural Users while its variants begin with User.
        /// Privileges and History are the extra flags in this group.
        /// </summary>
        public bool Users { get; set; }
        public bool UserAdd { get; set; }
        public bool UserDelete { get; set; }
        public bool UserUpdate { get; set; }
        public bool UserPrivileges { get; set; }
        public bool UserHistory { get; set; }
        /// <summary>
        /// Settings and Reports stand alone with no variants.
        /// </summary>
        public bool Settings { get; set; }
        public bool Reports { get; set; }
        public bool Alert { get; set; }
        public bool AlertAdd { get; set; }
        public bool AlertDelete { get; set; }
        public bool AlertUpdate { get; set; }
        public bool BuyRequest { get; set; }
        public bool BuyRequestAdd { get; set; }
        public bool BuyRequestDelete { get; set; }
        public bool BuyRequestUpdate { get; set; }
        public bool Transfer { get; set; }
        public bool TransferAdd { get; set; }
        public bool TransferDelete { get; set; }
        public bool TransferUpdate { get; set; }
        /// <summary>
        /// Warehouse has a WarehouseItem flag beyond the usual three variants.
        /// </summary>
        public bool Warehouse { get; set; }
        public bool WarehouseAdd { get; set; }
        public bool WarehouseDelete { get; set; }
        public bool WarehouseUpdate { get; set; }
        public bool WarehouseItem { get; set; }
        /// <summary>
        /// Navigation to the user object. It is a separate auto-property from UserId, so setting
        /// one does not change the other.
        /// </summary>
        public UserModel User { get; set; }
    }
}
