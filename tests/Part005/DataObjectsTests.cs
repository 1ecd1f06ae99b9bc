/*
 * Exercises 005's data objects family by family against one database shared through the "Part005
 * database" collection. Its fixture is installed again before each test. Rows from earlier tests
 * remain, so names and e-mails carry a random suffix and assertions look for the test's own ids
 * rather than counting whole tables. The tests insert parent rows before the rows that refer to
 * them, check reads, searches and updates, and then delete rows.
 */
using System;
using System.Data;
using System.Linq;
using SoftwareERP.Lib;
using SoftwareERP.Lib.DataObjects;
using Xunit;

namespace Tests.Part005
{
    /// <summary>Insert, select, update, delete and searches of 005's data objects, by family.</summary>
    [Collection("Part005 database")]
    public class DataObjectsTests
    {
        public DataObjectsTests(ErpDatabase db) { db.Install(); }

        /// <summary>
        /// Eight hex digits of a new Guid are enough to keep one test's rows apart from another's
        /// in the shared database.
        /// </summary>
        private static string Unique(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 8); }

        [Fact]
        public void People_CustomersVendorsEmployees()
        {
            Vendor vendor = new Vendor { Name = "Ana Vendas", Email = Unique("v") + "@test.example", KickbackIndirect = 10 };
            Vendor.Insert(vendor);
            Customer customer = new Customer { Name = "José da Silva", City = "Curitiba", State = "PR", Email = Unique("c") + "@test.example", Password = "", VendorID = vendor.ID, DocumentType = (int)Constants.EnumDocumentType.CPF };
            Customer.Insert(customer);
            Assert.True(customer.ID > 0);

            Customer loaded = new Customer(customer.ID);
            // Names come back upper-cased with accents kept, and SelectByEmail still finds the
            // customer when given the upper-cased address.
            Assert.Equal("JOSÉ DA SILVA", loaded.Name);
            Assert.Equal(vendor.ID, Customer.SelectByEmail(customer.Email.ToUpper()).VendorID);

            loaded.City = "Londrina";
            Customer.Update(loaded);
            // Updated fields are stored upper-cased as well.
            Assert.Equal("LONDRINA", Customer.SelectByID(customer.ID).Single().City);

            Employee employee = new Employee { Name = "Márcia Suporte", City = "Recife", Email = Unique("e") + "@test.example", Password = "senha" };
            Employee.Insert(employee);
            // Searching for "marcia" finds a name written with a capital and an accent, so the
            // find ignores both. Picking the row by this employee's id means other tests'
            // employees don't affect the result.
            Assert.Equal(employee.ID, Convert.ToInt64(Employee.SelectByFind("marcia").Tables[0].Rows.Cast<DataRow>().Single(r => Convert.ToInt64(r["id"]) == employee.ID)["id"]));
            // Unlike the customer's fields, the employee's city comes back as it was typed.
            Assert.Equal("Recife", Employee.CheckLogin(employee.Email, "senha")["city"]);
            // A wrong password still returns a row object; only its "city" value is null.
            Assert.Null(Employee.CheckLogin(employee.Email, "any")["city"]);

            Customer.Delete(loaded);
            Assert.Empty(Customer.SelectByID(customer.ID));
            // Deleting the customer leaves the vendor it referred to in place.
            Assert.Equal("Ana Vendas", Vendor.SelectByID(vendor.ID).Single().Name);
        }

        [Fact]
        public void Catalogue_CompaniesCategoriesProducts()
        {
            Company company = new Company { Name = Unique("Loja "), Email = "loja@test.example" };
            Company.Insert(company);
            Category category = new Category { Name = Unique("Utilitários ") };
            Category.Insert(category);
            Product product = new Product { Name = Unique("Gestão "), SmallDescription = "Controle de estoque", Price = 49.9m, CategoryId = category.ID, CompanyId = company.ID, Active = true };
            Product.Insert(product);

            Assert.Equal(49.9m, new Product(product.ID).Price);
            Assert.Equal(product.ID, Product.SelectByCategoryID(category.ID).Single().ID);
            // The search words appear in the description in a different order and case, and the
            // row is still found.
            Assert.Contains(Product.SelectByFind("estoque controle").Tables[0].Rows.Cast<DataRow>(), r => Convert.ToInt64(r["id"]) == product.ID);

            DataSet companies = Company.SelectAll(true);
            // Passing true adds a first row named "Todas" ahead of the stored companies.
            Assert.Equal("Todas", companies.Tables[0].Rows[0]["name"]);

            product.Active = false;
            Product.Update(product);
            // The category holds only this product, so once the product is inactive the customer
            // listing for that category is empty.
            Assert.Empty(Product.SelectCustomerToBuyProducts(category.ID, 0).Tables[0].Rows);

            // The product is deleted before the category it refers to.
            Product.Delete(product);
            Category.Delete(category);
            Assert.Empty(Product.SelectByID(product.ID));
            Assert.Empty(Category.SelectByID(category.ID));
        }

        [Fact]
        public void Payments_TypesAccountsAndCardTransactions()
        {
            BankAccount account = new BankAccount { Description = Unique("Conta "), BankNumber = 1, AgencyNumber = "1234", AccountNumber = "99-1" };
            BankAccount.Insert(account);
            PaymantType type = new PaymantType { Description = Unique("Boleto "), Deadline = 3, BankAccountID = account.ID };
            PaymantType.Insert(type);
            Company company = new Company { Name = Unique("Loja "), Email = "loja@test.example" };
            Company.Insert(company);
            // The link row takes both Ids, so the account, the type and the company must already
            // exist.
            RelCompanyPaymantType.Insert(new RelCompanyPaymantType { CompanyID = company.ID, PaymantTypeID = type.ID });

            DataRow offered = RelCompanyPaymantType.SelectByCompanyID(company.ID).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(type.Description, offered["paymant_type_description"]);
            // The description is unique, so the find returns one row, and that row carries the
            // account Id given at insert.
            Assert.Equal(account.ID, PaymantType.SelectByFind(type.Description).Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["bank_account_id"])).Single());

            Purchase purchase = new Purchase { CompanyID = company.ID, PurchaseDate = DateTime.Now, Status = 0, Discount = 0, TotalValue = 10 };
            Purchase.Insert(purchase);
            PurchaseVisanet card = new PurchaseVisanet { PurchaseID = purchase.ID, Tid = "T1", Parcels = 3, Captured = false };
            PurchaseVisanet.Insert(card);
            card.Captured = true;
            card.CaptureDate = DateTime.Now;
            PurchaseVisanet.Update(card);
            Assert.True(PurchaseVisanet.SelectByPurchaseID(purchase.ID).Captured);

            PurchaseVisanet.Delete(card);
            PaymantType.Delete(type);
            // After the delete, SelectByPurchaseID returns an object whose PurchaseID is 0 rather
            // than null.
            Assert.Equal(0, PurchaseVisanet.SelectByPurchaseID(purchase.ID).PurchaseID);
            Assert.Empty(PaymantType.SelectByID(type.ID));
        }

        [Fact]
        public void Sales_PurchasesAndItems()
        {
            Company company = new Company { Name = Unique("Loja "), Email = "loja@test.example" };
            Company.Insert(company);
            Customer customer = new Customer { Name = Unique("Cliente "), Email = Unique("c") + "@test.example", Password = "" };
            Customer.Insert(customer);
            Product product = new Product { Name = Unique("Produto "), Price = 20, CompanyId = company.ID, Active = true };
            Product.Insert(product);

            Purchase purchase = new Purchase { CompanyID = company.ID, CustomerID = customer.ID, PurchaseDate = DateTime.Now, Status = (int)Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, Discount = 5 };
            Purchase.Insert(purchase);
            RelPurchaseProduct.Insert(new RelPurchaseProduct { PurchaseID = purchase.ID, ProductID = product.ID, Price = 20, Length = 3, Renew = false });

            // Worked total: 3 units at 20 make 60, taken from the item rows. The discount of 5 is
            // not deducted at this point.
            Assert.Equal(60m, SoftwareERP.Lib.Util.PurchaseUtil.UpdateTotalValue(purchase.ID));
            // The group key wraps each product Id in semicolons; here there is a single Id.
            Assert.Equal(";" + product.ID + ";", SoftwareERP.Lib.Util.PurchaseUtil.UpdateGroupKey(purchase.ID));
            Assert.Equal(product.Name, RelPurchaseProduct.SelectByPurchaseID(purchase.ID).Tables[0].Rows[0]["product_name"]);

            DataRowCollection found = Purchase.SelectByFind(customer.Name.ToLower(), -1, true).Tables[0].Rows;
            Assert.Equal(purchase.ID, Convert.ToInt64(found.Cast<DataRow>().Single()["id"]));

            // Reloading first means the object passed to Update carries the total and group key
            // that the utilities stored.
            purchase = new Purchase(purchase.ID);
            purchase.Status = (int)Constants.EnumPurchaseStatus.PAGO;
            purchase.PaymantDate = DateTime.Now;
            Purchase.Update(purchase);
            DataRowCollection report = Purchase.SelectByCompany(company.ID, DateTime.Now.Month, DateTime.Now.Year).Tables[0].Rows;
            // The current month's report for the company holds the purchase row and a closing
            // "Total" row. Its total is 60 minus the discount of 5, which gives 55.
            Assert.Equal(2, report.Count);
            Assert.Equal("Total", report[1]["customer_name"]);
            Assert.Equal(55m, Convert.ToDecimal(report[1]["total"]));

            Purchase.Delete(purchase);
            Assert.Empty(Purchase.SelectByCustomerID(customer.ID));
        }

        [Fact]
        public void CancelPurchasesSameGroupKey_CancelsOnlyOpenPurchasesSharingAProduct()
        {
            Customer customer = new Customer { Name = Unique("Cliente "), Email = Unique("c") + "@test.example", Password = "" };
            Customer.Insert(customer);
            Func<string, int, Purchase> purchase = (key, status) =>
            {
                Purchase p = new Purchase { CustomerID = customer.ID, PurchaseDate = DateTime.Now, Status = status, Discount = 0, GroupKey = key };
                Purchase.Insert(p);
                return p;
            };
            // Keys list product Ids between semicolons. The reference holds 7 and 12; one open
            // purchase shares 12, one holds only 1, and a purchase with status 2 shares 7.
            Purchase reference = purchase(";7;12;", 0), sameProduct = purchase(";12;", 0), otherProduct = purchase(";1;", 0), paid = purchase(";7;", 2);

            // All four purchases are dated now, well within the one minute passed here.
            Purchase.CancelPurchasesSameGroupKey(reference.ID, TimeSpan.FromMinutes(1));

            Assert.Equal((int)Constants.EnumPurchaseStatus.CANCELADO, new Purchase(sameProduct.ID).Status);
            // Only sameProduct is cancelled. The reference itself stays open, and ";1;" finds no
            // match inside ";7;12;" because of the delimiters. The paid purchase keeps status 2
            // even though it shares 7.
            Assert.Equal(0, new Purchase(reference.ID).Status);
            Assert.Equal(0, new Purchase(otherProduct.ID).Status);
            Assert.Equal(2, new Purchase(paid.ID).Status);
        }

        [Fact]
        public void Support_CallsAndInteractions()
        {
            Customer customer = new Customer { Name = Unique("Cliente "), Email = Unique("c") + "@test.example", Password = "" };
            Customer.Insert(customer);
            // CallService takes int ids, so the long customer Id is cast down.
            CallService call = new CallService { CustomerID = (int)customer.ID, Title = "Erro ao imprimir", Status = (int)Constants.EnumCallServiceStatus.WAITING, CreateDate = DateTime.Now };
            CallService.Insert(call);
            CallInteraction answer = new CallInteraction { CallServiceId = (int)call.ID, Direction = 1, Author = "Suporte", Content = "Reinstale o driver", Date = DateTime.Now };
            // CallInteraction inserts through an instance method, unlike the static Insert used
            // elsewhere in this class.
            answer.Insert();
            Assert.True(answer.ID > 0);

            Func<bool> listed = () => CallService.SelectByFind(customer.Name, -1, true).Tables[0].Rows.Cast<DataRow>().Any(r => Convert.ToInt64(r["id"]) == call.ID);
            Assert.True(listed());
            call.Status = (int)Constants.EnumCallServiceStatus.FINISH_BY_CUSTOMER;
            CallService.Update(call);
            // Once the call is finished by the customer, it drops out of the find, so the find
            // with these arguments leaves out such calls.
            Assert.False(listed());
            Assert.Equal(call.Status, CallService.SelectByID(call.ID).Single().Status);

            CallService.Delete(call);
            Assert.Empty(CallService.SelectByID(call.ID));
        }
    }
}
