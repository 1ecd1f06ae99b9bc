using System;
using System.Text;
using Caldazo.Psicotropicos.Lib.DataObjects;
using WinApp.Singleton;

namespace Tests.Part006Sender
{
    /// <summary>
    /// Set-up for the sender and validation tests: the registration, a fresh database with the
    /// program's rows, the agency settings pointed at the agency stand-in (in its culture), and
    /// the drugstore logged in with the stand-in's account (stubs/anvisa_data.json).
    /// </summary>
    internal static class SenderSupport
    {
        public const string Email = "farmacia@example.org";
        public const string Password = "senha123";
        public const string Cnpj = "11.222.333/0001-81";

        /// <summary>Returns the stand-in's scope (its culture); dispose it at the end of the test.</summary>
        public static IDisposable Setup()
        {
            Tests.Part003.TalnoZaSupport.Register();
            Tests.Part006Start.StartDatabase.Create();
            IDisposable standIn = Tests.Part006Inventory.AnvisaStandIn.Use();
            SetSoapSetting(Environment.GetEnvironmentVariable("PSICO_ANVISA_PORT"));
            CurrentDrugstore.Instance.EmployeeEmail = Email;
            CurrentDrugstore.Instance.EmployeePassword = Password;
            CurrentDrugstore.Instance.CompanyCNPJ = Cnpj;
            CurrentDrugstore.Instance.EmployeeCPF = "123.456.789-09";
            return standIn;
        }

        /// <summary>Points 004's SNGPC SOAP client at the stand-in.</summary>
        private static void SetSoapSetting(string port)
        {
            Type settings = typeof(TopMessage).Assembly.GetType("Caldazo.Psicotropicos.Lib.Properties.Settings");
            object instance = settings.GetProperty("Default").GetValue(null, null);
            foreach (string name in new[] { "PsicoLib_br_gov_anvisa_sngpc_sngpc", "PsicoLib_br_gov_anvisa_homologacao_sngpc" })
                settings.GetProperty("Item", new[] { typeof(string) }).SetValue(instance, "http://localhost:" + port + "/webservice/sngpc.asmx", new object[] { name });
        }

        /// <summary>A period sent to the agency earlier and waiting for its validation.</summary>
        public static TopMessage SentMessage(string hash, DateTime start, DateTime end)
        {
            TopMessage message = new TopMessage();
            message.StartDate = start;
            message.EndDate = end;
            message.SendDate = end.AddDays(2);
            message.DrugstoreCNPJ = Cnpj;
            message.EmployeeCPF = "123.456.789-09";
            message.HasSuccess = true;
            message.SendResult = Encoding.UTF8.GetBytes("Arquivo recebido com sucesso. Hash: " + hash);
            message.Insert();
            return message;
        }

        /// <summary>
        /// A sale of <paramref name="quantity"/> units of lot L100 of the stand-in's Clonazepam Alfa
        /// (register 1057301230011, 28 units left at the agency) on 03/02/2024, with its prescription.
        /// </summary>
        public static void SaleOfL100(int quantity)
        {
            DateTime day = new DateTime(2024, 2, 3);
            Manufacture lab = new Manufacture();
            lab.Name = "Laboratorio Alfa S.A.";
            lab.Insert();
            Product medicine = new Product();
            medicine.Name = "Clonazepam Alfa"; medicine.RegisterMS = "1.0573.0123.001-1"; medicine.CodeDCB = "02345"; medicine.List = 3;
            medicine.ProductType = Product.PROD_MEDICINE; medicine.ManufactureID = lab.Id;
            medicine.Insert();
            ManufactureGroup lot = new ManufactureGroup();
            lot.Number = "L100"; lot.ProductId = medicine.Id; lot.ProductLength = 30;
            lot.Insert();
            Prescription prescription = Tests.Part004.Movements.APrescription(day);
            Sell sell = new Sell();
            sell.CustomerId = prescription.CustomerId; sell.SellDate = day;
            sell.Insert();
            RelSellManufactureGroup rel = new RelSellManufactureGroup();
            rel.SellId = sell.Id; rel.PrescriptionId = prescription.Id; rel.ManufactureGroupId = lot.Id; rel.ProductLength = quantity;
            rel.ProductPrescriptionLength = quantity; rel.MeasureType = 0; rel.ProductSubLength = 0; rel.SubMeasureType = 0;
            rel.Insert();
        }
    }
}
