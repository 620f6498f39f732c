using System.Linq;
using System.Text.RegularExpressions;

namespace torderex.edu.lb.extra
{
    /// <summary>
    /// Checks of the form fields before they are sent to the web service.
    /// </summary>
    public static class Validator
    {
        /// <summary>
        /// Letters, digits, spaces and . ' - only, at most max characters.
        /// </summary>
        public static bool IsGoodName(string name, int max)
        {
            name = (name ?? "").Trim();
            return name.Length > 0 && name.Length <= max && name.All(c => char.IsLetterOrDigit(c) || " .'-".IndexOf(c) >= 0);
        }

        public static bool IsEmailValid(string email)
        {
            return Regex.IsMatch(email ?? "", @"^[^@\s;&=#]+@[^@\s;&=#]+\.[A-Za-z]{2,}$");
        }

        /// <summary>
        /// A local number: 6 to 15 digits.
        /// </summary>
        public static bool IsValidPhone(string phone)
        {
            return Regex.IsMatch(phone ?? "", @"^\+?\d{6,15}$");
        }

        /// <summary>
        /// An international number: + or 00, then the country code and number, 8 to 15 digits.
        /// </summary>
        public static bool IsValidPhoneInt(string phone)
        {
            return Regex.IsMatch(phone ?? "", @"^(\+|00)\d{8,15}$");
        }
    }
}
