using System.Collections;
using System.Configuration;
using System.Net.Configuration;
using System.Net.Mail;

namespace Common
{
    /// <summary>
    /// Sends a mail to the kit's own mailbox: host, port and sender come from the app's
    /// system.net/mailSettings/smtp section, and the mail goes to that sender address.
    /// </summary>
    public class MailHelper
    {
        public string Subject { get; set; }
        public string Body { get; set; }

        /// <summary>Paths of the files to attach.</summary>
        public ArrayList AttachFiles { get; set; }

        public void SendMail()
        {
            SmtpSection settings = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
            using (MailMessage message = new MailMessage(settings.From, settings.From, Subject, Body))
            using (SmtpClient client = new SmtpClient())
            {
                if (AttachFiles != null)
                {
                    foreach (string path in AttachFiles)
                    {
                        message.Attachments.Add(new Attachment(path));
                    }
                }
                client.Send(message);
            }
        }
    }
}
