/*
 * Receipt layout options whose defaults come from the initializers. Parse builds them from JSON.
 * For null, blank or unparsable text, and for JSON that deserializes to null, it returns a fresh
 * default object. Otherwise it keeps what Newtonsoft filled in and clamps OrderNumberSize into 8
 * to 48.
 */
using Newtonsoft.Json.Linq;

namespace Api.Models
{
    // Customer-facing invoice receipt style & layout.
    public class ReceiptTemplateModel
    {
        public int OrderNumberSize { get; set; } = 22;
        public bool BoxTitle { get; set; } = true;
        public bool BoxTotal { get; set; } = true;
        public bool CashAboveTotal { get; set; } = true;

        public bool Bold { get; set; } = true;
        public bool ShowBranch { get; set; } = true;
        public bool ShowTable { get; set; } = true;
        public bool ShowEmployee { get; set; } = true;
        public bool Bilingual { get; set; } = true;
        public string Footer { get; set; } = null!;
        // Receipt design preset.
        public string Template { get; set; } = "classic";

        public static ReceiptTemplateModel Parse(string? json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return new ReceiptTemplateModel();

            ReceiptTemplateModel? model;
            try
            {
                // Newtonsoft sets only the members present in the JSON, so missing options keep
                // their initializer defaults. Footer stays null if it is absent.
                model = Newtonsoft.Json.JsonConvert.DeserializeObject<ReceiptTemplateModel>(json)
                        ?? new ReceiptTemplateModel();
            }
            catch
            {
                // Corrupt/old shape => safe defaults
                return new ReceiptTemplateModel();
            }

            // Clamp/validate in case the column holds garbage
            if (model.OrderNumberSize < 8) model.OrderNumberSize = 8;
            // Example: 60 becomes 48 and 3 becomes 8, while 22 passes unchanged.
            if (model.OrderNumberSize > 48) model.OrderNumberSize = 48;

            return model;
        }
    }
}
