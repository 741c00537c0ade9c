/*
 * Checks the API model classes on their own. ReceiptTemplateModel.Parse must turn absent, blank,
 * broken or null JSON into defaults and keep the order-number size in range. The computed totals
 * of the report and summary models must add and subtract their parts to the asserted numbers.
 */
using Api.Models;
using Api.Models.HomeSummary;
using Api.Models.Summary;

namespace PosTests;

public class ApiModelsTests
{
    /// <summary>
    /// The rows trace the clamp: 4 is raised to 8, 60 is lowered to 48 and 30 passes unchanged.
    /// Every unusable input gives the default 22.
    /// </summary>
    [Theory]
    [InlineData(null, 22)]
    [InlineData("  ", 22)]
    [InlineData("{ not json", 22)]
    [InlineData("null", 22)]
    [InlineData("""{"OrderNumberSize":4}""", 8)]
    [InlineData("""{"OrderNumberSize":60}""", 48)]
    [InlineData("""{"OrderNumberSize":30,"Template":"modern"}""", 30)]
    public void ReceiptTemplateParse_FallsBackToDefaultsAndClampsTheNumberSize(string? json, int size)
    {
        ReceiptTemplateModel model = ReceiptTemplateModel.Parse(json);

        Assert.Equal(size, model.OrderNumberSize);
        // The `== true` keeps the null row false, so only the row naming "modern" expects it and
        // every other row expects "classic".
        Assert.Equal(json?.Contains("modern") == true ? "modern" : "classic", model.Template);
    }

    [Fact]
    public void ComputedTotals_AddTheirParts()
    {
        Assert.Equal(10m, new TotalPayment { Cash = 1, Visa = 2, Point = 3, Wallet = 4 }.Total);
        Assert.Equal(21m, new TotalOrder { Hall = 1, Delivery = 2, Takaway = 3, Outer = 4, Inner = 5, Comming = 6 }.Total);
        Assert.Equal(10m, new AllUser { Cash = 4, Visa = 3, Point = 2, Wallet = 1 }.Total);
        var result = new SimpleResult { Qty = 3, Price = 1.255m, Cost = 0.5m, Earn = 0.755m };
        // 3 × 1.255 = 3.765 is expected as 3.76, not 3.77. Likewise 3 × 0.755 = 2.265 gives 2.26,
        // and 10.005 − 5.68 = 4.325 gives 4.32 below.
        Assert.Equal(3.76m, result.Total);
        Assert.Equal(1.5m, result.TotalCost);
        Assert.Equal(2.26m, result.TotalEarn);
        Assert.Equal(4.32m, new ProductReportRow { Revenue = 10.005m, Cost = 5.68m }.Profit);
        var summary = new Summary { Sales = 100, Purchase = 40, Receipts = 10, Payments = 5, SalesTax = 15, PurchaseTax = 6, ForHim = 7, OnHim = 9 };
        // 100 − 40 + 10 − 5 = 65, TotalTax is 15 − 6 = 9 and TotalHim is 7 − 9 = −2.
        Assert.Equal(65m, summary.Total);
        Assert.Equal(9m, summary.TotalTax);
        Assert.Equal(-2m, summary.TotalHim);
    }
}
