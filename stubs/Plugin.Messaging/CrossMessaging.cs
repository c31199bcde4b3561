// Stands in for Plugin.Messaging, which no registry here serves: the phone's mail composer prints the email.
using System;

namespace Plugin.Messaging
{
    public static class CrossMessaging
    {
        public static MessagingImplementation Current { get; } = new MessagingImplementation();
    }

    public class MessagingImplementation
    {
        public EmailTask EmailMessenger { get; } = new EmailTask();
    }

    public class EmailTask
    {
        /// <summary>
        /// Fixed at true here, while the library answers from whether the device can send mail.
        /// </summary>
        public bool CanSendEmail => true;

        public void SendEmail(EmailMessage email) => Console.WriteLine($"email: to {email.To}, subject {email.Subject}\n{email.Body}");
    }

    public class EmailMessage
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public class EmailMessageBuilder
    {
        readonly EmailMessage email = new EmailMessage();

        public EmailMessageBuilder To(string to)
        {
            email.To = to;
            return this;
        }

        public EmailMessageBuilder Subject(string subject)
        {
            email.Subject = subject;
            return this;
        }

        public EmailMessageBuilder Body(string body)
        {
            email.Body = body;
            return this;
        }

        public EmailMessage Build() => email;
    }
}
