/*
 * Checks that EmailSender's password notice and licence-request notice reach the local SMTP server
 * and carry the expected password, link and product name. The constructor installs the shared
 * database and uses reflection to point the library's SmtpHost and SmtpPort settings at that
 * server. MailTo then reads the .eml files the server wrote to PSICO_SMTP_DIR, keeps the last one
 * in name order whose envelope names the recipient, and decodes its body.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using SoftwareERP.Lib.DataObjects;
using SoftwareERP.Lib.Web.Email;
using Xunit;

namespace Tests.Part005
{
    /// <summary>
    /// EmailSender's notices reach the mail stand-in with their recipient and links.
    /// </summary>
    [Collection("Part005 database")]
    public class EmailSenderTests
    {
        private readonly string folder = Environment.GetEnvironmentVariable("PSICO_SMTP_DIR");

        public EmailSenderTests(ErpDatabase db)
        {
            db.Install();
            // The mail settings point at the stand-in's port, as the program's .config file would.
            Type settings = typeof(EmailSender).Assembly.GetType("SoftwareERP.Lib.Properties.Settings");
            // Settings.Default is a static property, so it takes a null target; the indexer "Item"
            // receives the setting name as its index argument.
            object instance = settings.GetProperty("Default").GetValue(null, null);
            settings.GetProperty("Item", new[] { typeof(string) }).SetValue(instance, "127.0.0.1", new object[] { "SmtpHost" });
            settings.GetProperty("Item", new[] { typeof(string) }).SetValue(instance, Convert.ToInt32(Environment.GetEnvironmentVariable("PSICO_SMTP_PORT")), new object[] { "SmtpPort" });
        }

        /// <summary>The last message the stand-in kept for the address, its base64 body decoded.</summary>
        private string MailTo(string address)
        {
            // Files are sorted by name, and Last keeps the final match for the address. The
            // licence mail sent later to the same customer therefore wins over the earlier
            // password mail. Last throws InvalidOperationException when no file matches.
            string mail = Directory.GetFiles(folder, "*.eml").OrderBy(f => f).Select(f => File.ReadAllText(f, Encoding.UTF8))
                .Last(m => m.Contains("X-Envelope-To: <" + address + ">"));
            // The headers end at the first blank line (CRLF CRLF). Everything after it is decoded
            // as one base64 block, and Convert.FromBase64String skips the line breaks inside it.
            string body = mail.Substring(mail.IndexOf("\r\n\r\n") + 4);
            return Encoding.UTF8.GetString(Convert.FromBase64String(body));
        }

        [Fact]
        public void PasswordAndLicenceRequestNoticesReachTheMailStandIn()
        {
            // The GUID makes the address unique, so MailTo cannot pick up mail that another run
            // left in the same folder.
            Customer customer = new Customer { Name = "Cliente", Email = "senha" + Guid.NewGuid().ToString("N") + "@test.example", Password = "" };
            Customer.Insert(customer);
            EmailSender.SendPassword(customer.ID);
            // The password is read back from the database after the send, so the check holds
            // whatever value ends up stored for the customer.
            Assert.Contains(new Customer(customer.ID).Password, MailTo(customer.Email));

            Company company = new Company { Name = "Loja", Email = "loja@test.example" };
            Company.Insert(company);
            Product product = new Product { Name = "Programa", Price = 10, CompanyId = company.ID };
            Product.Insert(product);
            // The link passed in must appear verbatim in the mail, and the product's name, found
            // only through product.ID, must appear too.
            EmailSender.SendRequestEnableMachineLicense(customer.ID, product.ID, "http://loja.test/Store/Enable.aspx?KEY=1", "Caixa", "caixa@test.example", "PC2");
            string mail = MailTo(customer.Email);
            Assert.Contains("http://loja.test/Store/Enable.aspx?KEY=1", mail);
            Assert.Contains("Programa", mail);
        }
    }
}
