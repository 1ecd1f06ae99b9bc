/*
 * Tests the library's data objects against an empty Firebird database built by
 * TestDatabase.Create. xUnit makes a new instance of the class for each fact, so the constructor
 * runs before every test and each one starts with no rows. Each test inserts an object, reads it
 * back by id or by a lookup, updates it, runs the grid and named searches, and deletes it. The
 * closing SelectAll checks rely on that empty start.
 */
using System;
using System.Data;
using System.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Xunit;

namespace Tests.Part004
{
    /// <summary>The data objects' insert, select, update and delete, and named selects.</summary>
    public class DataObjectTests
    {
        public DataObjectTests()
        {
            TestDatabase.Create();
        }

        [Fact]
        public void CompaniesAndPeople()
        {
            Drugstore d = new Drugstore();
            d.Name = "Farmácia Central"; d.CNPJ = "12.345.678/0001-90"; d.Licence = "L1"; d.Region = "SP";
            d.Address = "Rua A"; d.City = "Santos"; d.Fone = "1"; d.Fax = "2";
            // Insert is expected to write the generated key back into d.Id, which the reload by id
            // below depends on.
            Drugstore.Insert(d);
            Assert.NotEqual(0, d.Id);
            Assert.Equal("Farmácia Central", new Drugstore(d.Id).Name);

            d.City = "Campinas";
            Drugstore.Update(d);
            // The updated city is read back through Company with the drugstore's id, so a
            // drugstore row is expected to be readable as a company under the same key.
            Assert.Equal("Campinas", new Company(d.Id).City);
            // The search folds accents: "farmacia" finds "Farmácia".
            Assert.Equal(1, Drugstore.SelectToGridView(0, 10, "farmacia").Tables[0].Rows.Count);

            Employee e = new Employee();
            e.Name = "Ana Lima"; e.CPF = "123.456.789-09"; e.Register = "R"; e.CRF = "C1"; e.Region = "SP";
            Employee.Insert(e);
            Assert.Single(Employee.SelectByCpf("123.456.789-09"));
            // A new employee has no link to any drugstore yet, so this is expected to be false
            // right before the delete.
            Assert.False(e.HaveDrugstoreRelation());
            Employee.Delete(e);
            Assert.Empty(Employee.SelectAll());

            // The employee is deleted before the drugstore, and each SelectAll call then expects
            // an empty table.
            Drugstore.Delete(d);
            Assert.Empty(Drugstore.SelectAll());
        }

        [Fact]
        public void ProductsAndLots()
        {
            Manufacture m = new Manufacture();
            m.Name = "Lab";
            Manufacture.Insert(m);
            Product p = new Product();
            p.Name = "Diazepam"; p.RegisterMS = "1234567890123"; p.CodeDCB = "02345"; p.List = 3;
            p.ProductType = Product.PROD_MEDICINE; p.ManufactureID = m.Id;
            Product.Insert(p);
            Assert.Equal(p.Id, Product.SelectByRegisterMs("1234567890123").Id);

            ManufactureGroup g = new ManufactureGroup();
            g.Number = "L01"; g.ProductId = p.Id; g.ProductLength = 10;
            ManufactureGroup.Insert(g);
            Assert.Equal(g.Id, ManufactureGroup.SelectByNumberAndProduct("L01", p.Id).Id);
            // A value with four decimal places and five integer digits checks that the lot length
            // survives the update and reload with no rounding.
            g.ProductLength = 12345.6789m;
            ManufactureGroup.Update(g);
            Assert.Equal(12345.6789m, new ManufactureGroup(g.Id).ProductLength);
            // The lower-case fragment "diaz" matches "Diazepam", and the product type filter is
            // passed as the text of the numeric constant.
            Assert.Equal(1, Product.SelectToGridView(0, 10, "diaz", Product.PROD_MEDICINE.ToString()).Tables[0].Rows.Count);
            // Both named selects are given lower-case values ("lab", "l01") and still find the
            // rows stored as "Lab" and "L01".
            Assert.Single(Manufacture.SelectWhere("name", "lab", 0, 1));
            Assert.Single(ManufactureGroup.SelectWhere("number", "l01", 0, 10));
            ManufactureGroup.Delete(g);
            Assert.Empty(ManufactureGroup.SelectAll());
        }
    }
}
