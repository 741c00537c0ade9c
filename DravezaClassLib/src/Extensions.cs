/*
 * Static helpers shared across the library: safe arithmetic and rounding, string cleanup and
 * parsing, date formatting, Excel and tab-separated export through MiniExcel, and JSON round-trip
 * conversion between model types. The class also covers regex validation, GUID masking by XOR,
 * random digit codes and status results. Most helpers depend only on their arguments.
 * ToYesNoString creates a new JsonLocalizer on each call, and XORID changes the items of the paged
 * result it is given in place.
 */
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using MiniExcelLibs;
using MiniExcelLibs.Csv;
using MiniExcelLibs.OpenXml;
using Newtonsoft.Json;

namespace Draveza.ClassLib;

public static class Extensions
{
    public static decimal GetPerentage(decimal a, decimal b)
    {
        // For example, a=1 and b=3 gives 33.333..., which rounds to 33.33. A zero b gives 0
        // instead of throwing.
        return b == 0 ? 0 : Math.Round((a / b) * 100, 2);
    }
    /// <summary>
    /// devision funtion without Devide by zero
    /// </summary>
    /// <param name="Numerator"></param>
    /// <param name="Denominator"></param>
    /// <returns></returns>
    public static decimal SafeDivision(decimal Numerator, decimal Denominator)
    {
        return Denominator == 0 ? 0 : Numerator / Denominator;
    }

    /// <summary>
    /// rounds number with midpoint away from zero
    /// </summary>
    /// <param name="value"></param>
    /// <param name="decimals"></param>
    /// <returns></returns>
    public static decimal Round(decimal value, int decimals)
    {
        // For example, 2.5 at 0 decimals gives 3 and -2.5 gives -3, where Math.Round's default
        // to-even rounding would give 2 and -2.
        return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
    }

    public static double RemoveZeros(this decimal value)
    {
        // It rounds to 6 places with to-even rounding, then converts to double, which drops the
        // trailing zeros a decimal keeps; for example, 1.500000m becomes 1.5.
        return Convert.ToDouble(Math.Round(value, 6));
    }

    /// <summary>
    /// converts string to Unicode HEX
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ConvertToUnicode(this string str)
    {
        StringBuilder sb = new();

        foreach (char c in str)
        {
            // Each UTF-16 code unit becomes four uppercase hex digits; for example, 'A' gives
            // 0041. A character outside the BMP yields two groups, one for each half of its
            // surrogate pair.
            sb.Append(((int)c).ToString("X4"));
        }

        return sb.ToString();
    }


    public static string ToYesNoString(this bool value, string Lang)
    {
        JsonLocalizer localizer = new();
        return value ? localizer.GetString(Lang, "Yes") : localizer.GetString(Lang, "No");
    }
    public static Guid? GuidTryParse(this string value)
    {
        return Guid.TryParse(value, out Guid id) ? id : null;
    }
    public static string CheckNullable(this string value)
    {
        // Returns the trimmed text, or null when the text trims to empty. A null value also gives
        // null, because value?.Trim() is null, which differs from "" and so returns value?.Trim().
        return value?.Trim() != "" ? (value?.Trim()) : null;
    }

    /// <summary>
    /// Validate an http or https URL.
    /// Returns null if invalid, otherwise returns the absolute URL string.
    /// </summary>
    public static string? CheckUrl(this string value)
    {
        if (Uri.TryCreate(value, UriKind.Absolute, out var uri))
        {
            if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                return uri.AbsoluteUri;
        }

        return null;
    }
    /// <summary>
    /// Checks the null value date .
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static DateTime? CheckNullableDateTime(this string value)
    {
        // DateTime.Parse uses the current culture and throws on text it cannot parse. Only null,
        // empty or whitespace input gives null.
        return !string.IsNullOrWhiteSpace(value) ? DateTime.Parse(value.Trim()) : null;
    }
    public static int ToIntFormat(this DateTime value)
    {
        // It joins a four-digit year, a two-digit month and a two-digit day into one eight-digit
        // number, so the numbers sort in the same order as the dates.
        return int.Parse(value.ToString("yyyy") + value.ToString("MM") + value.ToString("dd"));
    }
    public static string ToTitleCase(this string title)
    {
        // Lowercasing first lets ToTitleCase change all-caps words, which it would otherwise leave
        // as they are.
        return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(title.Trim().ToLower());
    }
    public static string RemoveWhiteSpace(this string input)
    {
        return input.Trim().Replace(" ", string.Empty);
    }

    #region Desgin Html
    public static byte[] ConvertToXlsx(object value, bool header = true)
    {
        using var stream = new MemoryStream();
        // MiniExcel writes the object's rows as an xlsx sheet with the default table style. header
        // decides whether the first row holds column names.
        stream.SaveAs(value, header, configuration: new OpenXmlConfiguration { TableStyles = TableStyles.Default });
        return stream.ToArray();
    }
    /// <summary>
    /// TSV IS  TAB //CSV IS COMMA
    /// </summary>
    /// <param name="value"></param>
    /// <param name="header"></param>
    /// <returns></returns>
    private static byte[] ConvertToCSV(object value, bool header = true)
    {
        using var stream = new MemoryStream();
        stream.SaveAs(value, header, excelType: ExcelType.CSV, configuration: new CsvConfiguration
        {
            Seperator = '\t',
            StreamWriterFunc = (sr) => new StreamWriter(sr, Encoding.Unicode)
        });
        return stream.ToArray();
    }

    #endregion

    public static T ConvertModel<T>(object contentValue)
    {
        // The object is serialized to JSON and read back as T, so values move by matching property
        // name and anything without a match is dropped.
        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(contentValue));
    }

    public static string RandomString(int Length, List<string> CheckList = null)
    {
        Random Random = new();
        const string chars = "0123456789";
        // Each of Length positions gets a random digit, so Length 4 gives one of 10,000 codes,
        // such as 0427, with leading zeros kept.
        string newTrackingNumber = new(Enumerable.Repeat(chars, Length).Select(s => s[Random.Next(s.Length)]).ToArray());
        if (CheckList != null)
        {
            CheckList = CheckList.Where(x => !string.IsNullOrEmpty(x)).ToList();
            // Empty entries are removed first, then new codes are drawn until one is not in the
            // list.
            while (CheckList.Contains(newTrackingNumber))
            {
                newTrackingNumber = new(Enumerable.Repeat(chars, Length).Select(s => s[Random.Next(s.Length)]).ToArray());
            }
        }
        return newTrackingNumber;
    }

    public static bool IsMatch(string Text, MatchKind kind)
    {
        string pattern = null;
        switch (kind)
        {
            case MatchKind.NATIONAL:
                // Matches exactly ten digits whose first digit is 1 or 2.
                pattern = @"^([1-2]{1}[0-9]{9})$";
                break;
            case MatchKind.NAME:
                // Allows Arabic letters, Arabic-Indic digits in the listed Unicode ranges, Latin
                // letters and spaces.
                pattern = @"^[\u0621-\u064A\u0660-\u0669a-zA-Z ]+$";
                break;
            case MatchKind.EMAIL:
                pattern = @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$";
                break;
            case MatchKind.SUBJECT:
                // SUBJECT and MESSAGE use the same character set as NAME, with Latin digits added.
                pattern = @"^[\u0621-\u064A\u0660-\u0669a-zA-Z0-9 ]+$";
                break;
            case MatchKind.MESSAGE:
                pattern = @"^[\u0621-\u064A\u0660-\u0669a-zA-Z0-9 ]+$";
                break;
        }
        if (Regex.IsMatch(Text, pattern)) { return true; }
        return false;
    }

    public static string Truncate(string source, int length)
    {
        if (source.Length > length)
        {
            source = source[..length];
        }
        return source;
    }

    /// <summary>
    /// when use mutliple guid 
    /// </summary>
    /// <param name="input"></param>
    /// <param name="guid1"></param>
    /// <param name="guid2"></param>
    /// <returns></returns>
    public static Guid XOR(this Guid input, Guid guid1, Guid guid2)
    {
        byte[] inputBytes = input.ToByteArray();
        byte[] guid1Bytes = guid1.ToByteArray();
        byte[] guid2Bytes = guid2.ToByteArray();
        byte[] resultBytes = new byte[16];

        for (int i = 0; i < resultBytes.Length; i++)
        {
            // XOR is its own inverse, so applying the same two GUIDs again restores the input; one
            // call both masks and unmasks an id.
            resultBytes[i] = (byte)(inputBytes[i] ^ guid1Bytes[i] ^ guid2Bytes[i]);
        }

        return new Guid(resultBytes);
    }
    /// <summary>
    /// replace the id in model on XOR
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="pagedResult"></param>
    /// <param name="guid1"></param>
    /// <param name="guid2"></param>
    /// <returns></returns>
    public static PagedResult<T> XORID<T>(this PagedResult<T> pagedResult, Guid guid1, Guid guid2) where T : class
    {
        foreach (var item in pagedResult.Results)
        {
            // Looks up a public Guid property named Id on each item's runtime type, then writes
            // back its value XORed with guid1 and guid2.
            PropertyInfo IdProperty = item.GetType().GetProperty("Id", typeof(Guid));
            IdProperty.SetValue(item, (IdProperty.GetValue(item) as Guid?)?.XOR(guid1, guid2));
        }
        return pagedResult;
    }
    public static int ToPixel(this int millimetre)
    {
        // Uses 100 pixels per 25.4 mm. For example, 10 mm gives 1000 / 25.4 = 39.37, which rounds
        // to 39.
        return (int)Math.Round(millimetre * 100 / 25.4);
    }

    /// <summary>
    /// Null or blank text gives an empty array. Otherwise, asterisks at both ends are trimmed and
    /// the rest is split on '|' without empty parts, so "*A|B||C*" gives A, B and C.
    /// </summary>
    public static string[] BarcodeSplit(this string value) => (value.CheckNullable()?.Trim('*') ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries);

    public static string ToSqlFormat(this DateTime value, bool? dateOnly = null)
    {
        // A null dateOnly gives the date and the time with milliseconds, true gives only the date,
        // and false gives only the time.
        return dateOnly == null ? value.ToString("yyyy-MM-dd HH:mm:ss.fff") : (bool)dateOnly ? value.ToString("yyyy-MM-dd") : value.ToString("HH:mm:ss.fff");
    }
    /// <summary>
    /// گیرلیست بصیغة الانقلیزیة
    /// </summary>
    /// <returns></returns>
    public static List<string> CountryList()
    {
        //! Country List
        List<string> list = new();
        List<CultureInfo> cultList = CultureInfo.GetCultures(CultureTypes.SpecificCultures).ToList();
        foreach (CultureInfo info in cultList)
        {
            // Many specific cultures share one region, so Distinct removes repeated English names
            // before sorting.
            RegionInfo reg = new(info.Name);
            list.Add(reg.EnglishName);
        }
        return list.Distinct().OrderBy(x => x).ToList();
    }


    public static StatusModel Result(int state = 1, string message = "Success", string url = "")
    {
        return new StatusModel()
        {
            State = state,
            Message = message,
            Url = url
        };
    }
    /// <summary>
    /// img and pdf and doc
    /// </summary>
    /// <param name="Path"></param>
    /// <returns></returns>
    public static bool ValidFileType(string? Path)
    {
        List<string> Extensions = new();
        Extensions.AddRange(new List<string> { ".jpg", ".jpeg", ".gif", ".bmp", ".png" });
        Extensions.AddRange(new List<string> { ".pdf", ".doc", ".docx", ".xls", ".xlsx", ".txt" });

        // The extension is compared in lowercase and with its dot, so "A.PDF" passes. A null path
        // or one without an extension matches nothing.
        string exten = System.IO.Path.GetExtension(Path?.ToLower());
        return Extensions.FirstOrDefault(x => x == exten) != null;
    }
    public static decimal MinMaxNumber(this decimal num, decimal min = 0, decimal max = Decimal.MaxValue)
    {
        // Clamps num into [min, max]. For example, with min 0 and max 100, 150 gives 100 and -3
        // gives 0.
        return num > max ? max : (num < min ? min : num);
    }
    public static int MinMaxNumber(int num, int min = 0, int max = Int32.MaxValue)
    {
        return num > max ? max : (num < min ? min : num);
    }
}
