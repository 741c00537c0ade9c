/*
 * Loads a JSON list of keyed translations from the entry assembly's folder, once for each
 * instance, and looks up strings by language. Placeholders written as "$$$" are filled, in order,
 * from the translations of other keys. Errors during a lookup come back as the exception's message
 * text instead of being thrown. The file also holds three plain shapes for rows of elements, where
 * each element has a distance, a duration and a status.
 */
using Newtonsoft.Json;
namespace Draveza.ClassLib
{
    public class JsonLocalizer
    {
        private readonly List<JsonLocalization> localization = new List<JsonLocalization>();
        public JsonLocalizer()
        {
            var location = System.Reflection.Assembly.GetEntryAssembly().Location;
            var path = Path.GetDirectoryName(location) + "/Localization/localization.json";
            // The file is read and parsed in the constructor, so a missing or unreadable file
            // makes construction fail.
            this.localization = JsonConvert.DeserializeObject<List<JsonLocalization>>(File.ReadAllText(path));
        }
        public string GetString(string lang, string baseKey, List<string>? subKeys = null)
        {
            try
            {
                lang ??= "ar";
                if (lang.StartsWith("en")) lang = "en";
                string[] arr = lang?.Split("-");
                var loc = localization.Where(x => x.Value.Keys.Any(y => y == arr[0]?.ToLower()));
                var jsonValues = loc.FirstOrDefault(x => x.Key == baseKey);
                // Example: "ar-SA" splits to "ar", and only entries that offer "ar" are searched
                // for baseKey. If the entry found has exactly three values, it is indexed by the
                // full "ar-sa"; otherwise it is indexed by "ar". A missing baseKey leaves res
                // null.
                string res = (jsonValues?.Value.Count == 3) ? jsonValues?.Value[lang?.ToLower()] : jsonValues?.Value[arr[0]?.ToLower()];
                if (subKeys != null)
                {
                    foreach (var subKey in subKeys)
                    {
                        var subLoc = loc.FirstOrDefault(x => x.Key == subKey);
                        // Each sub-key fills the next "$$$" with its own translation. A missing
                        // base string becomes "???", and a sub-key with no entry inserts "!!!".
                        res = ReplaceFirstOccurrence(res ?? "???", "$$$", subLoc?.Value[arr[0].ToLower()]);
                    }
                }
                return res == "" ? null : res;
            }
            catch (Exception ex)
            {
                return ex.InnerException == null ? ex.Message : ex.InnerException.Message;
            }
        }
        public static string ReplaceFirstOccurrence(string Source, string Find, string Replace)
        {
            int Place = Source.IndexOf(Find);
            if (Place >= 0)
                return Source.Remove(Place, Find.Length).Insert(Place, Replace ?? "!!!");
            return Source;
        }
    }
    public class MatrixRow
    {
        public MatrixRowElement[] Elements { get; set; }
    }

    public class MatrixRowElement
    {
        public MatrixRowProperty Distance { get; set; }
        public MatrixRowProperty Duration { get; set; }
        public string Status { get; set; }
    }

    public class MatrixRowProperty
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
