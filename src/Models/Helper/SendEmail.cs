/*
 * Sends an HTML email through a fixed SMTP host with SSL and fixed credentials, and records
 * success only in the trace log. Recipient text is normalized so that commas and semicolons both
 * separate addresses. Any exception is logged and shown as an error toast, so awaiting this method
 * does not throw.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Threading;
using WeltaBex.Helper;
using NLog;
using ToastNotifications.Messages;
using ToastNotifications.Position;

namespace WeltaBex.Models.Helper
{
    public static class SendEmail
    {
        private static readonly ToastNotifier Toast = new ToastNotifier(Corner.BottomRight, 10d, 7);

        private const string From = "noreply@mailer.example";

        private const string Host = "mail.smtp2go.com";

        private const string Password = "<smtp-password>";

        private const int Port = 25;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static async System.Threading.Tasks.Task SendUpdateSuccesfull(string addresses, string header, string message)
        {
            try
            {
                Logger.Trace("Sende Email");
                using (var smtp = new SmtpClient(Host))
                {
                    smtp.Port = Port;
                    smtp.EnableSsl = true;
                    smtp.Credentials = new NetworkCredential(From, Password);

                    using (var mail = new MailMessage())
                    {
                        mail.From = new MailAddress(From);
                        mail.Subject = header;
                        mail.IsBodyHtml = true;
                        mail.Body = message;
                        // MailAddressCollection.Add accepts a comma-separated list, so each
                        // address becomes its own recipient. An empty or invalid list throws and
                        // is handled by the catch below.
                        mail.To.Add(FormatMailAdresses(addresses));
                        // After 10 seconds the token calls SendAsyncCancel, cancelling the pending
                        // send; the await then throws and is caught below.
                        using (var cts = new CancellationTokenSource(10000))
                        {
                            cts.Token.Register(smtp.SendAsyncCancel);
                            await smtp.SendMailAsync(mail);
                        }
                        Logger.Trace("Email gesendet");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Toast.Toast.ShowError("Email konnte nicht versendet werden!");
            }
        }

        /// <summary>
        /// Splits on ',' or ';', drops empty pieces and rejoins with commas. For example,
        /// "a@x;;b@y," becomes "a@x,b@y". Spaces inside pieces are kept, and null input throws
        /// inside the caller's try.
        /// </summary>
        private static string FormatMailAdresses(string addresses)
        {
            const string splitChars = ",;";
            var email = addresses.Split(splitChars.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            return string.Join(",", email);
        }
    }
}
