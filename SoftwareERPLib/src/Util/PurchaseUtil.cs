using System;
using System.Collections.Generic;
using System.Text;

using SoftwareERP.Lib.DataObjects;

namespace SoftwareERP.Lib.Util
{
    public class PurchaseUtil
    {
        /// <summary>
        /// Only purchases with Status 2 are processed; any other status leaves licenses untouched
        /// and sends no e-mail.
        /// </summary>
        public static void ConfirmPurchasePaymant(long lngPurchaseID)
        {
            Purchase objPurchase = new Purchase(lngPurchaseID);
            if (objPurchase.Status == 2)
            {
                Customer objCustomer = new Customer(objPurchase.CustomerID);
                Company objCompany = new Company(objPurchase.CompanyID);

                //GERA AS LICENÇAS
                foreach (RelPurchaseProduct objItem in RelPurchaseProduct.SelectByPurchase(lngPurchaseID))
                {
                    //INSERE AS LICENÇAS
                    List<License> lstLicenses = License.SelectByPurchase(objPurchase.ID, objItem.ProductID);
                    // The bound tops up to Length using the count read before inserting. Example:
                    // Length 5 with 3 existing inserts 2; when existing is already at least Length
                    // the bound is not positive and nothing is inserted.
                    for (int g = 0; g < (objItem.Length - lstLicenses.Count); g++)
                    {
                        License objNewLicense = new License();
                        objNewLicense.CustomerID = objPurchase.CustomerID;
                        objNewLicense.PurchaseID = objPurchase.ID;
                        objNewLicense.ProductID = objItem.ProductID;
                        objNewLicense.Activated = false;
                        objNewLicense.Insert();
                    }

                    //REMOVE O EXCEDENTE O EXCEDENTE
                    if (lstLicenses.Count > objItem.Length)
                    {
                        // Deletes from index Length onward. Example: Length 2 with 5 licenses
                        // deletes indexes 2, 3 and 4, so which licenses stay depends on the order
                        // SelectByPurchase returns.
                        for (int g = Convert.ToInt32(objItem.Length); g < lstLicenses.Count; g++)
                        {
                            lstLicenses[g].Delete();
                        }
                    }

                    //REMOVE O PRODUTO QUE NÃO CONSTA MAIS NA COMPRA
                    List<License> lstDelItens = License.SelectByProductsNotInPurchase(objPurchase.ID);
                    // This query depends only on the purchase, not on objItem.
                    foreach (License objDelItem in lstDelItens)
                    {
                        objDelItem.Delete();
                    }

                    //ENVIA O E-MAIL INFORMAND O CLIENTE QUE FOI GERADO A LICENÇA
                    SoftwareERP.Lib.Web.Email.EmailSender.SendLicenseRelease(objItem, objCustomer, objCompany);
                }
            }
        }

        public static string UpdateGroupKey(long lngPurchaseID)
        {
            StringBuilder strKey = new StringBuilder();
            Purchase objPurchase = new Purchase(lngPurchaseID);
            // A leading ';' plus one after each ID wraps every ID, e.g. products 3 and 7 give
            // ";3;7;", so a substring match on ";7;" cannot hit 17. A purchase with no products
            // gives ";".
            strKey.Append(";");

            foreach (RelPurchaseProduct item in RelPurchaseProduct.SelectByPurchase(lngPurchaseID))
            {
                strKey.Append(item.ProductID).Append(";");
            }

            objPurchase.GroupKey = strKey.ToString();
            objPurchase.Update();

            return objPurchase.GroupKey;
        }

        public static decimal UpdateTotalValue(long lngPurchaseID)
        {
            Purchase objPurchase = new Purchase(lngPurchaseID);
            decimal decTotalValue = 0;

            foreach (RelPurchaseProduct item in RelPurchaseProduct.SelectByPurchase(lngPurchaseID))
            {
                // Each line adds Price times Length, e.g. 2 × 49.90 + 1 × 10 = 109.80; no lines
                // gives 0, which still overwrites the stored total.
                decTotalValue += (item.Price * item.Length);
            }

            objPurchase.TotalValue = decTotalValue;
            objPurchase.Update();

            return decTotalValue;
        }

        public static void SendEmailToIncompletePurchases()
        {
            List<Purchase> lstPurchase = Purchase.SelectIncompletePurchases(false);

            foreach(Purchase itemPurchase in lstPurchase)
            {
                SoftwareERP.Lib.Web.Email.EmailSender.SendEmailToInclompletePurchases(itemPurchase);
                // The flag is saved right after each e-mail, so if a send throws partway, the
                // purchases already handled stay marked and the rest do not.
                itemPurchase.NotifiedIncompletePurchase = true;
                itemPurchase.Update();
            }
        }

        /// <summary>
        ///     ENVIA OS EMAILS DAS COMPRAS QUE ESTÃO AGUARDANDO PAGAMANTO
        ///     As compras que ainda não foram visualizadas e estão criadas a mais de 5 dias recebem um e-mail 
        ///     informando sobre a compra e lembrando do pagamento
        ///     As compras que possuíem o pagamento "aguardando" por mais de 8 minutos recebem um e-mail lembrando 
        ///     novamente do pagamento, mesmo que já tenha sido visualizado
        /// </summary>
        public static void SendEmailPurchasesWatingPaymant()
        {
            //Email informando sobre a compra aguardando o pagamento                               -> COMPRA CRIADA A 5 DIAS E NÃO VISUALIZADA
            List<Purchase> lstPurchaseCreated = Purchase.SelectPurchasesWaitingPaymant(1, DateTime.Now.AddDays(-5));
            // Both passes set the same NotifiedWatingPaymant flag and save each purchase right
            // after its e-mail.
            foreach (Purchase objPurchase in lstPurchaseCreated)
            {
                SoftwareERP.Lib.Web.Email.EmailSender.SendEmailToWaitingPaymant(objPurchase);
                objPurchase.NotifiedWatingPaymant = true;
                objPurchase.Update();
            }
            //Email informando que a compra esta com o status de aguardando por mais de 8 minutos
            List<Purchase> lstPurchaseWatingPaymant = Purchase.SelectPurchasesWaitingPaymant(2, DateTime.Now.AddMinutes(-8));
            foreach (Purchase objPurchase in lstPurchaseWatingPaymant)
            {
                SoftwareERP.Lib.Web.Email.EmailSender.SendEmailToWaitingPaymant(objPurchase);
                objPurchase.NotifiedWatingPaymant = true;
                objPurchase.Update();
            }
        }
    }

}
