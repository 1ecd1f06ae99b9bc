/*
 * Builds a company, a customer and a purchase with one product line per given length, runs
 * PurchaseUtil.ConfirmPurchasePaymant, and checks what the License, LicenseInstalled and
 * SoftwareAvaliation look-ups return. Every test inserts new rows into the shared database, and
 * each query is keyed by the IDs of rows that test just created.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using SoftwareERP.Lib;
using SoftwareERP.Lib.DataObjects;
using SoftwareERP.Lib.Util;
using Xunit;

namespace Tests.Part005
{
    /// <summary>Licences issued for a paid purchase, and the licence and installation look-ups.</summary>
    [Collection("Part005 database")]
    public class LicensesTests
    {
        /// <summary>
        /// Installing on each construction makes this database the default factory for every
        /// library call in the test.
        /// </summary>
        public LicensesTests(ErpDatabase db) { db.Install(); }

        /// <summary>
        /// NewPurchase fills these fields; product keeps only the last product it created, so
        /// look-ups by product.ID see only that line.
        /// </summary>
        private Company company; private Customer customer; private Product product;

        /// <summary>
        /// Each length becomes a new product with its own purchase line. For example, lengths 1 and
        /// 2 give two products, and product ends up as the second one, with Length 2.
        /// </summary>
        private Purchase NewPurchase(int status, params long[] lengths)
        {
            company = new Company { Name = "Loja", Email = "loja@test.example" };
            Company.Insert(company);
            customer = new Customer { Name = "Cliente", Email = "cliente@test.example", Password = "123456" };
            Customer.Insert(customer);
            Purchase purchase = new Purchase { CompanyID = company.ID, CustomerID = customer.ID, PurchaseDate = DateTime.Now, Status = status, Discount = 0 };
            Purchase.Insert(purchase);
            foreach (long length in lengths)
            {
                // A GUID in the name gives each product a distinct name.
                product = new Product { Name = "Programa " + Guid.NewGuid().ToString("N"), Price = 10, CompanyId = company.ID };
                Product.Insert(product);
                RelPurchaseProduct.Insert(new RelPurchaseProduct { PurchaseID = purchase.ID, ProductID = product.ID, Price = 10, Length = length });
            }
            return purchase;
        }

        [Fact]
        public void PaidPurchase_IssuesLicences_FoundByLookups()
        {
            Purchase purchase = NewPurchase((int)Constants.EnumPurchaseStatus.PAGO, 1, 2);

            PurchaseUtil.ConfirmPurchasePaymant(purchase.ID);

            // Confirmation gives one licence per unit of Length. The last product has Length 2,
            // giving two unactivated licences; the customer has 1 + 2 = 3 licences in all.
            Assert.Equal(2, License.SelectLicenseNotAtivated(product.ID, customer.ID).Count);
            Assert.Equal(3, License.SelectByCustomerID(customer.ID).Tables[0].Rows.Count);

            License license = License.SelectLicenseNotAtivated(product.ID, customer.ID).First();
            license.Activated = true;
            license.ExpirationDate = DateTime.Now.AddYears(1);
            // The parameters are stored in query-string form; the look-up below passes only
            // cnpj=123 and still finds this licence.
            license.LicenseParams = "cnpj=123&loja=1";
            License.Update(license);
            LicenseInstalled.Insert(new LicenseInstalled { LicenseID = license.ID, SecurityKey = "KEY-PC1", PcName = "CAIXA1" });

            NameValueCollection parameters = new NameValueCollection { { "cnpj", "123" } };
            // The licence is now activated and expires in a year, so it is found by its parameters
            // and by the activated look-up on today's date.
            Assert.Equal(license.ID, License.SelectLicenseByParams(product.ID, customer.ID, DateTime.Now, parameters).Single().ID);
            Assert.Equal(license.ID, License.SelectLicenseActivatedToProduct(product.ID, customer.ID, DateTime.Now).Single().ID);
            Assert.Equal("CAIXA1", LicenseInstalled.SelectByCustomerProduct(customer.ID, product.ID, "KEY-PC1").Single().PcName);
            // An installation is found only with the security key it was stored with.
            Assert.Empty(LicenseInstalled.SelectByCustomerProduct(customer.ID, product.ID, "KEY-PC2"));
            // Two years on is past the one-year expiration, so nothing matches.
            Assert.Empty(License.SelectLicenseByParams(product.ID, customer.ID, DateTime.Now.AddYears(2), parameters));
            // The installation inserted above is found through the same product, customer, date
            // and parameters.
            Assert.Equal(1, LicenseInstalled.SelectInstallationsByParams(product.ID, customer.ID, DateTime.Now, parameters).Tables[0].Rows.Count);
        }

        [Fact]
        public void UnpaidPurchase_IssuesNothing()
        {
            // A purchase still awaiting payment gets no licences when confirmed.
            Purchase purchase = NewPurchase((int)Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, 2);

            PurchaseUtil.ConfirmPurchasePaymant(purchase.ID);

            Assert.Empty(License.SelectLicenseNotAtivated(product.ID, customer.ID));
        }

        [Fact]
        public void ConfirmingAgain_AfterFewerCopies_RemovesTheExcess()
        {
            Purchase purchase = NewPurchase((int)Constants.EnumPurchaseStatus.PAGO, 3);
            PurchaseUtil.ConfirmPurchasePaymant(purchase.ID);
            // SelectByPurchaseID returns a DataSet; the "id" of its only row is used to load the
            // line as an object that Update accepts.
            RelPurchaseProduct item = RelPurchaseProduct.SelectByID(Convert.ToInt64(RelPurchaseProduct.SelectByPurchaseID(purchase.ID).Tables[0].Rows[0]["id"])).Single();
            item.Length = 1;
            RelPurchaseProduct.Update(item);

            PurchaseUtil.ConfirmPurchasePaymant(purchase.ID);

            // Length 3 gave three licences. After the line drops to 1, confirming again must leave
            // a single one.
            Assert.Single(License.SelectLicenseNotAtivated(product.ID, customer.ID));
        }

        [Fact]
        public void TrialDownload_FoundByKeyOnlyOnceStarted()
        {
            // Status 0 is never confirmed; the purchase only serves to create the product the
            // trial refers to.
            Purchase purchase = NewPurchase(0, 1);
            string email = Guid.NewGuid().ToString("N") + "@test.example";
            SoftwareAvaliation trial = new SoftwareAvaliation { ProductID = product.ID, Email = email, Name = "Teste", DownloadDate = DateTime.Now };
            SoftwareAvaliation.Insert(trial);
            // A fresh trial has no security key or start date, so it counts as not started.
            Assert.Equal(trial.ID, SoftwareAvaliation.SelectNotStartedAvaliation(product.ID, email).ID);

            trial.SecurityKey = "KEY-TRIAL";
            trial.StartDate = DateTime.Today;
            trial.ExpirationDate = DateTime.Today.AddDays(30);
            SoftwareAvaliation.Update(trial);

            // Once started, the look-up returns an object whose ProductID is 0 instead of the
            // trial.
            Assert.Equal(0, SoftwareAvaliation.SelectNotStartedAvaliation(product.ID, email).ProductID);
            // The expiration compares equal to today plus 30 days, so the stored value keeps the
            // exact date.
            Assert.Equal(DateTime.Today.AddDays(30), SoftwareAvaliation.SelectBySecurityKey(product.ID, "KEY-TRIAL").ExpirationDate);
        }
    }
}
