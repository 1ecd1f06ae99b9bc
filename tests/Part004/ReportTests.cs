/*
 * Renders the report templates embedded in the library through ReportTransformer and checks the
 * HTML against rows that Movements puts into a fresh database. Template parameters are keyed
 * "Template.name" in the ReportParameters of the shared ReportTransformer.Instance. The tag-level
 * tests instead give new transformers their parameters as tag attributes.
 */
using System;
using System.IO;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Reports;
using Xunit;

namespace Tests.Part004
{
    /// <summary>ReportTransformer fills each shipped template from its provider.</summary>
    public class ReportTests
    {
        /// <summary>
        /// Built after TestDatabase.Create, so its medicine, lot and movements are stored in this
        /// test's database and can be read by the reports.
        /// </summary>
        private readonly Movements mobjData;

        public ReportTests()
        {
            TestDatabase.Create();
            mobjData = new Movements();
        }

        private static string Render(string template)
        {
            // Each template is an embedded resource named by the library's namespace path, then
            // the template name, then ".irl".
            using (Stream s = typeof(ReportTransformer).Assembly.GetManifestResourceStream("Caldazo.Psicotropicos.Lib.res.Reports." + template + ".irl"))
            using (StreamReader reader = new StreamReader(s))
            {
                string html = ReportTransformer.Instance.GetHTML(reader.ReadToEnd());
                // Any "<$" left in the output is a report tag the transformer did not replace.
                Assert.DoesNotContain("<$", html);
                return html;
            }
        }

        [Fact]
        public void EachTemplateIsFilledFromItsProvider()
        {
            // Instance is shared, so keys set by an earlier test are cleared before this test sets
            // its own.
            ReportTransformer.Instance.ReportParameters.Clear();
            ReportTransformer.Instance.ReportParameters["Store.productType"] = "0";
            ReportTransformer.Instance.ReportParameters["Store.razaoSocial"] = "Farmácia Central";
            ReportTransformer.Instance.ReportParameters["Historic.productId"] = mobjData.Medicine.Id.ToString();
            ReportTransformer.Instance.ReportParameters["Historic.manufactureGroupID"] = "-1";
            ReportTransformer.Instance.ReportParameters["Lost.Mes"] = "3";
            ReportTransformer.Instance.ReportParameters["Lost.Exercicio"] = "2024";
            ReportTransformer.Instance.ReportParameters["Lost.operationType"] = OperationTypes.OP_LOST.ToString();
            ReportTransformer.Instance.ReportParameters["Cover.razaoSocial"] = "FARMÁCIA CENTRAL";

            // The lot's length is changed and saved before Store is rendered, so the report reads
            // the updated row.
            mobjData.MedicineLot.ProductLength = 6;
            mobjData.MedicineLot.Update();
            string store = Render("Store");
            Assert.Contains("<td>Diazepam</td><td>Lab</td><td>L01</td>", store);
            Assert.Contains("Farmácia Central", store);

            string historic = Render("Historic");
            Assert.Contains("INVENTÁRIO INICIAL", historic);
            Assert.Contains("COMPRA", historic);
            Assert.Contains("PERDA", historic);

            // Lost.productType is switched between the two renders: "0" for the medicine template,
            // which lists lot L01, and "1" for the chemistry one, which lists lot Q01.
            ReportTransformer.Instance.ReportParameters["Lost.productType"] = "0";
            string lostMedicine = Render("Lost_Medicine");
            Assert.Contains("Avaria", lostMedicine);
            Assert.Contains("L01", lostMedicine);
            ReportTransformer.Instance.ReportParameters["Lost.productType"] = "1";
            string lostChemistry = Render("Lost_Chemistry");
            Assert.Contains("Vencimento", lostChemistry);
            Assert.Contains("Q01", lostChemistry);

            string cover = Render("Cover");
            Assert.Contains("FARMÁCIA CENTRAL", cover);
            Assert.Contains("<IMG BORDER='0' SRC=", cover);
        }

        [Fact]
        public void RecordsTakeTheirParametersBySlotAndEndWithoutABody()
        {
            // The attributes are written from param3 down to param0. The rows found show that the
            // provider's arguments are matched by slot number, not by the order of the attributes.
            string lost = new ReportTransformer().GetHTML("<$Records$ provider=\"Caldazo.Psicotropicos.Lib.Reports.DataProviders.LostReportProvider\" param3=\""
                + OperationTypes.OP_LOST + "\" param2=\"0\" param1=\"2024\" param0=\"3\" ><$Body$ ><$Field$ name=\"manufacture_group_number\" />;</$Body$></$Records$>");
            Assert.Contains("L01;", lost);
            // A Records tag with a query but no Body tag is expected to emit its inner markup
            // once, unchanged, when the query returns rows.
            Assert.Equal("<p>com registros</p>", new ReportTransformer().GetHTML("<$Records$ query=\"SELECT ID FROM PRODUCT\" ><p>com registros</p></$Records$>"));
        }

        [Fact]
        public void ATagWithoutAHandlerIsRejected()
        {
            // Chart has no handler, so the transformer throws ReportTagException instead of
            // leaving the tag in place.
            Assert.Throws<Caldazo.Psicotropicos.Lib.Reports.Tags.ReportTagException>(() => new ReportTransformer().GetHTML("<p><$Chart$ name=\"x\" /></p>"));
        }
    }
}
