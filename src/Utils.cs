/*
 * Shared helpers: an integer check, string encryption with AES, a startup script that reloads the
 * page, and rendering a control to its HTML. Encrypt and Decrypt are a pair, since Decrypt reads
 * the IV back from the first block of the decoded bytes exactly where Encrypt wrote it.
 */
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web.UI;
using MethodExtensions;

namespace Utils
{
    public static class Misc
    {
        public static bool IsValidInt32(string value)
        {
            return value.IsInteger();
        }
    }

    /// <summary>
    /// AES with a key made from the EncryptionKey app setting; the random IV leads the Base64 text.
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// SHA-256 turns a setting of any length into 32 bytes, so AES runs with a 256-bit key;
        /// changing the setting leaves earlier ciphertext unreadable.
        /// </summary>
        private static byte[] key()
        {
            using (SHA256 sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["EncryptionKey"]));
            }
        }

        public static string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key();
                // A new IV on every call makes the same text encrypt differently each time.
                aes.GenerateIV();
                byte[] plain  = Encoding.UTF8.GetBytes(text);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                byte[] data   = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(data, 0);
                cipher.CopyTo(data, aes.IV.Length);
                return Convert.ToBase64String(data);
            }
        }

        public static string Decrypt(string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = key();
                // AES has a 128-bit block, so the first 16 bytes are the IV and the rest is
                // ciphertext; a 5-byte text is padded to one block, so it decodes to 32 bytes.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                byte[] plain = aes.CreateDecryptor().TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }

    public static class JavaScript
    {
        public static void ReloadPage(Page page)
        {
            // a plain GET, so the browser does not post the form again
            ScriptManager.RegisterStartupScript(page, page.GetType(), "reload_page", "window.location.href = window.location.href;", true);
        }
    }

    public static class ControlRenderer
    {
        public static string RenderControl(Control control)
        {
            using (StringWriter writer = new StringWriter())
            {
                // The writer collects the control's output, so the HTML comes back as a string
                // instead of going into the response.
                control.RenderControl(new HtmlTextWriter(writer));
                return writer.ToString();
            }
        }
    }
}
