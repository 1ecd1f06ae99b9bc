/*
 * Seeds one day of stock movements through the data objects' Insert methods. The constructor
 * inserts in dependency order: first the drugstore, supplier and manufacturer, then the two
 * products and their lots, and finally each movement with detail rows for both lots. This way
 * every Id is set before a later row refers to it. The public fields expose these rows to the
 * tests, which read their Ids and alter and Update them. The message is filled in but never
 * inserted.
 */
using System;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Tests.Part004
{
    /// <summary>
    /// Stores, through the data objects, one purchase, sale, transfer and loss of a medicine lot
    /// and of a chemical lot on one day, and the message that covers that day.
    /// </summary>
    public class Movements
    {
        /// <summary>
        /// Every movement and ticket uses this fixed day. Tests derive other dates from it, such as
        /// an inventory fourteen days earlier.
        /// </summary>
        public static readonly DateTime Day = new DateTime(2024, 3, 15);
        public Drugstore Drugstore = new Drugstore();
        public Supplier Supplier = new Supplier();
        public Product Medicine = new Product();
        public Product Chemical = new Product();
        public ManufactureGroup MedicineLot = new ManufactureGroup();
        public ManufactureGroupChemistry ChemicalLot = new ManufactureGroupChemistry();
        public TopMessage Message = new TopMessage();

        /// <summary>A prescription (number A100) of a doctor for a customer, both new, on that day.</summary>
        public static Prescription APrescription(DateTime day)
        {
            Customer customer = new Customer();
            customer.Name = "João"; customer.DocumentType = 1; customer.DocumentNumber = "1234567"; customer.Dispatcher = "SSP"; customer.DocumentState = "SP";
            customer.Insert();
            Doctor doctor = new Doctor();
            doctor.Name = "Dr. Silva"; doctor.ProfessionalRegister = 12345; doctor.ProfessionalConcil = "CRM"; doctor.ConcilState = "SP"; doctor.Register = "";
            doctor.Insert();
            Prescription prescription = new Prescription();
            prescription.DoctorId = doctor.Id; prescription.CustomerId = customer.Id; prescription.PrescriptionType = 2;
            prescription.PrescriptionDate = day; prescription.Number = "A100"; prescription.UseType = 1;
            prescription.Insert();
            return prescription;
        }

        public Movements()
        {
            // The CNPJ keeps its mask here; the message XML shows it as digits only.
            Drugstore.Name = "Farmácia Central"; Drugstore.CNPJ = "11.111.111/0001-11"; Drugstore.Licence = "L1"; Drugstore.Region = "SP";
            Drugstore.Address = "Rua A"; Drugstore.City = "Santos"; Drugstore.Fone = "1"; Drugstore.Fax = "2";
            Drugstore.Insert();
            Supplier.Name = "Distribuidora"; Supplier.CNPJ = "22.222.222/0001-22";
            Supplier.Insert();
            Manufacture lab = new Manufacture();
            lab.Name = "Lab";
            lab.Insert();
            Medicine.Name = "Diazepam"; Medicine.RegisterMS = "1234567890123"; Medicine.CodeDCB = "02345"; Medicine.List = 3;
            Medicine.ProductType = Product.PROD_MEDICINE; Medicine.ManufactureID = lab.Id;
            Medicine.Insert();
            // The chemical has no MS register, so its entry in the message can only be found by
            // its DCB code.
            Chemical.Name = "Fenobarbital"; Chemical.RegisterMS = ""; Chemical.CodeDCB = "03456"; Chemical.List = 3;
            Chemical.ProductType = Product.PROD_CHEMISTRY; Chemical.ManufactureID = lab.Id;
            Chemical.Insert();
            // Both lots start at length 0. The quantities live in the movement detail rows below.
            MedicineLot.Number = "L01"; MedicineLot.ProductId = Medicine.Id; MedicineLot.ProductLength = 0;
            MedicineLot.Insert();
            ChemicalLot.Number = "Q01"; ChemicalLot.ProductId = Chemical.Id; ChemicalLot.ProductLength = 0;
            ChemicalLot.MeasureType = 1; ChemicalLot.SupplierID = Supplier.Id;
            ChemicalLot.Insert();

            // The purchase ticket runs from supplier to drugstore with operation type 1. The
            // transfer ticket below reverses the two firms and uses type 2.
            TicketSale inTicket = Ticket(123, 1, Supplier.Id, Drugstore.Id);
            Purchase purchase = new Purchase();
            purchase.TicketSaleId = inTicket.Id; purchase.PurchaseDate = Day;
            purchase.Insert();
            RelPurchaseManufactureGroup rpm = new RelPurchaseManufactureGroup();
            rpm.PurchaseId = purchase.Id; rpm.ManufactureGroupId = MedicineLot.Id; rpm.ProductLength = 10; rpm.MeasureType = 0;
            rpm.Insert();
            RelPurchaseManufactureGroup rpc = new RelPurchaseManufactureGroup();
            // Chemical quantities are decimal: 100.5 bought, 1.5 sold, 2 transferred and 0.5 lost
            // net to 96.5. The medicine lot's 10, 2, 1 and 1 net to 6.
            rpc.PurchaseId = purchase.Id; rpc.ManufactureGroupId = ChemicalLot.Id; rpc.ProductLength = 100.5m; rpc.MeasureType = 1;
            rpc.Insert();

            // The sale's customer is the prescription's customer, and both sale detail rows point
            // at that one prescription.
            Prescription prescription = APrescription(Day);
            Sell sell = new Sell();
            sell.CustomerId = prescription.CustomerId; sell.SellDate = Day;
            sell.Insert();
            RelSellManufactureGroup rsm = new RelSellManufactureGroup();
            rsm.SellId = sell.Id; rsm.PrescriptionId = prescription.Id; rsm.ManufactureGroupId = MedicineLot.Id; rsm.ProductLength = 2;
            rsm.ProductPrescriptionLength = 2; rsm.MeasureType = 0; rsm.ProductSubLength = 0; rsm.SubMeasureType = 0;
            rsm.Insert();
            RelSellManufactureGroup rsc = new RelSellManufactureGroup();
            rsc.SellId = sell.Id; rsc.PrescriptionId = prescription.Id; rsc.ManufactureGroupId = ChemicalLot.Id; rsc.ProductLength = 1.5m;
            // The chemical sale also carries a sub-quantity of 10 in sub-measure 1, which the
            // medicine sale leaves at 0.
            rsc.ProductPrescriptionLength = 1.5m; rsc.MeasureType = 1; rsc.ProductSubLength = 10; rsc.SubMeasureType = 1;
            rsc.Insert();

            TicketSale outTicket = Ticket(124, 2, Drugstore.Id, Supplier.Id);
            Transfer transfer = new Transfer();
            transfer.TicketSaleId = outTicket.Id; transfer.TransferDate = Day;
            transfer.Insert();
            RelTransferManufactureGroup rtm = new RelTransferManufactureGroup();
            rtm.TransferId = transfer.Id; rtm.ManufactureGroupId = MedicineLot.Id; rtm.ProductLength = 1; rtm.MeasureType = 0;
            rtm.Insert();
            RelTransferManufactureGroup rtc = new RelTransferManufactureGroup();
            rtc.TransferId = transfer.Id; rtc.ManufactureGroupId = ChemicalLot.Id; rtc.ProductLength = 2; rtc.MeasureType = 1;
            rtc.Insert();

            Lost lost = new Lost();
            lost.LostDate = Day;
            lost.Insert();
            RelLostManufactureGroup rlm = new RelLostManufactureGroup();
            rlm.LostId = lost.Id; rlm.ManufactureGroupId = MedicineLot.Id; rlm.ProductLength = 1; rlm.MeasureType = 0; rlm.Motive = 2;
            rlm.Insert();
            RelLostManufactureGroup rlc = new RelLostManufactureGroup();
            rlc.LostId = lost.Id; rlc.ManufactureGroupId = ChemicalLot.Id; rlc.ProductLength = 0.5m; rlc.MeasureType = 1; rlc.Motive = 3;
            rlc.Insert();

            Message.DrugstoreCNPJ = Drugstore.CNPJ; Message.EmployeeCPF = "123.456.789-09";
            // The message spans the day before to the day after, so every movement above falls
            // inside it.
            Message.StartDate = Day.AddDays(-1); Message.EndDate = Day.AddDays(1);
        }

        /// <summary>
        /// Inserts a ticket dated on the fixed day. Origin and destiny are firm Ids, and the
        /// validator rejects a ticket in which the two are the same.
        /// </summary>
        private static TicketSale Ticket(long number, long operationType, long origin, long destiny)
        {
            TicketSale t = new TicketSale();
            t.Number = number; t.OperationType = operationType; t.TicketDate = Day; t.OriginCompanyID = origin; t.DestinyCompanyID = destiny;
            t.Insert();
            return t;
        }
    }
}
