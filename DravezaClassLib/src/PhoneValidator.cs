/*
 * Normalizes and checks mobile numbers against a fixed table of country formats. Each entry gives
 * an optional local trunk digit, a fixed prefix, the allowed network digits and how many digits
 * follow. ValidPhoneNumber turns each entry, or only the entry for a requested country, into a
 * regular expression, and the first one that matches fills both a national and an international
 * form. BuildPhone only attaches a country code and does no checking.
 */
using System.Text.RegularExpressions;

namespace Draveza.ClassLib
{
    class PhoneFormat
    {
        public string Country { get; set; }
        public int Code { get; set; }
        public string Local { get; set; }
        public string Prefix { get; set; }
        public char[] Network { get; set; }
        public int Suffix { get; set; }
    }
    public class PhoneNumber
    {
        public string Country { get; set; }
        public int Code { get; set; }
        public string International { get; set; }
        public string National { get; set; }
    }
    public static class PhoneValidator
    {
        /// <summary>
        /// Order matters when no country is given, because the first matching entry wins.
        /// </summary>
        static readonly List<PhoneFormat> formats = new List<PhoneFormat> {
            new PhoneFormat{Country = "SA",Code = 966, Local = "0",Prefix = "5",  Network = new[] {'0','5', '3', '6', '4', '9', '8', '7', '1'}, Suffix = 7 },
            new PhoneFormat{Country = "KW",Code = 965, Local = "",Prefix = "",  Network = new[] {'4','5', '6', '9'}, Suffix = 7 },
            new PhoneFormat{Country = "AE",Code = 971, Local = "0",Prefix = "5", Network = new[] {'0','2', '4', '5', '6', '8'}, Suffix = 7 },
            new PhoneFormat{Country = "BH",Code = 973, Local = "",Prefix = "", Network = new[] {'3'}, Suffix = 7 },
            new PhoneFormat{Country = "QA",Code = 974, Local = "",Prefix = "", Network = new[] {'3','4', '5', '6', '7'}, Suffix = 7 },
            new PhoneFormat{Country = "OM",Code = 968, Local = "",Prefix = "", Network = new[] {'9','7'}, Suffix = 7 },
            new PhoneFormat{Country = "EG",Code = 20, Local = "0",Prefix = "1", Network = new[] {'0','1', '2', '5'}, Suffix = 8 }
        };
        public static string BuildPhone(int countryCode, string phone)
        {

            // After a leading "+", every "+code" occurrence is removed; otherwise leading code
            // digits are cut once. For example, code 966 with "966501234567" gives
            // "+966501234567".
            if (phone.StartsWith('+'))
                phone = phone.Replace($"+{countryCode}", "");
            else if (phone.StartsWith($"{countryCode}"))
                phone = phone.Substring($"{countryCode}".Length);
            return $"+{countryCode}{phone}";
        }
        public static bool ValidPhoneNumber(string number, out PhoneNumber result, string? country = null)
        {
            result = null;
            foreach (var format in formats.Where(x => country == null || x.Country == country).ToList())
            {
                // For SA this becomes ^(\+966|00966|966|0)?5[053649871][0-9]{7}$. The network
                // digits form a character class, and the tripled braces emit a literal {7}
                // quantifier.
                string pattern = $@"^(\+{format.Code}|00{format.Code}|{format.Code}|{format.Local})?{format.Prefix}[{new string(format.Network)}][0-9]{{{format.Suffix}}}$";
                if (Regex.IsMatch(number, pattern, RegexOptions.Compiled))
                {
                    result = new PhoneNumber
                    {
                        Country = format.Country,
                        Code = format.Code,
                        National = format.Local + format.Prefix + new string(number.ToCharArray().TakeLast(format.Suffix + 1).ToArray()),
                        International = $"+{format.Code}{format.Prefix}{new string(number.ToCharArray().TakeLast(format.Suffix + 1).ToArray())}"
                    };
                    return true;
                }
            }
            return false;
        }
    }
}
