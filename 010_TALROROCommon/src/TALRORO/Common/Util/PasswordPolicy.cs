using System.Linq;
using System.Windows.Forms;

namespace TALRORO.Common.Util
{
    /// <summary>The rules that refuse a new account password outright (the sign-up form applies the same ones).</summary>
    public static class PasswordPolicy
    {
        // Lower case: the password is compared lower-cased.
        private static readonly string[] weakPasswords = { "password", "0123456", "1234567", "01234567", "12345678", "012345678", "1234567890", "0123456789", "username", "wellano", "hqdrive", "selnetor", "abcdefg", "abcdefgh", "abcdefghi", "abcdefghij", "qwertyu", "qwertyui", "qwertyuio", "qwertyuiop", "asdfghj", "asdfghjk", "asdfghjkl", "zxcvbnm", "passw0rd", "pa$$word", "test123", "test1234", "test12345", "test123456", "test1234567", "test12345678", "abc1234", "abc12345", "abc123456", "abc1234567", "abcd1234", "abcd12345", "abcd123456", "abcde12345", "demo123", "demo1234", "demo123456", "7654321" };

        /// <summary>True (after telling the user why in a message box) when the password is too weak.</summary>
        public static bool IsPasswordAbsolutelyWeak(string username, string password)
        {
            string reason = WeakReason(username, password);
            if (reason == null)
                return false;
            MessageBox.Show(reason);
            return true;
        }

        /// <summary>Why the password is refused, or null when it passes.</summary>
        internal static string WeakReason(string username, string password)
        {
            username = (username ?? "").ToLower();
            password = (password ?? "").ToLower();
            if (username == password)
                return "The username and password are the same.";
            if (username.Length > 0 && username.IndexOf(password) >= 0)
                return "The password is a substring of username.";
            if ((username.Length > 0 ? password.Replace(username, "") : password).Length < 5)
                return "The password is username + very simple string.";
            if (password.Length < 7)
                return "The password requires at least 7 characters.";
            if (weakPasswords.Any(w => password.Replace(w, "").Length < 2))
                return "The new password is too weak. Please use a strong password.";
            if (password.Distinct().Count() < 5)
                return "The password requires at least 5 different characters.";
            return null;
        }
    }
}
