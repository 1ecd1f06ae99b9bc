/*
 * Each test gets its own embedded Firebird database in a new temporary folder. The constructor
 * registers the key, creates the database, defines udf_CollateBr, fills REGION with four rows and
 * makes that connection the default factory. The two tests then drive DataHyperTextBox and
 * QueryHyperTextBox against that data by selecting items by text and reading SelectedText and
 * SelectedValue. Dispose clears the Firebird pools and then deletes the folder.
 */
using System;
using System.IO;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib.Factories;
using FirebirdSql.Data.FirebirdClient;
using TalnoZa;
using TalnoZa.Data.TextBox;
using Xunit;

namespace Tests.Part003
{
    /// <summary>
    /// DataHyperTextBox and QueryHyperTextBox over an embedded Firebird database that the test
    /// makes, reached through 001's default factory.
    /// </summary>
    public class DataTextBoxTests : IDisposable
    {
        private readonly string mstrDir;

        public DataTextBoxTests()
        {
            // Register runs first because the boxes built in the tests refuse to construct without
            // a valid key.
            TalnoZaSupport.Register();
            // The Guid suffix gives every test instance its own folder, so no two tests share a
            // database file.
            mstrDir = Path.Combine(Path.GetTempPath(), "p003-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mstrDir);
            string cs = "ServerType=1;User=SYSDBA;Password=masterkey;Dialect=3;Charset=UTF8;Database=" +
                        Path.Combine(mstrDir, "TALNOZA.FDB") + ";Pooling=false;";
            FbConnection.CreateDatabase(cs);
            using (FbConnection con = new FbConnection(cs))
            {
                con.Open();
                // The Firebird factory's LIKE calls udf_CollateBr; here it folds accents in PSQL.
                StringBuilder fold = new StringBuilder("UPPER(S)");
                // Each group's first letter is the target, and every later letter wraps the
                // expression as REPLACE(..., 'letter', 'first'). For group "CÇ" this gives
                // REPLACE(UPPER(S), 'Ç', 'C'). Later groups wrap outside earlier ones, so UPPER
                // runs first and the accented capitals it yields are what get replaced.
                foreach (string group in new[] { "AÀÁÃÄÂ", "EÉÊË", "IÍÎÏ", "OÓÔÖÕ", "UÚÛÜ", "CÇ" })
                    for (int i = 1; i < group.Length; i++)
                        fold.Insert(0, "REPLACE(").Append(", '" + group[i] + "', '" + group[0] + "')");
                Exec(con, "CREATE FUNCTION udf_CollateBr(S VARCHAR(1000)) RETURNS VARCHAR(1000) AS BEGIN RETURN " + fold + "; END");
                Exec(con, "CREATE TABLE REGION (ID INTEGER, NAME VARCHAR(60))");
                // Ids follow list order: 1 Acre, 2 São Paulo, 3 Santa Catarina, 4 SAO JOSE. The
                // assertions below depend on these numbers.
                int id = 1;
                foreach (string name in new[] { "Acre", "São Paulo", "Santa Catarina", "SAO JOSE" })
                    Exec(con, "INSERT INTO REGION VALUES (" + id++ + ", '" + name + "')");
            }
            FactoryManager.Instance.InstallFactory(cs);
            FactoryManager.Instance.DefaultFactory = FactoryManager.Instance.GetFactory(cs);
        }

        private static void Exec(FbConnection con, string sql)
        {
            using (FbCommand cmd = new FbCommand(sql, con))
                cmd.ExecuteNonQuery();
        }

        public void Dispose()
        {
            FbConnection.ClearAllPools();
            try { Directory.Delete(mstrDir, true); } catch (IOException) { }
        }

        [Fact]
        public void DataHyperTextBoxFillsItsItemsFromTheTable()
        {
            DataHyperTextBox box = new DataHyperTextBox();
            box.CollectionBehavior = HyperTextBox.CollectionFillingBehavior.Complex;
            box.DataTable = "REGION";
            box.DataFieldText = "NAME";
            box.DataFieldValue = "ID";
            int selections = 0;
            // Counting the events lets the test check that one SelectItemByText raises
            // SelectionChanged exactly once.
            box.SelectionChanged += delegate { selections++; };

            box.SelectItemByText("São Paulo");

            Assert.Equal(1, selections);
            Assert.Equal("São Paulo", box.SelectedText);
            // SelectedValue is the DataFieldValue column read as text, so id 2 comes back as "2".
            Assert.Equal("2", box.SelectedValue);

            // the items past the first page the box loads are reached too
            for (int i = 1; i <= 25; i++)
                DataObjectRow.ExecuteNonQuery("INSERT INTO REGION VALUES (?, ?)", 10 + i, "Abc Sul " + i.ToString("00"));
            // Ids 11 to 35 now hold "Abc Sul 01" to "Abc Sul 25", and each of them contains "Sul".
            // The exact "Sul" row has id 40, so the box must pick it out of 26 rows that contain
            // the word.
            DataObjectRow.ExecuteNonQuery("INSERT INTO REGION VALUES (?, ?)", 40, "Sul");
            box.SelectItemByText("Sul");
            Assert.Equal("40", box.SelectedValue);
        }

        [Fact]
        public void QueryHyperTextBoxKeepsTheQueryConditionWhileFiltering()
        {
            QueryHyperTextBox box = new QueryHyperTextBox();
            box.CollectionBehavior = HyperTextBox.CollectionFillingBehavior.Complex;
            box.QuerySQL = "select NAME, ID from REGION where ID <> 2";
            box.DataFieldText = "NAME";
            box.DataFieldValue = "ID";

            box.SelectItemByText("SAO JOSE");
            Assert.Equal("4", box.SelectedValue);

            // The where clause excludes id 2, so no item matches São Paulo. The value stays at SAO
            // JOSE's 4; if the box dropped the query's condition, it would select id 2 instead.
            box.SelectItemByText("São Paulo");
            Assert.Equal("4", box.SelectedValue);
        }
    }
}
