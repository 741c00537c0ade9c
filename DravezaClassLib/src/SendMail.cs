/*
 * Sends HTML email through one SMTP account whose host, login, password and display name are kept
 * in static fields. SetConfigration must run before Send, and each call replaces these values for
 * every later send in the process.
 */
using System.Net;
using System.Net.Mail;

namespace Draveza.ClassLib
{
    public static class SendMail
    {
        private static string Host { get; set; }
        /// <summary>
        /// Email is both the SMTP login and the From address.
        /// </summary>
        private static string Email { get; set; }
        private static string Password { get; set; }
        private static string Sender { get; set; }

        public static void SetConfigration(string Host, string Email, string Password, string Sender)
        {
            SendMail.Host = Host;
            SendMail.Email = Email;
            SendMail.Password = Password;
            SendMail.Sender = Sender;
        }
        /// <summary>
        /// Sends HTML mail over SMTP on port 587 with TLS. Each attachment is a file path, and its
        /// file is released when Send returns. Any failure, including unset configuration, returns
        /// false without detail.
        /// </summary>
        public static bool Send(string email, string subject, string content, List<string>? attachments = null)
        {
            try
            {
                // A new client is made for each call. Port and TLS are fixed; only the host and
                // credentials come from configuration.
                using var smtpClient = new SmtpClient
                {
                    Host = Host,
                    Port = 587,
                    EnableSsl = true,
                    Credentials = new NetworkCredential(Email, Password)
                };
                var from = new MailAddress(Email, Sender);
                // Only one recipient is possible. A malformed address throws FormatException,
                // which the catch below turns into false.
                var to = new MailAddress(email);
                using var msg = new MailMessage(from, to)
                {
                    Subject = subject,
                    Body = content,
                    IsBodyHtml = true
                };
                if (attachments != null)
                {
                    foreach (var attachment in attachments)
                    {
                        msg.Attachments.Add(new Attachment(attachment));
                    }
                }
                smtpClient.Send(msg);
                return true;
            }
            catch 
            {
                return false; 
            }
        }
    }
}
