/*
 * Each test gets a fresh database holding the Movements data, whose message runs from the day
 * before the movements to the day after. The tests read the stored movements back through views
 * and write the message XML with MessageAdapter. They parse that XML with LINQ to XML, then run
 * XmlAdapterValidator on intact data and on data altered to break two rules.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.XmlAdapters;
using Xunit;

namespace Tests.Part004
{
    /// <summary>The movements, the message XML and its validation, on stored movements.</summary>
    public class MessageTests
    {
        private readonly Movements mobjData;

        public MessageTests()
        {
            TestDatabase.Create();
            mobjData = new Movements();
        }

        [Fact]
        public void MovementsAreStoredAndListedByPeriod()
        {
            // There are four medicine rows for the day: the lot's purchase, sale, transfer and
            // loss.
            Assert.Equal(4, ViewMedicine.SelectByInterval(Movements.Day, Movements.Day).Count);
            Assert.Single(ViewSellChemistry.SelectByMessage(mobjData.Message));
            Lost lost = Lost.SelectAll().Single();
            // Moves the losses in this one-day range under message 7. A new Lost read back from
            // the database shows the link.
            Lost.MoveToTopMessage(7, Movements.Day, Movements.Day);
            Assert.Equal(7, new Lost(lost.Id).TopMessageID);
            Lost.Delete(lost);
            Assert.Empty(Lost.SelectAll());
        }

        [Fact]
        public void AdaptersWriteTheMessageOfThePeriod()
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                new MessageAdapter(mobjData.Message).WriteXml(writer);
            }
            XNamespace ns = "urn:sngpc-schema";
            XDocument doc = XDocument.Parse(sb.ToString());
            // The emitter CNPJ is written with the mask removed from the drugstore's formatted
            // CNPJ.
            Assert.Equal("11111111000111", doc.Descendants(ns + "cnpjEmissor").Single().Value);
            XElement medicines = doc.Descendants(ns + "medicamentos").Single();
            XElement chemicals = doc.Descendants(ns + "insumos").Single();
            // One purchase, sale, transfer and loss of each kind.
            Assert.Equal(4, medicines.Elements().Count());
            Assert.Equal(4, chemicals.Elements().Count());
            Assert.Contains("1234567890123", medicines.ToString());
            // The chemical has an empty RegisterMS, so its DCB code is what shows in the chemicals
            // section.
            Assert.Contains("03456", chemicals.ToString());
            // The movement day is written in year-month-day form.
            Assert.Contains("2024-03-15", medicines.ToString());
        }

        [Fact]
        public void ValidatorPassesAGoodMessage()
        {
            Assert.Empty(XmlAdapterValidator.Instance.Validate(mobjData.Message));
        }

        [Fact]
        public void ValidatorReportsEachBrokenRule()
        {
            mobjData.Medicine.RegisterMS = "999";
            mobjData.Medicine.Update();
            // Origin and destiny of the same invoice may not be one firm.
            TicketSale t = TicketSale.SelectAll(1).Single();
            t.DestinyCompanyID = t.OriginCompanyID;
            t.Update();
            var errors = XmlAdapterValidator.Instance.Validate(mobjData.Message);
            Assert.Contains(errors, e => e.Description.Contains("999"));
            Assert.Contains(errors, e => e.Description.Contains("não pode ser igual"));
        }
    }
}
