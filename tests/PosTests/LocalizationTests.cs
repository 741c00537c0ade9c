/*
 * Tests lookups against the shipped Localization/localization.json. Regional names such as en-US
 * and ar-SA resolve like their language, and a value's "$$$" placeholders are filled in order with
 * the translated sub-keys.
 */
using System.Text.Json.Nodes;
using Draveza.ClassLib;

namespace PosTests;

public class LocalizationTests
{
    [Fact]
    public void ToYesNoString_ReadsTheShippedFileInEnglishAndArabic()
    {
        Assert.Equal("Yes", true.ToYesNoString("en"));
        Assert.Equal("No", false.ToYesNoString("en-US"));
        Assert.Equal("نعم", true.ToYesNoString("ar"));
        Assert.Equal("لا", false.ToYesNoString("ar-SA"));
    }

    [Fact]
    public void GetString_FillsEachPlaceholderFromItsSubKey()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "Localization", "localization.json");
        string shipped = File.ReadAllText(path);
        try
        {
            JsonArray entries = JsonNode.Parse(shipped).AsArray();
            // A temporary "Both" entry with two placeholders is appended, and the finally block
            // writes the original text back even if an assertion fails.
            entries.Add(JsonNode.Parse("""{ "Key": "Both", "Value": { "en": "$$$ and $$$", "ar": "$$$ و $$$" } }"""));
            File.WriteAllText(path, entries.ToJsonString());
            // The localizer is created after the file is rewritten so it reads the added entry.
            var localizer = new JsonLocalizer();

            Assert.Equal("Yes and No", localizer.GetString("en", "Both", ["Yes", "No"]));
            Assert.Equal("نعم و لا", localizer.GetString("ar", "Both", ["Yes", "No"]));
            // "Maybe" has no entry, so its placeholder becomes "!!!".
            Assert.Equal("Yes and !!!", localizer.GetString("en", "Both", ["Yes", "Maybe"]));
        }
        finally
        {
            File.WriteAllText(path, shipped);
        }
    }
}
