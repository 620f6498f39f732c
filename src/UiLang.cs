/*
 * Returns the fixed texts of buttons and form messages, each picked through T by language number.
 * Contactus uses the name and email messages for the alerts it shows before sending.
 */
namespace torderex.edu.lb
{
    /// <summary>
    /// Texts of buttons and form messages in the three languages (1 English, 2 French, 3 Arabic).
    /// </summary>
    public static class UiLang
    {
        /// <summary>
        /// Language 2 picks fr, 3 picks ar, and any other value, including 0, falls back to en.
        /// </summary>
        static string T(int lang, string en, string fr, string ar)
        {
            return lang == 2 ? fr : lang == 3 ? ar : en;
        }

        public static string GoBackBtnText(int lang) { return T(lang, "Go back", "Retour", "رجوع"); }
        public static string CloseHelpText(int lang) { return T(lang, "Tap the picture or Close to return", "Touchez l'image ou Fermer pour revenir", "اضغط على الصورة أو إغلاق للرجوع"); }
        public static string MyAccountHeaderText(int lang) { return T(lang, "Register this phone to receive your notifications", "Enregistrez ce téléphone pour recevoir vos notifications", "سجّل هذا الهاتف لتصلك إشعاراتك"); }
        /// <summary>
        /// max is spliced into every language's text, so it should match the limit given to
        /// Validator.IsGoodName; Contactus passes 30 to both.
        /// </summary>
        public static string ValideName(int lang, int max) { return T(lang, "Please enter a valid name of at most " + max + " letters", "Veuillez saisir un nom valide d'au plus " + max + " lettres", "يرجى إدخال اسم صحيح من " + max + " حرفًا على الأكثر"); }
        public static string ValideEmail(int lang) { return T(lang, "Please enter a valid email address", "Veuillez saisir une adresse email valide", "يرجى إدخال بريد إلكتروني صحيح"); }
        public static string ValidePhone(int lang) { return T(lang, "Please enter a valid phone number", "Veuillez saisir un numéro de téléphone valide", "يرجى إدخال رقم هاتف صحيح"); }
        /// <summary>
        /// The example fits Validator.IsValidPhoneInt: a + followed by 10 digits, inside its range
        /// of 8 to 15.
        /// </summary>
        public static string ValidePhoneInt(int lang) { return T(lang, "Please enter a valid phone number with its country code, e.g. +9613123456", "Veuillez saisir un numéro valide avec l'indicatif du pays, ex. +9613123456", "يرجى إدخال رقم صحيح مع رمز البلد، مثل +9613123456"); }
        public static string ValidCode(int lang) { return T(lang, "Please enter the activation code you received", "Veuillez saisir le code d'activation reçu", "يرجى إدخال رمز التفعيل الذي وصلك"); }
    }
}
