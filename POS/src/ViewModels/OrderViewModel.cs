/*
 * Runs the order screen of a point-of-sale client. On navigation it loads the user's menu and the
 * table's open order. It shows one side panel at a time and turns each button command into an
 * EndPoints call, whose returned OrderModel usually replaces Order. On stores with the BerryPay
 * flag, a card payment first runs a sale on a local card device over a websocket, and the payment
 * is recorded only after the device approves it. The payment handlers and the navigation handlers
 * manage the loading overlay and errors themselves, and the other server calls run inside
 * RunGuarded. The shared state is Order, SelectedOrderProduct, the typed ChargeInput and QtyInput,
 * and the panel flags that HandleVisibility sets.
 */
using Api.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Draveza.ClassLib;
using POS.Contracts.Services;
using POS.Contracts.ViewModels;
using POS.Helpers;
using System.Collections.ObjectModel;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MadaRequest = (string no, string brand, string transid, string devicenumber, string trk2, string amount);

namespace POS.ViewModels
{
    public partial class OrderViewModel : ObservableObject, INavigationAware
    {

        // Outcome of a card charge on the device: approved, declined by the card,
        // a device/connection fault before the request reached it, or no answer
        // after it did.
        private enum MadaResult { Approved, Declined, DeviceError, Unconfirmed }

        // Runs a sale of the given amount on the card device over its local
        // websocket and reports whether it was approved, declined, the device
        // could not be reached, or it gave no answer to the request.
        private static async Task<MadaResult> MadaSale(decimal amount)
        {
            // The device is sent a SALE request with the amount fixed to two decimals and a period.
            // For example, 12.5 is sent as "12.50", so the device reads a consistent money format
            // whatever the decimals of the order total or the culture of the machine.
            MadaRequest madaObj = new("SALE", "", "", "1", "", amount.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
            // Stays false until SendAsync completes, and it is the only thing the catch block uses
            // to choose between the two failure outcomes.
            bool sent = false;

            try
            {
                // The socket is disposed when the try block exits either way, so each sale opens a
                // fresh connection and none is shared between charges.
                using var ws = new ClientWebSocket();
                // This one token covers the connect, the send and every receive. A device that has
                // not answered within 120 seconds ends in cancellation and is reported as a device
                // error or an unconfirmed sale, not as a decline.
                using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(120));

                // A refused or unreachable device throws here, before sent is set, so the failure
                // is reported as DeviceError. The 120-second token also bounds how long the
                // connect may hang.
                await ws.ConnectAsync(new Uri(MadaDeviceUrl), cts.Token);

                // send request; the tuple's elements are fields, so fields are included and the
                // device receives Item1 "SALE" through Item6 the amount
                string json = JsonSerializer.Serialize(madaObj, new JsonSerializerOptions { IncludeFields = true });
                // The serialized tuple is sent as UTF-8 text, the encoding the reply is decoded
                // with below.
                var bytes = System.Text.Encoding.UTF8.GetBytes(json);

                // The whole request goes out as one complete text message, because endOfMessage is
                // true.
                await ws.SendAsync(
                    new ArraySegment<byte>(bytes),
                    WebSocketMessageType.Text,
                    true,
                    cts.Token);
                // From here on, any exception means the device may already have acted on the
                // request.
                sent = true;

                // receive response, collecting every fragment of the message
                using var ms = new MemoryStream();
                // A reply larger than the buffer, or one the socket splits, arrives over several
                // receives that are appended to ms in order. For example, a 5000-byte reply may
                // come as 4096 and then 904 bytes.
                var buffer = new byte[4096];
                WebSocketReceiveResult result;
                do
                {
                    result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), cts.Token);
                    // Only result.Count bytes are written, because the rest of the buffer can
                    // still hold bytes from an earlier read.
                    ms.Write(buffer, 0, result.Count);
                }
                while (!result.EndOfMessage);

                // parse the response JSON and check for an approval
                return MadaResponseHelper.Success(Encoding.UTF8.GetString(ms.ToArray()))
                    ? MadaResult.Approved
                    : MadaResult.Declined;
            }
            catch (Exception ex)
            {
                // A failure before the request was sent, such as a refused connection, is a
                // DeviceError: no card was charged. Once the request has gone out, a timeout or a
                // fault while receiving is Unconfirmed, because the device may have charged the
                // card. Neither is reported as a decline.
                App.LogException("MadaSale", ex);
                return sent ? MadaResult.Unconfirmed : MadaResult.DeviceError;
            }
        }

        // Charges the card before the payment is recorded. A decline is told apart
        // from a device/connection fault and from a sale with no answer. Only a real
        // approval returns true.
        private static async Task<bool> AuthorizeMada(decimal amount)
        {
            // The three failures get different messages because they mean different things to the
            // cashier. A decline means the card should not be retried as-is. A device error means
            // the device itself needs checking. An unconfirmed sale must be checked on the device
            // before any retry, so the card is not charged twice.
            var result = await MadaSale(amount);
            if (result == MadaResult.DeviceError)
            {
                // device not connected / not responding — not a real card decline
                App.ShowMessage("فشل الاتصال بجهاز مدى ولم يتم الخصم. تحقّق من الجهاز وحاول مرة أخرى.");
            }
            else if (result == MadaResult.Declined)
            {
                // the card declined
                App.ShowMessage("رفض جهاز مدى العملية ولم يتم الخصم من البطاقة.");
            }
            else if (result == MadaResult.Unconfirmed)
            {
                // the request reached the device but no answer came back; the card may be charged
                App.ShowMessage("وصل الطلب إلى جهاز مدى ولم يصل رده، وقد يكون تم الخصم. تحقّق من شاشة الجهاز أو إيصاله قبل إعادة المحاولة.");
            }
            // Declined, DeviceError and Unconfirmed all return false, so callers stop before
            // recording any payment. The messages above have already been shown, and callers add
            // none of their own.
            return result == MadaResult.Approved;
        }

        // Records a payment after the device has charged the card. A failure here
        // must not look like a decline: the customer was charged, so the cashier is
        // told not to repeat the card charge. Returns true when the record was saved.
        private async Task<bool> RecordAfterCard(string source, Func<Task<OrderModel>> record)
        {
            // The record call is passed as a delegate so that RetryAsync can start the request
            // more than once. A task that is already running could not be repeated.
            try
            {
                // Order is assigned only when a call returns. On failure it keeps the order as it
                // was before the payment, which is why the message below tells the cashier to
                // reopen the order.
                Order = await RetryAsync(record, attempts: 3);
                return true;
            }
            catch (Exception ex)
            {
                App.LogException(source, ex);
                App.ShowMessage("تم الخصم من البطاقة لكن تعذّر تسجيل الدفع في النظام (شبكة). لا تُعِد عملية البطاقة — تحقّق من الاتصال ثم افتح الطلب للتأكد من تسجيل الدفع.");
                // Every caller returns at once on false, so none of them navigates back or clears
                // the charge box after a failed record.
                return false;
            }
        }

        // Shows the loading overlay while the action runs and reports any failure
        // as a connection problem.
        private static async Task RunGuarded(string source, Func<Task> action)
        {
            // The overlay is set before the try, so the finally below always collapses it, whether
            // the action succeeds or throws.
            App.Helper.Showloading = Visibility.Visible;
            try
            {
                // Exceptions from any awaited call inside the action are caught here. This
                // includes calls made after Order was already replaced, and earlier assignments
                // inside the action are not undone.
                await action();
            }
            catch (Exception ex)
            {
                App.LogException(source, ex);
                // Every failure shows the same generic connection message, whatever its cause.
                // Only the log entry carries the source name and the exception.
                App.ShowMessage(App.ConnectionFailedMessage);
            }
            finally
            {
                App.Helper.Showloading = Visibility.Collapsed;
            }
        }

        #region Command

        /// <summary>
        /// Each command is created the first time it is read and then cached in its backing field,
        /// so bindings always get the same instance.
        /// </summary>
        public ICommand CloseClickCommand => closeClickCommand ??= new RelayCommand<object>(o =>
        {
            CloseBtn();
        });
        ICommand closeClickCommand;

        public ICommand CategoryClickCommand => categoryClickCommand ??= new RelayCommand<Guid>(o =>
        {
            CategoryBtn(o);
        });
        ICommand categoryClickCommand;

        /// <summary>
        /// Adds the product to the order and, for combo products, opens the item editor on the new
        /// line.
        /// </summary>
        public ICommand ProductClickCommand => productClickCommand ??= new AsyncRelayCommand<ProductModel>(o => ProductBtn(o));
        ICommand productClickCommand;

        /// <summary>
        /// The cash button settles the whole remaining amount at once through QuickSettleBtn.
        /// </summary>
        public ICommand CashClickCommand => cashClickCommand ??= new AsyncRelayCommand(o => QuickSettleBtn(Cash: true));
        ICommand cashClickCommand;

        /// <summary>
        /// Both card buttons open the journal picker instead of charging at once. Order?.Remaining
        /// is read when the command runs, not when it is created, so the picker rows get the amount
        /// current at that moment.
        /// </summary>
        public ICommand VisaClickCommand => visaClickCommand ??= new AsyncRelayCommand(o => SelectJournalBtn(Order?.Remaining));
        ICommand visaClickCommand;

        public ICommand VisaPaymentClickCommand => visaPaymentClickCommand ??= new AsyncRelayCommand(o => SelectJournalBtn(Order?.Remaining));
        ICommand visaPaymentClickCommand;

        public ICommand SettleClickCommand => settleClickCommand ??= new RelayCommand<object>(o => SettleBtn());
        ICommand settleClickCommand;

        /// <summary>
        /// Opens the edit panel for an item already on the order.
        /// </summary>
        public ICommand OrderProductClickCommand => orderProductClickCommand ??= new AsyncRelayCommand<OrderProductModel>(o => OrderProductBtn(o));
        ICommand orderProductClickCommand;

        public ICommand ChargeNumClickCommand => chargeNumClickCommand ??= new RelayCommand<string>(o =>
        {
            ChargeNumBtn(o);
        });
        ICommand chargeNumClickCommand;

        public ICommand StaticChargeNumClickCommand => staticChargeNumClickCommand ??= new RelayCommand<string>(o =>
        {
            StaticChargeNumBtn(o);
        });
        ICommand staticChargeNumClickCommand;

        public ICommand AllChargeNumClickCommand => allChargeNumClickCommand ??= new RelayCommand<object>(o =>
        {
            AllChargeNumBtn();
        });
        ICommand allChargeNumClickCommand;

        public ICommand ChargeClearClickCommand => chargeClearClickCommand ??= new RelayCommand<object>(o =>
        {
            ChargeClearBtn();
        });
        ICommand chargeClearClickCommand;

        public ICommand CashPaymentClickCommand => cashPaymentClickCommand ??= new AsyncRelayCommand(o => AddPaymentBtn(Cash: true));
        ICommand cashPaymentClickCommand;

        public ICommand CustomerPaymentClickCommand => customerPaymentClickCommand ??= new AsyncRelayCommand(o => CustomerSettleBtn());
        ICommand customerPaymentClickCommand;

        public ICommand CouponClickCommand => couponClickCommand ??= new AsyncRelayCommand(o => CouponBtn());
        ICommand couponClickCommand;

        /// <summary>
        /// The CanExecute delegate reads App.UserPrivilege.OrderDiscount whenever the command
        /// evaluates it. Without that privilege the discount action cannot run, and Points, Refund,
        /// Gift and ChangePrice use the same pattern with their own flags.
        /// </summary>
        public ICommand DiscountClickCommand => discountClickCommand ??= new AsyncRelayCommand(o => DiscountBtn(), () => App.UserPrivilege.OrderDiscount);
        ICommand discountClickCommand;

        public ICommand PointsClickCommand => pointsClickCommand ??= new AsyncRelayCommand(o => PointsBtn(), () => App.UserPrivilege.OrderPoint);
        ICommand pointsClickCommand;

        /// <summary>
        /// Change and merge share one handler, which stores the choice in the Merge field. BoardBtn
        /// reads that field later, when a table is picked from the list.
        /// </summary>
        public ICommand ChangeTableClickCommand => changeTableClickCommand ??= new AsyncRelayCommand(o => ChangeAndMergeTableBtn());
        ICommand changeTableClickCommand;

        public ICommand MergeTableClickCommand => mergeTableClickCommand ??= new AsyncRelayCommand(o => ChangeAndMergeTableBtn(true));
        ICommand mergeTableClickCommand;

        public ICommand SplitTableClickCommand => splitTableClickCommand ??= new AsyncRelayCommand(o => SplitTableBtn());
        ICommand splitTableClickCommand;

        public ICommand SelectCustomerClickCommand => selectCustomerClickCommand ??= new AsyncRelayCommand(o => SelectCustomerBtn());
        ICommand selectCustomerClickCommand;

        public ICommand SelectDriverClickCommand => selectDriverClickCommand ??= new AsyncRelayCommand(o => SelectDriverBtn());
        ICommand selectDriverClickCommand;

        public ICommand TicketNoteClickCommand => ticketNoteClickCommand ??= new RelayCommand<object>(o => TicketNoteBtn());
        ICommand ticketNoteClickCommand;

        public ICommand PrintBillClickCommand => printBillClickCommand ??= new AsyncRelayCommand(o => PrintBtn());
        ICommand printBillClickCommand;

        public ICommand PrintKitchenClickCommand => printKitchenClickCommand ??= new AsyncRelayCommand(o => PrintBtn(true));
        ICommand printKitchenClickCommand;

        public ICommand RefundClickCommand => refundClickCommand ??= new AsyncRelayCommand(o => RefundBtn(), () => App.UserPrivilege.OrderVoid);
        ICommand refundClickCommand;

        public ICommand DeleteAllClickCommand => deleteAllClickCommand ??= new AsyncRelayCommand(o => DeleteAllBtn());
        ICommand deleteAllClickCommand;

        /// <summary>
        /// Plus, Minus and Gift only change the selected item locally. Nothing reaches the server
        /// until SaveClickCommand sends the item.
        /// </summary>
        public ICommand PlusClickCommand => plusClickCommand ??= new RelayCommand(() => PlusBtn());
        ICommand plusClickCommand;

        public ICommand MinusClickCommand => minusClickCommand ??= new RelayCommand(() => MinusBtn());
        ICommand minusClickCommand;

        public ICommand GiftClickCommand => giftClickCommand ??= new RelayCommand(() => GiftBtn(), () => App.UserPrivilege.OrderGift);
        ICommand giftClickCommand;

        public ICommand DeleteClickCommand => deleteClickCommand ??= new AsyncRelayCommand(o => DeleteBtn());
        ICommand deleteClickCommand;

        public ICommand SaveClickCommand => saveClickCommand ??= new AsyncRelayCommand(o => SaveBtn());
        ICommand saveClickCommand;

        /// <summary>
        /// The same keypad buffer QtyInput feeds both the quantity change and the price change.
        /// </summary>
        public ICommand NumClickCommand => numClickCommand ??= new RelayCommand<string>(o => NumBtn(o));
        ICommand numClickCommand;

        public ICommand NumClearClickCommand => numClearClickCommand ??= new RelayCommand<object>(o =>
        {
            NumClearBtn();
        });
        ICommand numClearClickCommand;

        public ICommand OrderProductChangeQtyClickCommand => orderProductChangeQtyClickCommand ??= new RelayCommand(() => OrderProductChangeQtyBtn());
        ICommand orderProductChangeQtyClickCommand;

        public ICommand OrderProductChangePriceClickCommand => orderProductChangePriceClickCommand ??= new RelayCommand(() => OrderProductChangePriceBtn(), () => App.UserPrivilege.OrderChangePrice);
        ICommand orderProductChangePriceClickCommand;

        public ICommand OrderProductNoteClickCommand => orderProductNoteClickCommand ??= new RelayCommand(() => OrderProductNoteBtn());
        ICommand orderProductNoteClickCommand;

        public ICommand ProductUnitClickCommand => productUnitClickCommand ??= new RelayCommand<ProductUnitModel>(o => ProductUnitBtn(o));
        ICommand productUnitClickCommand;

        public ICommand ProductAdditionPlusClickCommand => productAdditionPlusClickCommand ??= new RelayCommand<CustomProductAddition>(o => ProductAdditionPlusBtn(o));
        ICommand productAdditionPlusClickCommand;

        public ICommand ProductAdditionMinusClickCommand => productAdditionMinusClickCommand ??= new RelayCommand<CustomProductAddition>(o => ProductAdditionMinusBtn(o));
        ICommand productAdditionMinusClickCommand;

        public ICommand SingleProductOptionClickCommand => singleProductOptionClickCommand ??= new RelayCommand<CheckedProductAdditionModel>(o => SingleProductOptionBtn(o));
        ICommand singleProductOptionClickCommand;

        /// <summary>
        /// The handler receives the CheckBox itself, so it can set IsChecked to match what was
        /// actually added or refused.
        /// </summary>
        public ICommand MultipleProductOptionClickCommand => multipleProductOptionClickCommand ??= new RelayCommand<CheckBox>(o => MultipleProductOptionBtn(o));
        ICommand multipleProductOptionClickCommand;

        public ICommand AddressSelectClickCommand => addressSelectClickCommand ??= new AsyncRelayCommand<AddressModel>(o => AddressSelectBtn(o));
        ICommand addressSelectClickCommand;

        public ICommand AddressClearClickCommand => addressClearClickCommand ??= new AsyncRelayCommand(o => AddressClearBtn());
        ICommand addressClearClickCommand;

        public ICommand AddressAddClickCommand => addressAddClickCommand ??= new AsyncRelayCommand<string>(o => AddressAddBtn(o));
        ICommand addressAddClickCommand;

        public ICommand AccountAddClickCommand => accountAddClickCommand ??= new AsyncRelayCommand(o => AccountAddBtn());
        ICommand accountAddClickCommand;

        public ICommand DriverClearClickCommand => driverClearClickCommand ??= new AsyncRelayCommand(o => DriverClearBtn());
        ICommand driverClearClickCommand;

        public ICommand DriverSelectClickCommand => driverSelectClickCommand ??= new AsyncRelayCommand(o => DriverSelectBtn());
        ICommand driverSelectClickCommand;

        public ICommand NoteCloseClickCommand => noteCloseClickCommand ??= new RelayCommand<object>(o => NoteCloseBtn());
        ICommand noteCloseClickCommand;

        public ICommand NoteSaveClickCommand => noteSaveClickCommand ??= new AsyncRelayCommand(o => NoteSaveBtn());
        ICommand noteSaveClickCommand;

        public ICommand JournalCloseClickCommand => journalCloseClickCommand ??= new RelayCommand<object>(o => JournalCloseBtn());
        ICommand journalCloseClickCommand;

        public ICommand JournalSaveClickCommand => journalSaveClickCommand ??= new AsyncRelayCommand(o => JournalSaveBtn());
        ICommand journalSaveClickCommand;

        public ICommand BoardClickCommand => boardClickCommand ??= new AsyncRelayCommand<Guid>(o => BoardBtn(o));
        ICommand boardClickCommand;

        #endregion Command

        #region Variable

        #region Grid

        /// <summary>
        /// These panel flags are set by HandleVisibility so that one is Visible and the rest
        /// Collapsed. ProductGrid starts visible, so the menu shows first.
        /// </summary>
        public Visibility ProductGrid { get => productGrid; set { productGrid = value; OnPropertyChanged(); } }
        Visibility productGrid = Visibility.Visible;

        public Visibility ProductUnitsGrid { get => productUnitsGrid; set { productUnitsGrid = value; OnPropertyChanged(); } }
        Visibility productUnitsGrid = Visibility.Collapsed;

        public Visibility CustomerGrid { get => customerGrid; set { customerGrid = value; OnPropertyChanged(); } }
        Visibility customerGrid = Visibility.Collapsed;

        public Visibility DriverGrid { get => driverGrid; set { driverGrid = value; OnPropertyChanged(); } }
        Visibility driverGrid = Visibility.Collapsed;

        public Visibility NoteGrid { get => noteGrid; set { noteGrid = value; OnPropertyChanged(); } }
        Visibility noteGrid = Visibility.Collapsed;

        public Visibility BoardGrid { get => boardGrid; set { boardGrid = value; OnPropertyChanged(); } }
        Visibility boardGrid = Visibility.Collapsed;

        public Visibility SettleGrid { get => settleGrid; set { settleGrid = value; OnPropertyChanged(); } }
        Visibility settleGrid = Visibility.Collapsed;

        /// <summary>
        /// The journal row picked in the journal panel. JournalSaveBtn does nothing while it is
        /// null, and SelectJournalBtn resets it each time it loads the list.
        /// </summary>
        public CustomJournalEntry SelectedJournal
        {
            get => _selectedJournal;
            set { _selectedJournal = value; OnPropertyChanged(); }
        }
        private CustomJournalEntry _selectedJournal;

        public Visibility JournalGrid { get => journalGrid; set { journalGrid = value; OnPropertyChanged(); } }
        Visibility journalGrid = Visibility.Collapsed;
        #endregion Grid

        #region Collection
        /// <summary>
        /// Categories and Products are bound views. Products is refilled from ProductSource for one
        /// category at a time, so switching categories needs no server call.
        /// </summary>
        public ObservableCollection<CategoryModel> Categories { get; } = [];
        public ObservableCollection<ProductModel> Products { get; } = [];

        public ObservableCollection<ProductUnitModel> ProductUnits { get; } = [];
        /// <summary>
        /// ProductAdditions and the two option lists are rebuilt by OrderProductBtn for the item
        /// being edited.
        /// </summary>
        public ObservableCollection<CustomProductAddition> ProductAdditions { get; } = [];
        public ObservableCollection<CustomProductOptionModel> SingleProductOptions { get; } = [];
        public ObservableCollection<CustomProductOptionModel> MultipleProductOptions { get; } = [];
        /// <summary>
        /// The full menu for the user, assigned in OnNavigatedTo. CategoryBtn filters it into
        /// Products.
        /// </summary>
        public List<ProductModel> ProductSource { get; set; }

        /// <summary>
        /// Filled by ChangeAndMergeTableBtn with only the tables that have no LastOrderId.
        /// </summary>
        public ObservableCollection<BoardModel> Boards { get; } = [];

        public ObservableCollection<AccountModel> Accounts { get; } = [];

        /// <summary>
        /// The full account list loaded by SelectCustomerBtn. CustomerSearch filters it into
        /// Accounts on every keystroke.
        /// </summary>
        public List<AccountModel> AccountSource { get; set; }

        public ObservableCollection<DriverModel> Drivers { get; } = [];
        #endregion Collection

        #region Order
        /// <summary>
        /// The driver bound in the driver panel, which DriverSelectBtn requires.
        /// </summary>
        public DriverModel SelectedDriver { get; set; }
        /// <summary>
        /// The account bound in the customer panel, which AddressAddBtn requires before it adds an
        /// address.
        /// </summary>
        public AccountModel SelectedAccount { get; set; }

        /// <summary>
        /// Rebuilds Accounts from AccountSource, keeping only accounts that match every non-empty
        /// filter by a case-insensitive substring test. An empty filter matches everything, null
        /// titles included. For example, Name "AB" keeps a Title "cabin". When Phone is set, an
        /// account with a null Phone is dropped, and when Description is set, an account passes
        /// only if one of its addresses contains the text.
        /// </summary>
        private void CustomerSearch()
        {
            Accounts.Clear();
            (AccountSource ?? [])
                .Where(x =>
                    (string.IsNullOrEmpty(Name) || (x.Title != null && x.Title.IndexOf(Name, StringComparison.OrdinalIgnoreCase) >= 0)) &&
                    (string.IsNullOrEmpty(Phone) || (x.Phone != null && x.Phone.IndexOf(Phone, StringComparison.OrdinalIgnoreCase) >= 0)) &&
                    (string.IsNullOrEmpty(Description) || (x.Addresses?.Any(a => a.Description != null && a.Description.IndexOf(Description, StringComparison.OrdinalIgnoreCase) >= 0) ?? false))
                )
                .ToList()
                .ForEach(x => Accounts.Add(x));
        }
        /// <summary>
        /// Every setter of Name, Phone and Description reruns CustomerSearch, so the list follows
        /// each keystroke.
        /// </summary>
        public string Name
        {
            get => name;
            set { name = value; OnPropertyChanged(); CustomerSearch(); }
        }
        string name;

        public string Phone
        {
            get => phone;
            set { phone = value; OnPropertyChanged(); CustomerSearch(); }
        }
        string phone;

        public string Description
        {
            get => description;
            set { description = value; OnPropertyChanged(); CustomerSearch(); }
        }
        string description;

        /// <summary>
        /// Holds whether the table panel was opened to merge (true) or to move (false). BoardBtn
        /// reads it.
        /// </summary>
        private bool Merge;

        /// <summary>
        /// Shows what would remain after paying the typed amount, rounded to three decimals. For
        /// example, Remaining 50 and input "20.5" give 29.5, while "70" gives -20. Empty or
        /// unparsable input shows Order.Remaining unchanged, and a null Order counts as 0.
        /// </summary>
        private void CalcRemaining()
        {
            Remaining = decimal.TryParse(ChargeInput, out var input) ? Math.Round((Order?.Remaining ?? 0M) - input, 3) : Order?.Remaining ?? 0M;
        }

        /// <summary>
        /// One text box serves as the payment amount, the coupon code and the discount percentage.
        /// Every change recalculates Remaining.
        /// </summary>
        public string ChargeInput
        {
            get => chargeInput;
            set { chargeInput = value; OnPropertyChanged(); CalcRemaining(); }
        }

        private string chargeInput;

        /// <summary>
        /// Used for display only, since no payment call reads it. ChargeClearBtn at the end of the
        /// payment handlers resets ChargeInput and so recomputes it against the new Order.
        /// </summary>
        public decimal Remaining
        {
            get => remaining;
            set { remaining = value; OnPropertyChanged(); }
        }
        decimal remaining;

        /// <summary>
        /// Replaced by the result of most server calls. It stays null on a table with no open order
        /// until the first product is added.
        /// </summary>
        public OrderModel Order
        {
            get => order;
            set { order = value; OnPropertyChanged(); }
        }
        OrderModel order;

        /// <summary>
        /// The table of the current order. ProductBtn uses its Id when it has to create the order.
        /// </summary>
        public BoardModel Board
        {
            get => board;
            set { board = value; OnPropertyChanged(); }
        }
        BoardModel board;

        /// <summary>
        /// Keypad buffer, parsed as a quantity or as a price depending on the button pressed
        /// afterwards.
        /// </summary>
        public string QtyInput
        {
            get => qtyInput;
            set { qtyInput = value; OnPropertyChanged(); }
        }
        private string qtyInput;

        /// <summary>
        /// The per-item note. SaveBtn copies it into SelectedOrderProduct.Note just before sending.
        /// </summary>
        public string NoteInput
        {
            get => noteInput;
            set { noteInput = value; OnPropertyChanged(); }
        }
        private string noteInput;

        /// <summary>
        /// The item open in the edit panel. Local edits change this object until SaveBtn sends it,
        /// and Refresh re-reads it from Order.
        /// </summary>
        public OrderProductModel SelectedOrderProduct { get => selectedOrderProduct; set { selectedOrderProduct = value; OnPropertyChanged(); } }
        private OrderProductModel selectedOrderProduct;
        #endregion Order

        #endregion Variable

        public OrderViewModel(INavigationService navigation)
        {
            this.navigation = navigation;
        }
        private readonly INavigationService navigation;

        // Mada Mobile Device POS WebSocket URL (ws://localhost:7001/intersoft_integration)
        private const string MadaDeviceUrl = "ws://localhost:7001/intersoft_integration";

        /// <summary>
        /// Runs as async void, so all failures are caught inside. The overlay is shown for the
        /// whole load and hidden in the finally.
        /// </summary>
        public async void OnNavigatedTo(object parameter)
        {
            App.Helper.Showloading = Visibility.Visible;

            try
            {
                // The menu request starts first and is awaited only after the order is loaded, so
                // the two requests overlap.
                var menuTask = EndPoints.ProductGetByUserId(App.Config.Langauge, App.User.Id);

                if (parameter is OrderModel orderModel)
                {
                    // The passed order supplies the table and the id, and it is then replaced by a
                    // fresh copy from the server.
                    Order = orderModel;
                    Board = Order.Board;
                    Order = await EndPoints.OrderGetById(App.Config.Langauge, Order.Id); //Refresh Order
                }
                else
                {
                    Board = parameter as BoardModel;

                    if (Board != null)
                    {
                        // The table is re-read only when the subscription allows more than one
                        // device, because another device may have opened an order on it. A null
                        // anywhere in the chain makes the comparison false and skips the refresh.
                        if (App.User.Store?.Organization?.Subscription?.MaxDeviceCount > 1)
                        {
                            Board = await EndPoints.BoardGetById(App.Config.Langauge, Board.Id);
                        }

                        // A table with an open order loads it. Otherwise Order is left as it is,
                        // and the first product added creates a new order.
                        if (Board.LastOrderId.HasValue)
                        {
                            Order = await EndPoints.OrderGetById(App.Config.Langauge, Board.LastOrderId.Value);
                        }
                    }
                }

                // A null menu becomes an empty list, so the grouping below still runs and both
                // lists end up empty.
                ProductSource = await menuTask ?? [];

                Categories.Clear();
                // Builds one category per distinct CategoryId, taken from the first product in
                // that group and sorted by title. A category with no products for this user never
                // appears.
                ProductSource
                    .GroupBy(g => g.CategoryId)
                    .Select(x => x.First().Category)
                    .OrderBy(x => x.Title)
                    .ToList()
                    .ForEach(x => Categories.Add(x));

                Products.Clear();
                // The first category in title order is shown at first.
                ProductSource
                    .Where(x => x.CategoryId == Categories.FirstOrDefault()?.Id)
                    .OrderBy(x => x.Title)
                    .ToList()
                    .ForEach(x => Products.Add(x));
            }
            catch (Exception ex)
            {
                App.LogException("OrderLoad", ex);
                App.ShowMessage(App.ConnectionFailedMessage);
            }
            finally
            {
                App.Helper.Showloading = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Runs as async void, so the caller does not wait for the void request.
        /// </summary>
        public async void OnNavigatedFrom()
        {
            // An order that holds no products is voided when leaving the view, so
            // the table doesn't keep an empty order.
            if (Order != null && (Order.OrderProducts == null || !Order.OrderProducts.Any()))
            {
                // a failure here is only logged
                App.Helper.Showloading = Visibility.Visible;
                try
                {
                    // The result is not inspected. Success and failure both leave Order as it is,
                    // and a failure is only logged.
                    await EndPoints.OrderVoid(App.Config.Langauge, Order.Id);
                }
                catch (Exception ex)
                {
                    App.LogException("OrderVoidOnLeave", ex);
                }
                finally
                {
                    App.Helper.Showloading = Visibility.Collapsed;
                }
            }
        }

        #region Static

        /// <summary>
        /// Makes one of the eight panels Visible and collapses the other seven. Any other value,
        /// including null and nameof(ProductGrid), falls through to the product menu.
        /// </summary>
        private void HandleVisibility(string prop = null)
        {
            if (prop == nameof(ProductUnitsGrid))
            {
                ProductUnitsGrid = Visibility.Visible;
                // In each chained assignment every listed property receives Collapsed through its
                // own setter, so each one raises its change notification.
                ProductGrid =
                CustomerGrid =
                DriverGrid =
                NoteGrid =
                BoardGrid =
                SettleGrid =
                JournalGrid = Visibility.Collapsed;
            }
            else if (prop == nameof(CustomerGrid))
            {
                CustomerGrid = Visibility.Visible;
                ProductUnitsGrid =
                ProductGrid =
                DriverGrid =
                NoteGrid =
                BoardGrid =
                SettleGrid =
                JournalGrid = Visibility.Collapsed;
            }
            else if (prop == nameof(DriverGrid))
            {
                DriverGrid = Visibility.Visible;
                ProductUnitsGrid =
                ProductGrid =
                CustomerGrid =
                NoteGrid =
                BoardGrid =
                SettleGrid =
                JournalGrid = Visibility.Collapsed;
            }
            else if (prop == nameof(NoteGrid))
            {
                NoteGrid = Visibility.Visible;
                ProductUnitsGrid =
                ProductGrid =
                CustomerGrid =
                DriverGrid =
                BoardGrid =
                SettleGrid =
                JournalGrid = Visibility.Collapsed;
            }
            else if (prop == nameof(BoardGrid))
            {
                BoardGrid = Visibility.Visible;
                ProductUnitsGrid =
                ProductGrid =
                CustomerGrid =
                DriverGrid =
                NoteGrid =
                SettleGrid =
                JournalGrid = Visibility.Collapsed;
            }
            else if (prop == nameof(SettleGrid))
            {
                SettleGrid = Visibility.Visible;
                ProductUnitsGrid =
                ProductGrid =
                CustomerGrid =
                DriverGrid =
                NoteGrid =
                BoardGrid =
                JournalGrid = Visibility.Collapsed;
            }
            else if (prop == nameof(JournalGrid))
            {
                JournalGrid = Visibility.Visible;
                ProductUnitsGrid =
                ProductGrid =
                CustomerGrid =
                DriverGrid =
                NoteGrid =
                BoardGrid =
                SettleGrid = Visibility.Collapsed;
            }
            else
            {
                ProductGrid = Visibility.Visible;
                ProductUnitsGrid =
                CustomerGrid =
                DriverGrid =
                NoteGrid =
                BoardGrid =
                SettleGrid =
                JournalGrid = Visibility.Collapsed;
            }
        }

        // Card payments go through the device only when the order's store has
        // BerryPay enabled. A missing store or flag means disabled.
        private static bool BerryPayEnabled(OrderModel order)
        {
            return order?.Store?.BerryPay == true;
        }

        // Settles the whole remaining amount. A card settle on a BerryPay store
        // charges the device first and records the settle only after an approval.
        private async Task QuickSettleBtn(bool Cash)
        {
            if (Order == null) return;

            // spinner only for this action
            App.Helper.Showloading = Visibility.Visible;
            try
            {
                // Cash, or a card settle on a store without the flag, skips the device and goes
                // straight to OrderSettle below.
                if (!Cash && BerryPayEnabled(Order))
                {
                    // Charges the full Order.Remaining as it is at this moment. On false, the
                    // messages have already been shown, and the finally hides the overlay.
                    if (!await AuthorizeMada(Order.Remaining)) { return; }

                    // The lambda reads Order.Id on each attempt. RecordAfterCard assigns Order
                    // only after success, so every retry uses the same id.
                    if (await RecordAfterCard("QuickSettleAfterMada", () => EndPoints.OrderSettle(App.Config.Langauge, Order.Id, Cash)))
                    {
                        // The view closes only once the settle has been recorded. If recording
                        // fails, the cashier stays on the order.
                        navigation.GoBack();
                    }
                    return;
                }

                // Cash is passed through unchanged, so a card settle on a store without the flag
                // reaches the endpoint with false and no device charge.
                Order = await EndPoints.OrderSettle(App.Config.Langauge, Order.Id, Cash);
                navigation.GoBack();
            }
            catch (Exception ex)
            {
                App.LogException("QuickSettle", ex);
                App.ShowMessage(App.ConnectionFailedMessage);
            }
            finally
            {
                App.Helper.Showloading = Visibility.Collapsed;
            }
        }

        // Adds a payment of the amount typed in the charge box. A card payment on a
        // BerryPay store charges the device first and records the payment only after
        // an approval. The view closes once nothing remains.
        private async Task AddPaymentBtn(bool Cash)
        {
            if (Order == null) return;

            decimal value = 0;
            // Empty, non-numeric, zero and negative amounts are ignored without the overlay or a
            // message. For example, "0" does nothing and "15.5" pays 15.5.
            if (!decimal.TryParse(ChargeInput, out value) || value <= 0) { return; }

            // spinner only for this action
            App.Helper.Showloading = Visibility.Visible;
            try
            {
                // card route: charge the device first, then record the payment
                if (!Cash && BerryPayEnabled(Order))
                {
                    if (!await AuthorizeMada(value)) { return; }

                    // On this route Cash is false, so the first amount argument is 0 and value
                    // goes into the second.
                    if (!await RecordAfterCard("AddPaymentAfterMada",
                            () => EndPoints.OrderAddPayment(App.Config.Langauge, Order.Id, Cash ? value : 0, Cash ? 0 : value)))
                    { return; }
                }
                else
                {
                    // For cash, value fills the first amount argument and 0 the second. For a card
                    // on a store without the flag, it is the other way round.
                    Order = await EndPoints.OrderAddPayment(App.Config.Langauge, Order.Id, Cash ? value : 0, Cash ? 0 : value);
                }

                // Only a Remaining of exactly zero closes the view. A partial payment or a null
                // Order keeps it open.
                if (Order?.Remaining == 0)
                {
                    navigation.GoBack();
                }
                // Clearing the box also recomputes the displayed Remaining from the new Order.
                ChargeClearBtn();
            }
            catch (Exception ex)
            {
                App.LogException("AddPayment", ex);
                App.ShowMessage(App.ConnectionFailedMessage);
            }
            finally
            {
                App.Helper.Showloading = Visibility.Collapsed;
            }
        }

        private async Task CustomerSettleBtn()
        {
            // Customer settle needs an address on the order. Without one the button does nothing
            // and shows no message.
            if (Order?.AddressId == null) return;

            await RunGuarded("CustomerSettle", async () =>
            {
                Order = await EndPoints.OrderCustomerSettle(App.Config.Langauge, Order.Id);
                navigation.GoBack();
            });
        }

        private async Task CouponBtn()
        {
            // The raw box text is the coupon code. Whitespace-only input is rejected, and any
            // other text is sent exactly as typed.
            if (Order == null || string.IsNullOrWhiteSpace(ChargeInput)) return;

            // no params — coupon code comes from the charge box
            await RunGuarded("OrderAddCoupon", async () =>
            {
                Order = await EndPoints.OrderAddCoupon(App.Config.Langauge, Order.Id, ChargeInput);
                // A coupon that covers the rest closes the view, just as a full payment does.
                if (Order?.Remaining == 0)
                {
                    navigation.GoBack();
                }
                ChargeClearBtn();
            });
        }

        private async Task DiscountBtn()
        {
            // The percentage is parsed before the guarded call, so non-numeric input does nothing.
            // The parsed number is sent as typed, for example "10" for ten percent.
            if (Order == null || !decimal.TryParse(ChargeInput, out var value)) return;

            // no params — discount percentage comes from the charge box
            await RunGuarded("OrderAddDiscount", async () =>
            {
                Order = await EndPoints.OrderAddDiscountPer(App.Config.Langauge, Order.Id, value);
                if (Order?.Remaining == 0)
                {
                    navigation.GoBack();
                }
                ChargeClearBtn();
            });
        }

        private async Task PointsBtn()
        {
            // Points need a customer address on the order, the same precondition as customer
            // settle.
            if (Order?.AddressId == null) return;

            // add the points, reload the customers, and settle when nothing remains
            await RunGuarded("OrderCustomerPoint", async () =>
            {
                Order = await EndPoints.OrderCustomerPoint(App.Config.Langauge, Order.Id);

                // The account list is reloaded after the points call, so the customer panel shows
                // the accounts as the server returns them afterwards.
                Accounts.Clear();
                (await EndPoints.AccountGetAll(App.Config.Langauge, App.User.Id) ?? [])
                    .ForEach(x => Accounts.Add(x));

                if (Order?.Remaining == 0)
                {
                    // When the points cover the whole order, it is settled at once with Cash set
                    // to true and the view closes.
                    Order = await EndPoints.OrderSettle(App.Config.Langauge, Order.Id, true);
                    navigation.GoBack();
                }
                ChargeClearBtn();
            });
        }

        private async Task ChangeAndMergeTableBtn(bool Merge = false)
        {
            if (Order == null) return;
            // The choice is stored before the list loads, because BoardBtn reads it only after a
            // table is clicked.
            this.Merge = Merge;
            // The panel opens and the list is cleared before the fetch, so it shows empty while
            // loading and stays empty if the call fails.
            HandleVisibility(nameof(BoardGrid));
            Boards.Clear();
            await RunGuarded("BoardGetAll", async () =>
            {
                ((await EndPoints.BoardGetByUserId(App.Config.Langauge, App.User.Id)) ?? [])
                .Where(x => x.LastOrderId == null)
                .ToList()
                .ForEach(x => Boards.Add(x));
            });
        }

        private async Task SplitTableBtn()
        {
            if (Order == null) return;

            await RunGuarded("OrderSplitBoard", async () =>
            {
                // The order returned by the split replaces Order, and the view closes at once.
                Order = await EndPoints.OrderSplitBoard(App.Config.Langauge, Order.Id);
                navigation.GoBack();
            });
        }

        private async Task SelectCustomerBtn()
        {
            HandleVisibility(nameof(CustomerGrid));
            await RunGuarded("AccountGetAll", async () =>
            {
                // AccountSource keeps the full list for CustomerSearch, and Accounts starts as an
                // unfiltered copy of it.
                AccountSource = (await EndPoints.AccountGetAll(App.Config.Langauge, App.User.Id)) ?? [];
                Accounts.Clear();
                AccountSource.ForEach(x => Accounts.Add(x));
            });
        }

        private async Task SelectDriverBtn()
        {
            // Only delivery orders can take a driver. Other kinds and a null Order leave the panel
            // closed.
            if (Order?.Kind != MainKind.Delivery) return;
            HandleVisibility(nameof(DriverGrid));
            await RunGuarded("DriverGetAll", async () =>
            {
                Drivers.Clear();
                ((await EndPoints.DriverGetAll(App.Config.Langauge, App.User.Id)) ?? [])
                .ForEach(x => Drivers.Add(x));
            });
        }

        private void TicketNoteBtn()
        {
            HandleVisibility(nameof(NoteGrid));
        }

        private async Task PrintBtn(bool kitchen = false)
        {
            if (Order == null) return;

            await RunGuarded("OrderPrint", async () =>
            {
                // The kitchen flag selects the kind of print. Bill and kitchen printing go through
                // the same call, and its result replaces Order.
                Order = await EndPoints.OrderPrint(App.Config.Langauge, Order.Id, kitchen);
            });
        }

        private async Task RefundBtn()
        {
            if (Order == null) return;

            await RunGuarded("OrderVoid", async () =>
            {
                // Only a Success value of exactly 1 counts. Any other value, or a null response,
                // leaves the order and the view as they are, with no message.
                if ((await EndPoints.OrderVoid(App.Config.Langauge, Order.Id))?.Success == 1)
                {
                    // Order is cleared before leaving, so the empty-order check in OnNavigatedFrom
                    // finds nothing to void.
                    Order = null;
                    navigation.GoBack();
                }
            });
        }

        private async Task DeleteAllBtn()
        {
            if (Order == null) return;

            await RunGuarded("OrderProductDeleteAll", async () =>
            {
                // Once every item is gone, leaving the view voids this order through
                // OnNavigatedFrom.
                Order = await EndPoints.OrderProductDeleteAll(App.Config.Langauge, Order.Id);
                // With no argument, HandleVisibility returns to the product menu.
                HandleVisibility();
            });
        }
        #endregion Static

        #region OrderProducts

        private async Task BoardBtn(Guid Id)
        {
            if (Order == null) return;

            await RunGuarded("OrderChangeBoard", async () =>
            {
                // Merge, set when the panel was opened, decides whether Id is a table to merge
                // into or a table to move to.
                Order = Merge
                    ? await EndPoints.OrderMergeBoard(App.Config.Langauge, Order.Id, Id)
                    : await EndPoints.OrderChangeBoard(App.Config.Langauge, Order.Id, Id);
                navigation.GoBack();
            });
        }

        private void Refresh()
        {
            // Re-reads the selection from Order by Id and raises its change notification, so the
            // edit panel redraws. If the item is not in the current Order, the selection becomes
            // null.
            SelectedOrderProduct = Order?.OrderProducts?.FirstOrDefault(x => x.Id == SelectedOrderProduct?.Id);
        }

        private void PlusBtn()
        {
            if (SelectedOrderProduct == null) return;
            // Only the local item changes; SaveBtn sends the new quantity.
            SelectedOrderProduct.Qty++;
            Refresh();
        }

        private void MinusBtn()
        {
            if (SelectedOrderProduct == null) return;
            // The decrement is applied first, and the result is passed through MinMaxNumber with
            // the bounds 0.001 and decimal.MaxValue. For example, Qty 3 becomes 2 before the
            // bounds call.
            SelectedOrderProduct.Qty = (--SelectedOrderProduct.Qty).MinMaxNumber(0.001M, decimal.MaxValue);
            Refresh();
        }

        private void GiftBtn()
        {
            if (SelectedOrderProduct == null) return;
            // Toggles between a 100 percent discount and none. Any other discount, such as 20,
            // becomes 100, and a second press sets 0 rather than 20.
            SelectedOrderProduct.DiscountPer = SelectedOrderProduct.DiscountPer != 100 ? 100 : 0;
            Refresh();
        }

        private async Task DeleteBtn()
        {
            if (SelectedOrderProduct == null) return;

            await RunGuarded("OrderProductDelete", async () =>
            {
                // The item is deleted on the server by its Id, and any unsaved local edits to it
                // are discarded along with it.
                Order = await EndPoints.OrderProductDelete(App.Config.Langauge, SelectedOrderProduct.Id);
                HandleVisibility();
            });
        }

        private async Task SaveBtn()
        {
            if (SelectedOrderProduct == null) return;

            await RunGuarded("OrderProductUpdate", async () =>
            {
                // NoteInput is copied just before sending, so the note goes out together with any
                // quantity, price, unit and addition changes made locally.
                SelectedOrderProduct.Note = NoteInput;
                Order = await EndPoints.OrderProductUpdate(App.Config.Langauge, SelectedOrderProduct);
                HandleVisibility();
            });
        }

        /// <summary>
        /// Appends each keypad press. For example, "1", "." and "5" give "1.5".
        /// </summary>
        private void NumBtn(string input) => QtyInput += input;

        private void NumClearBtn() => QtyInput = null;

        private void OrderProductChangeQtyBtn()
        {
            // Non-numeric input and quantities below 0.001 are ignored, and QtyInput is kept so
            // the cashier can correct it.
            if (decimal.TryParse(QtyInput, out var value) && value >= 0.001M && SelectedOrderProduct != null)
            {
                SelectedOrderProduct.Qty = value;
                QtyInput = null;
                Refresh();
            }
        }

        private void OrderProductChangePriceBtn()
        {
            // A price of 0 is accepted but a negative one is not. The buffer is cleared only after
            // a successful change.
            if (decimal.TryParse(QtyInput, out var value) && value >= 0 && SelectedOrderProduct != null)
            {
                SelectedOrderProduct.Price = value;
                QtyInput = null;
                Refresh();
            }
        }

        private void OrderProductNoteBtn()
        {
            // Clears the note box before editing. The text reaches the item only when SaveBtn
            // copies it.
            NoteInput = null;
            Refresh();
        }

        private void ProductUnitBtn(ProductUnitModel productUnit)
        {
            if (SelectedOrderProduct == null) return;
            // Switches the unit locally by copying the picked unit's id, price and title. A price
            // entered by hand is overwritten.
            SelectedOrderProduct.ProductUnitId = productUnit.Id;
            SelectedOrderProduct.Price = productUnit.Price;
            // The title is written into the item's existing ProductUnit object, which is not
            // replaced.
            SelectedOrderProduct.ProductUnit.Title = productUnit.Title;
            Refresh();
        }

        private void ProductAdditionPlusBtn(CustomProductAddition customProductAddition)
        {
            if (SelectedOrderProduct == null) return;

            // Each addition appears at most once per item, so repeated presses raise the Qty of
            // the existing row.
            var find = SelectedOrderProduct.OrderProductsAdditions.FirstOrDefault(x => x.ProductAdditionId == customProductAddition.ProductAddition.Id);
            if (find == null)
            {
                SelectedOrderProduct.OrderProductsAdditions.Add(new OrderProductsAdditionModel()
                {
                    Id = Guid.NewGuid(),
                    OrderProductId = SelectedOrderProduct.Id,
                    ProductAdditionId = customProductAddition.ProductAddition.Id,
                    Qty = 1,
                    Price = customProductAddition.ProductAddition.Addition.Price,
                    Cost = customProductAddition.ProductAddition.Addition.Cost,
                    Total = customProductAddition.ProductAddition.Addition.Price,
                });
                // The counter on the addition's button mirrors the row's Qty, so both are raised
                // together.
                customProductAddition.Qty++;

            }
            else
            {
                find.Qty++;
                customProductAddition.Qty++;
            }
        }

        private void ProductAdditionMinusBtn(CustomProductAddition customProductAddition)
        {
            if (SelectedOrderProduct == null) return;

            var find = SelectedOrderProduct.OrderProductsAdditions.FirstOrDefault(x => x.ProductAdditionId == customProductAddition.ProductAddition.Id);
            // Nothing happens if the addition is not on the item. At Qty 1 the row is removed
            // rather than set to 0, so 2 goes to 1 and keeps the row, while 1 removes it.
            if (find != null)
            {
                if (find.Qty > 1)
                {
                    find.Qty--;
                    customProductAddition.Qty--;
                }
                else
                {
                    SelectedOrderProduct.OrderProductsAdditions.Remove(find);
                    customProductAddition.Qty--;
                }
            }
        }

        private void SingleProductOptionBtn(CheckedProductAdditionModel custom)
        {
            if (SelectedOrderProduct == null) return;

            // Finds the single-choice group that the picked addition belongs to. If the addition
            // is not in SingleProductOptions, nothing changes.
            var option = SingleProductOptions.FirstOrDefault(x => x.Id == custom.ProductAddition.ProductOptionId);
            if (option != null)
            {
                // Collects every addition from this group that is already on the item, looked up
                // through the item's entry in Order.
                var current = (Order?.OrderProducts?.Where(x => x.Id == SelectedOrderProduct.Id)
                    .SelectMany(x => x.OrderProductsAdditions)
                    .Where(x => option.ProductAdditions.Any(a => a.ProductAddition.Id == x.ProductAdditionId))
                    .ToList()) ?? [];

                // Clears the group so that it holds only the new pick. Picking the same addition
                // again removes it and adds it back with a new Id.
                foreach (var row in current)
                {
                    SelectedOrderProduct.OrderProductsAdditions.Remove(row);
                }

                // Qty comes from the option group, and Total is option.Qty times the price. For
                // example, Qty 2 at 3.5 gives 7.
                SelectedOrderProduct.OrderProductsAdditions.Add(new OrderProductsAdditionModel()
                {
                    Id = Guid.NewGuid(),
                    OrderProductId = SelectedOrderProduct.Id,
                    ProductAdditionId = custom.ProductAddition.Id,
                    Qty = option.Qty,
                    Price = custom.ProductAddition.Addition.Price,
                    Cost = custom.ProductAddition.Addition.Cost,
                    Total = option.Qty * custom.ProductAddition.Addition.Price,
                });
            }
        }

        private void MultipleProductOptionBtn(CheckBox checkBox)
        {
            // Tag carries the addition, so a CheckBox with any other Tag does nothing.
            if (checkBox.Tag is CheckedProductAdditionModel custom)
            {
                if (custom != null && SelectedOrderProduct != null)
                {
                    var option = MultipleProductOptions.FirstOrDefault(x => x.Id == custom.ProductAddition.ProductOptionId);
                    if (option != null)
                    {
                        App.Helper.Showloading = Visibility.Visible;

                        var current = (Order?.OrderProducts?.Where(x => x.Id == SelectedOrderProduct.Id)
                            .SelectMany(x => x.OrderProductsAdditions)
                            .Where(x => option.ProductAdditions.Any(a => a.ProductAddition.Id == x.ProductAdditionId))
                            .ToList()) ?? [];

                        // An addition that is already chosen is removed by the click, and one that
                        // is not chosen is added if the group limit allows.
                        var find = current.FirstOrDefault(x => x.ProductAdditionId == custom.ProductAddition.Id);
                        if (find == null)
                        {
                            // An addition is added only while fewer than MaxCount additions from
                            // this group are chosen. For example, with MaxCount 3 and three
                            // already chosen, the box is unticked instead.
                            if (current.Count < option.MaxCount)
                            {
                                SelectedOrderProduct.OrderProductsAdditions.Add(new OrderProductsAdditionModel()
                                {
                                    Id = Guid.NewGuid(),
                                    OrderProductId = SelectedOrderProduct.Id,
                                    ProductAdditionId = custom.ProductAddition.Id,
                                    Qty = option.Qty,
                                    Price = custom.ProductAddition.Addition.Price,
                                    Cost = custom.ProductAddition.Addition.Cost,
                                    Total = option.Qty * custom.ProductAddition.Addition.Price,
                                });
                                // IsChecked is set here to match the outcome, whatever state the
                                // click itself left the box in.
                                checkBox.IsChecked = true;
                            }
                            else
                            {
                                checkBox.IsChecked = false;
                            }
                        }
                        else
                        {
                            SelectedOrderProduct.OrderProductsAdditions.Remove(find);
                            checkBox.IsChecked = false;
                        }

                        App.Helper.Showloading = Visibility.Collapsed;
                    }
                }
            }
        }
        #endregion OrderProducts

        #region LeftPanel

        private void CategoryBtn(Guid Id)
        {
            // Returns to the product menu before refilling it.
            HandleVisibility(nameof(ProductGrid));
            Products.Clear();
            // Filters the full menu by category and sorts by title, reusing the list loaded in
            // OnNavigatedTo.
            ProductSource.Where(x => x.CategoryId == Id).OrderBy(x => x.Title).ToList().ForEach(x => Products.Add(x));
        }

        private async Task ProductBtn(ProductModel product)
        {
            await RunGuarded("OrderProductAdd", async () =>
            {
                // On a table with no open order, the first product creates the order for Board.Id.
                if (Order == null)
                {
                    Order = await EndPoints.OrderAdd(App.Config.Langauge, App.User.Id, Board.Id);
                }

                // A null result from OrderAdd stops here, and the product is not added.
                if (Order != null)
                {
                    Order = await EndPoints.OrderProductAdd(App.Config.Langauge, Order.Id, product.Id);

                    // For a combo product, the last item of the returned order is taken as the
                    // newly added line and opened for editing.
                    if (product.Combo && Order?.OrderProducts?.LastOrDefault() is OrderProductModel orderProduct)
                    {
                        // This call runs its own RunGuarded inside the current one.
                        await OrderProductBtn(orderProduct);
                    }
                }
            });
        }

        private async Task OrderProductBtn(OrderProductModel orderProduct)
        {
            if (orderProduct == null) return;

            // The selection and its note are set before loading, so the panel opens on this item
            // at once.
            SelectedOrderProduct = orderProduct;
            NoteInput = orderProduct.Note;
            HandleVisibility(nameof(ProductUnitsGrid));

            // The lists are cleared first, so a failed load leaves them empty rather than showing
            // another product's choices.
            ProductUnits.Clear();
            ProductAdditions.Clear();
            SingleProductOptions.Clear();
            MultipleProductOptions.Clear();

            await RunGuarded("ProductBulkInfo", async () =>
            {
                var response = await EndPoints.ProductGetBulkInfo(App.Config.Langauge, orderProduct.ProductUnit.ProductId);
                // A null response returns to the menu and shows the connection message, which
                // RunGuarded itself shows only for exceptions.
                if (response == null)
                {
                    HandleVisibility();
                    App.ShowMessage(App.ConnectionFailedMessage);
                    return;
                }

                // Units are listed from cheapest to most expensive.
                response.ProductUnits
                    .OrderBy(x => x.Price)
                    .ToList()
                    .ForEach(x => ProductUnits.Add(x));

                response.ProductAdditions
                    .OrderBy(x => x.ProductAddition.Addition.Title)
                    .ToList()
                    .ForEach(row =>
                    {
                        // Each addition's counter starts at the item's current quantity of it, or
                        // 0 if the item does not have it.
                        ProductAdditions.Add(new CustomProductAddition()
                        {
                            ProductAddition = row.ProductAddition,
                            Qty = orderProduct.OrderProductsAdditions.FirstOrDefault(x => x.ProductAdditionId == row.ProductAddition.Id)?.Qty ?? 0
                        });
                    });

                // Groups with MaxCount exactly 1 become single-choice, and groups above 1 become
                // multiple-choice. A group with a MaxCount of 0 or less goes into neither list.
                response.ProductOptions
                    .Where(x => x.MaxCount == 1)
                    .ToList()
                    .ForEach(x =>
                    {
                        // Checked marks the additions already on the item, so the panel opens
                        // showing the current choices.
                        x.ProductAdditions.ForEach(row => { row.Checked = orderProduct.OrderProductsAdditions.Any(x => x.ProductAdditionId == row.ProductAddition.Id); });
                        SingleProductOptions.Add(x);
                    });

                response.ProductOptions
                    .Where(x => x.MaxCount > 1)
                    .ToList()
                    .ForEach(x =>
                    {
                        x.ProductAdditions.ForEach(row => { row.Checked = orderProduct.OrderProductsAdditions.Any(x => x.ProductAdditionId == row.ProductAddition.Id); });
                        MultipleProductOptions.Add(x);
                    });
            });
        }
        #endregion LeftPanel

        #region RightPanel

        private void ChargeNumBtn(string input)
        {
            // Appends the pressed key to the charge box. A null box plus "5" gives "5".
            ChargeInput += input;
        }

        private void StaticChargeNumBtn(string input)
        {
            // A quick-amount button replaces the box content instead of appending to it.
            ChargeInput = input;
        }

        private void AllChargeNumBtn()
        {
            // Fills the box with the whole remaining amount after passing it through RemoveZeros.
            // A null Order gives 0.
            ChargeInput = (Order?.Remaining ?? 0M).RemoveZeros().ToString();
        }

        private void ChargeClearBtn()
        {
            // Setting null also recomputes Remaining through the ChargeInput setter.
            ChargeInput = null;
        }
        #endregion RightPanel

        #region ExtraPanel

        private async Task AddressSelectBtn(AddressModel address)
        {
            if (Order == null || address == null) return;

            await RunGuarded("OrderAddAddress", async () =>
            {
                Order = await EndPoints.OrderAddAddress(App.Config.Langauge, Order.Id, address.Id);
                // Clearing the three filters runs CustomerSearch three times, which leaves
                // Accounts as the full unfiltered list.
                Phone = Description = Name = string.Empty;
                HandleVisibility();
            });
        }

        private async Task AddressClearBtn()
        {
            if (Order == null) return;

            await RunGuarded("OrderClearAddress", async () =>
            {
                // The same endpoint as the address pick, called without an address id.
                Order = await EndPoints.OrderAddAddress(App.Config.Langauge, Order.Id);
                Phone = Description = Name = string.Empty;
                HandleVisibility();
            });
        }

        private async Task AddressAddBtn(string description)
        {
            // The description passes through CheckNullable before the emptiness check.
            description = description.CheckNullable();

            // The new address needs an account picked in the panel and an open order.
            if (string.IsNullOrEmpty(description) || Order == null || SelectedAccount == null) return;

            await RunGuarded("AddressAdd", async () =>
            {
                var address = await EndPoints.AddressAdd(App.Config.Langauge, new AddressModel()
                {
                    AccountId = SelectedAccount.Id,
                    Description = description
                });

                // A null address leaves the order and the panel unchanged and shows no message.
                if (address != null)
                {
                    Order = await EndPoints.OrderAddAddress(App.Config.Langauge, Order.Id, address.Id);
                    Phone = Description = Name = string.Empty;
                    HandleVisibility();
                }
            });
        }

        private async Task AccountAddBtn()
        {
            string name = Name.CheckNullable();
            string phone = Phone.CheckNullable();
            string description = Description.CheckNullable();

            // Name, phone and the first address text are all required. If any is missing, nothing
            // is created.
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(phone) || string.IsNullOrEmpty(description) || Order == null) return;

            await RunGuarded("AccountAdd", async () =>
            {
                // Three calls run in sequence: create the account, add its address, then link the
                // address to the order. A null result stops the remaining steps, and the steps
                // already done are not undone.
                var account = await EndPoints.AccountAdd(App.Config.Langauge, App.User.Id, new AccountModel()
                {
                    Title = name,
                    Phone = phone
                });

                if (account != null)
                {
                    var address = await EndPoints.AddressAdd(App.Config.Langauge, new AddressModel()
                    {
                        AccountId = account.Id,
                        Description = description
                    });

                    if (address != null)
                    {
                        Order = await EndPoints.OrderAddAddress(App.Config.Langauge, Order.Id, address.Id);
                        Phone = Description = Name = string.Empty;
                        HandleVisibility();
                    }
                }
            });
        }

        private async Task DriverClearBtn()
        {
            if (Order == null) return;

            await RunGuarded("OrderClearDriver", async () =>
            {
                // Called without a driver id, so the driver is cleared from the order.
                Order = await EndPoints.OrderAddDriver(App.Config.Langauge, Order.Id);
                HandleVisibility();
            });
        }

        private async Task DriverSelectBtn()
        {
            if (Order == null || SelectedDriver == null) return;

            await RunGuarded("OrderAddDriver", async () =>
            {
                // The picked driver's Id is sent, and the panel returns to the menu.
                Order = await EndPoints.OrderAddDriver(App.Config.Langauge, Order.Id, SelectedDriver.Id);
                HandleVisibility();
            });
        }

        private void NoteCloseBtn() => HandleVisibility();

        private async Task NoteSaveBtn()
        {
            if (Order == null) return;

            await RunGuarded("OrderAddNote", async () =>
            {
                // Sends the note already held on Order. NoteInput is not used here, because it
                // belongs to the per-item note.
                Order = await EndPoints.OrderAddNote(App.Config.Langauge, Order.Id, Order.Note);
                HandleVisibility();
            });
        }

        private void JournalCloseBtn() => HandleVisibility();

        private async Task JournalSaveBtn()
        {
            if (Order == null || SelectedJournal == null) return;

            // Pays the smaller of the journal row's amount and what remains. For example, a row of
            // 100 with 60 remaining pays 60, and a row of 40 pays 40. A zero or negative result
            // does nothing.
            var value = Math.Min(SelectedJournal.JournalEntry.Amount, Order.Remaining);
            if (value <= 0) return;

            // spinner only for this action
            App.Helper.Showloading = Visibility.Visible;
            try
            {
                // On a BerryPay store the device is charged first and the payment is
                // recorded only after an approval. A decline and a device fault each
                // get their own message.
                if (BerryPayEnabled(Order))
                {
                    if (!await AuthorizeMada(value)) { return; }

                    if (!await RecordAfterCard("JournalPaymentAfterMada",
                            () => EndPoints.OrderAddPayment(App.Config.Langauge, Order.Id, decimal.Zero, value)))
                    { return; }

                    // the card is already charged, so a failure to link the journal
                    // entry is only logged
                    try
                    {
                        // The link uses the same value as the payment, retried up to three
                        // attempts like the payment record.
                        Order = await RetryAsync(() => EndPoints.OrderAddJournalEntry(App.Config.Langauge, Order.Id, SelectedJournal.JournalEntry.Journal.Id, value), 3);
                    }
                    catch (Exception ex)
                    {
                        App.LogException("JournalEntryLink", ex);
                    }
                }
                else
                {
                    // Without the flag, the payment and the link are two calls. If the link
                    // throws, the payment from this line is already recorded and Order holds its
                    // result.
                    Order = await EndPoints.OrderAddPayment(App.Config.Langauge, Order.Id, decimal.Zero, value);
                    Order = await EndPoints.OrderAddJournalEntry(App.Config.Langauge, Order.Id, SelectedJournal.JournalEntry.Journal.Id, value);
                }

                // Only a Remaining of exactly zero closes the view, the same rule as for other
                // payments.
                if (Order?.Remaining == 0)
                {
                    navigation.GoBack();
                }
                // Clearing the box recomputes the displayed Remaining against the updated Order.
                ChargeClearBtn();
            }
            catch (Exception ex)
            {
                App.LogException("JournalSave", ex);
                App.ShowMessage(App.ConnectionFailedMessage);
            }
            finally
            {
                App.Helper.Showloading = Visibility.Collapsed;
            }
        }

        private async Task SelectJournalBtn(decimal? amount)
        {
            // The journal panel opens before the list loads, and it stays open if loading fails.
            HandleVisibility(nameof(JournalGrid));
            await RunGuarded("JournalGetAll", async () =>
            {
                JournalSource = (await EndPoints.JournalGetByUserId(App.Config.Langauge, App.User.Id)) ?? [];
                // The selection is reset, so Save cannot use a row from a previous list.
                SelectedJournal = null;
                Journals.Clear();
                JournalSource
                    .ToList()
                    .ForEach(x =>
                    {
                        // Each journal gets one row, and all rows are pre-filled with the same
                        // amount: the order's remaining at the time of the click, or 0 with no
                        // order.
                        Journals.Add(new CustomJournalEntry()
                        {
                            JournalEntry = new JournalEntryModel()
                            {
                                Journal = x,
                                Amount = amount ?? 0M
                            }
                        });
                    });
            });
        }
        /// <summary>
        /// The raw journal list. Journals holds the rows built from it.
        /// </summary>
        public List<JournalModel> JournalSource { get; set; }
        public ObservableCollection<CustomJournalEntry> Journals { get; } = [];

        #endregion ExtraPanel

        private void CloseBtn()
        {
            navigation.GoBack();
        }

        private void SettleBtn()
        {
            // The settle panel opens only when there is an order to settle.
            if (Order == null) return;
            HandleVisibility(nameof(SettleGrid));
        }
    }
}
