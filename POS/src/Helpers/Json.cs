/*
 * Newtonsoft.Json shortcuts: ToObject parses a value's string form as JSON into T, and Stringify
 * serializes a value to JSON.
 */
using Newtonsoft.Json;

namespace POS.Helpers;

public static class Json
{
    public static T ToObject<T>(this object value)
    {
        return JsonConvert.DeserializeObject<T>(Convert.ToString(value))!;
    }

    public static string Stringify(object value)
    {
        return JsonConvert.SerializeObject(value);
    }
}
