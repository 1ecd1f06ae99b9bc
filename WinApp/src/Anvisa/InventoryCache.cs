/*
 * Brings the local manufacture-group records in line with the ANVISA inventory and then hands that
 * inventory back to callers. Import takes a process-wide lock and runs Synchronize, which logs in
 * and picks the groups that have expired or carry a validation date other than the site's latest.
 * Of those, it keeps only the groups with non-purchase movements in the given period. It sends
 * their batch numbers and product codes to the web service and writes the returned lengths, a new
 * expiration and the inventory date back to the matching local groups. Import then builds medicine
 * and chemistry info arrays from every local group, whether it was synchronized or not.
 */
using System;
using System.Collections.Generic;

using Caldazo.Psicotropicos.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

using WinApp;
using WinApp.Singleton;

using WinApp.Anvisa;

namespace WinApp.Anvisa
{
    /// <summary>
    /// Class that deals with the download data from the ANVISA
    /// </summary>
    public class InventoryCache
    {
        #region Constants

        /// <summary>
        /// The valid date from the ANVISA inventory is the day it was
        /// recovered plus this constant.
        /// </summary>
        public const int DAYS_TO_EXPIRE_AFTER_VERIFICATION_DATE = 5;

        /// <summary>
        /// The valid date of the Manufacture Group backups
        /// </summary>
        public const int  DAYS_TO_EXPIRE_AFTER_MOVIMENTATION_DATE = 3;
        #endregion

        #region Attributes

        /// <summary>
        /// Web client used for both the login and the inventory queries. It is set once in the
        /// constructor and never replaced, so every call on this instance goes through the same
        /// client.
        /// </summary>
        private WebAnvisa mobjWebAnvisa;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="webAnvisa"></param>
        public InventoryCache(WebAnvisa webAnvisa)
        {
            // Rejecting null here lets every method below use mobjWebAnvisa without further
            // checks.
            if (webAnvisa == null)
            {
                throw new ArgumentNullException("webAnvisa");
            }

            this.mobjWebAnvisa = webAnvisa;

        }

        #endregion Constructors

        #region Methods

        #region Synchronization

        /// <summary>
        /// Fills the list with all manufactureGroups that are in need of
        /// synchronization with the ANVISA.
        /// A manufactureGroup needs to be synchronized, if it was
        /// verified by different inventory dates, or if it expired
        /// </summary>
        private void GetManGroupsToSynchronize(List<ManufactureGroup> manGroupList)
        {            
            // The login happens here, with the current drugstore's e-mail, password and CNPJ.
            // Synchronize calls this method before ImportRelevantInventoryData, so the import
            // query of the same run always comes after the login.
            mobjWebAnvisa.DoLogin(CurrentDrugstore.Instance.Email, CurrentDrugstore.Instance.Password, CurrentDrugstore.Instance.Cnpj);
             // Getting the inventory date of the WebSite
            DateTime inventoryWebSiteDate = mobjWebAnvisa.GetLastValidMovimentationDate();           

            // Every local group is scanned, and matches are appended to the caller's list without
            // clearing it first.
            ManufactureGroup[] groups = ManufactureGroup.SelectAll().ToArray();
            foreach (ManufactureGroup group in groups)
            {
                Product product = new Product(group.ProductId);                                
                // A group is picked when its expiration has passed, or when it was last validated
                // against a different inventory date than the one the site now reports. For
                // example, a group validated with the site's date D is picked again as soon as the
                // site reports a later date, even if its own expiration is still two days away.
                if
                    ((group.ExpirationDate <= DateTime.Now 
                        || group.LastValidationDate != inventoryWebSiteDate))
                {
                    manGroupList.Add(group);
                }
            }
        }

        /// <summary>
        /// Imports all coherent Manufacture Group inventory data from the ANVISA.
        /// </summary>
        /// <param name="manGroupList"></param>
        /// <param name="chemistryInfo"></param>
        /// <param name="medicineInfo"></param>
        /// <param name="inventoryDate"></param>
        private void ImportRelevantInventoryData(
            List<ManufactureGroup> manGroupList,
            out ChemistryInfo[] chemistryInfo, out MedicineInfo[] medicineInfo, 
            out DateTime inventoryDate)
        {
            // The four lists collect distinct values, split by product kind: register numbers and
            // DCB codes after CleanDots, and batch numbers trimmed but with their case kept.
            List<string> dcbList = new List<string>();
            List<string> manGroupChemistryList = new List<string>();
            List<string> registryMSList = new List<string>();
            List<string> manGroupMedicineList = new List<string>();

            // Looping trough all manufacture groups I've gotta check if it
            // was validated in the Anvisa
            foreach (ManufactureGroup group in manGroupList)
            {
                Product product = new Product(group.ProductId);

                string manufactoryGroup = group.Number.Trim();

                // IsMedicine is tested first, so a product flagged both ways counts only as a
                // medicine. A product that is neither adds nothing to any list.
                if (product.IsMedicine)
                {
                    string registryMS = WebAnvisa.CleanDots(product.RegisterMS);

                    if (!registryMSList.Contains(registryMS))
                    {
                        registryMSList.Add(registryMS);
                    }

                    if (!manGroupMedicineList.Contains(manufactoryGroup))
                    {
                        manGroupMedicineList.Add(manufactoryGroup);
                    }
                }
                else if (product.IsChemistry)
                {
                    string dcb = WebAnvisa.CleanDots( product.CodeDCB);
                    if (!dcbList.Contains(dcb))
                    {
                        dcbList.Add(dcb);
                    }

                    if (!manGroupChemistryList.Contains(manufactoryGroup))
                    {
                        manGroupChemistryList.Add(manufactoryGroup);
                    }
                }
            }

            // All four lists go out in one call, which also fills the three out parameters that
            // Synchronize passes on to UpdateLocalInventory.
            mobjWebAnvisa.ImportInventoryForValidation(manGroupMedicineList, manGroupChemistryList, registryMSList, dcbList, out inventoryDate, out  chemistryInfo, out medicineInfo);                          

        }     

        /// <summary>
        /// Returns a list of Manufacture Group Ids I have to verify, and the one I dont.
        /// The second has no relevant importance
        /// </summary>
        private void GetManGroupIdsFromInterval(
            out List<long> inputManGroupList,
            out List<long> othersManGroupList, 
            DateTime startDate, DateTime endDate)
        {
            // Ids are split by operation type: purchase rows go to the input list and every other
            // type to the others list, each without duplicates. A group that was both bought and
            // sold in the period lands in both lists.
            List<long> othersList = new List<long>();
            List<long> inputList = new List<long>();

            List<Caldazo.Psicotropicos.Lib.DataObjects.ViewMedicine> medicineList = 
                ViewMedicine.SelectByInterval(startDate, endDate);
            List<Caldazo.Psicotropicos.Lib.DataObjects.ViewChemistry> chemistryList = 
                ViewChemistry.SelectByInterval(startDate, endDate);
            
            foreach (Caldazo.Psicotropicos.Lib.DataObjects.ViewMedicine medicine in medicineList)
            {
                // The comparison is against the enum member's name as a string, so Operation_Type
                // must hold exactly that text to count as a purchase.
                if (medicine.Operation_Type == OperationTypes.OP_PURCHASE.ToString())
                {
                    if (!inputList.Contains(medicine.ManufactureGroupID))
                    {
                        inputList.Add(medicine.ManufactureGroupID);
                    }
                }
                else if (!othersList.Contains(medicine.ManufactureGroupID))
                {
                    othersList.Add(medicine.ManufactureGroupID);
                }
            }

            // Chemistry rows follow the same split and share the same two lists with the medicine
            // rows, so an id seen in either view appears at most once per list.
            foreach (Caldazo.Psicotropicos.Lib.DataObjects.ViewChemistry chemistry in chemistryList)
            {
                if (chemistry.Operation_Type == OperationTypes.OP_PURCHASE.ToString())
                {
                    if (!inputList.Contains(chemistry.ManufactureGroupID))
                    {
                        inputList.Add(chemistry.ManufactureGroupID);
                    }
                }
                else if (!othersList.Contains(chemistry.ManufactureGroupID))
                {
                    othersList.Add(chemistry.ManufactureGroupID);
                }
            }

            inputManGroupList = inputList;
            othersManGroupList = othersList;
        }


        /// <summary>
        /// Updates the local inventory the information with the Anvisa inventory.
        /// </summary>
        /// <param name="inventoryDate"></param>
        /// <param name="medicines"></param>
        /// <param name="chemistries"></param>
        /// <param name="medManGroupMap"></param>
        /// <param name="chemManGroupMap"></param>
        private void UpdateLocalInventory(
            DateTime inventoryDate,
            MedicineInfo[] medicines,
            ChemistryInfo[] chemistries,
            Dictionary<string, ManufactureGroup> medManGroupMap,
            Dictionary<string, List<ManufactureGroup>> chemManGroupMap)
        {

            foreach (MedicineInfo info in medicines)
            {
                // Each key is the lowercased, trimmed batch number, an '@', then the register
                // number after CleanDots. Synchronize builds the medManGroupMap keys the same way,
                // so a change to either format must be made to both, or nothing will match.
                string key = string.Format("{0}@{1}",
                    info.ManufactureGroup.ToLower().Trim(),
                    WebAnvisa.CleanDots(info.RegisterMs));

                // Entries the service returns without a local match are skipped.
                if (medManGroupMap.ContainsKey(key))
                {
                    ManufactureGroup manGroup = medManGroupMap[key];
                    manGroup.ProductLengthANVISA = info.Length;
                    // The new expiration is counted from now, not from the inventory date. The
                    // group is therefore not picked for expiry for three days, though the date
                    // comparison in GetManGroupsToSynchronize can still pick it sooner.
                    manGroup.ExpirationDate = DateTime.Now.AddDays(DAYS_TO_EXPIRE_AFTER_MOVIMENTATION_DATE);
                    manGroup.LastValidationDate = inventoryDate;

                    // Update is called per group inside the loop, so if a later group throws, the
                    // earlier calls have already run.
                    manGroup.Update();
                }
            }

            foreach (ChemistryInfo info in chemistries)
            {
                string key = string.Format("{0}@{1}",
                    info.ManufactureGroup.ToLower().Trim(),
                    WebAnvisa.CleanDots(info.Dcb));

                if (chemManGroupMap.ContainsKey(key))
                {
                    // Chemistry keys map to a list because several local groups can share a batch
                    // number and DCB. Each group in the list receives the same length and dates.
                    List<ManufactureGroup> chemManGroupList = chemManGroupMap[key];
                    foreach (ManufactureGroup manGroup in chemManGroupList)
                    {
                        manGroup.ProductLengthANVISA = info.Length;
                        manGroup.ExpirationDate = DateTime.Now.AddDays(DAYS_TO_EXPIRE_AFTER_MOVIMENTATION_DATE);
                        manGroup.LastValidationDate = inventoryDate;

                        manGroup.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Updates the local manufacture groups with the inventory from the ANVISA
        /// and returns the inventory date.
        /// </summary>
        /// <param name="movimentationStartDate"></param>
        /// <param name="movimentationEndDate"></param>
        public DateTime Synchronize(DateTime movimentationStartDate, DateTime movimentationEndDate)
        {
            // Getting all manufacture groups that need to be synchronized
            List<ManufactureGroup> manGroupList = new List<ManufactureGroup>();          
                // This call performs the login, so it must stay before the import below.
                this.GetManGroupsToSynchronize( manGroupList);

            // Retreiving the movimentation data
            List<long> remainingManGroupList, othersManGroupList;
            // Only othersManGroupList is used below. It holds the groups with non-purchase
            // movements between the two dates.
            this.GetManGroupIdsFromInterval(out remainingManGroupList, out othersManGroupList, movimentationStartDate, movimentationEndDate);

            // Keeping only the manufacture groups with non-entry movimentations
            List<ManufactureGroup> removeList = new List<ManufactureGroup>();
            // Selected groups without any non-purchase movement in the period are dropped, so an
            // expired group that was only bought, or not moved at all, is not sent. The removal
            // runs in a second loop because a List cannot be changed while foreach walks it.
            foreach (ManufactureGroup manGroup in manGroupList)
            {
                if (!othersManGroupList.Contains(manGroup.Id))
                {
                    removeList.Add(manGroup);
                }
            }

            foreach (ManufactureGroup manGroup in removeList)
            {   
                manGroupList.Remove(manGroup);
            }
            
            // The lookup maps are built from the filtered groups, using the same key format as
            // UpdateLocalInventory.
            Dictionary<string, ManufactureGroup> medManGroupMap = new Dictionary<string, ManufactureGroup>();
            Dictionary<string, List<ManufactureGroup>> chemManGroupMap = new Dictionary<string, List<ManufactureGroup>>();
            foreach (ManufactureGroup manGroup in manGroupList)
            {                
                Product product = new Product(manGroup.ProductId);
                if (product.IsMedicine)
                {
                    string key = string.Format("{0}@{1}",
                        manGroup.Number.ToLower().Trim(),
                        WebAnvisa.CleanDots(product.RegisterMS));

                    // This is a plain assignment: if two medicine groups share a key, the later
                    // one replaces the earlier, and only it gets updated.
                    medManGroupMap[key] = manGroup;
                }
                else if (product.IsChemistry)
                {
                    string key = string.Format("{0}@{1}",
                        manGroup.Number.ToLower().Trim(),
                        WebAnvisa.CleanDots(product.CodeDCB));

                    if (!chemManGroupMap.ContainsKey(key))
                    {
                        chemManGroupMap[key] = new List<ManufactureGroup>();
                    }
                    
                    chemManGroupMap[key].Add(manGroup);
                }
            }

            // These initial values are always overwritten, because ImportRelevantInventoryData
            // must assign all of its out parameters before returning.
            DateTime inventoryDate = DateTime.MinValue;
            ChemistryInfo[] chemistries = null;
            MedicineInfo[] medicines = null;
            
            // Importing all 'remaining' Manufacture Groups
            this.ImportRelevantInventoryData(
                manGroupList, 
                out chemistries, out medicines,
                out inventoryDate);

            // Updating all manufacture groups found
            this.UpdateLocalInventory(inventoryDate, medicines, chemistries, medManGroupMap, chemManGroupMap);

            // The returned date is the one the service reported, which also became the
            // LastValidationDate of every updated group.
            return inventoryDate;
        }


        #endregion Synchronization

        /// <summary>
        /// Synchronizes the cache and returns the ANVISA inventory of all manufacture groups.
        /// </summary>
        public void Import(
            out DateTime inventoryDate,
            out MedicineInfo[] medicines, 
            out ChemistryInfo[] chemistries,
            DateTime startDate, DateTime endDate)
        {
            // Locking all cache operations here
            lock (gobjSyncObject)
            {
                // Updating cache
                inventoryDate = this.Synchronize(startDate, endDate);

                // Now I'm returning the ANVISA inventory

                List<MedicineInfo> anvisaMedicineInventoryList = new List<MedicineInfo>();
                List<ChemistryInfo> anvisaChemistryInventoryList = new List<ChemistryInfo>();

                // The lock on the static gobjSyncObject spans both the synchronization and this
                // readback. Only one Import runs at a time across all instances, so no other
                // Import can change groups between the two steps. The result covers every local
                // group, not only the ones just synchronized; groups that were filtered out report
                // their last stored length.
                ManufactureGroup[] localManufactureGroups = ManufactureGroup.SelectAll().ToArray();
                foreach (ManufactureGroup group in localManufactureGroups)
                {
                    Product product = new Product(group.ProductId);
                    
                    if (product.IsMedicine)
                    {
                        MedicineInfo info = new MedicineInfo();
                        info.Length = Convert.ToInt32(group.ProductLengthANVISA);
                        // Batch numbers go out upper-cased and trimmed, while the matching keys
                        // used in Synchronize are lower-cased.
                        info.ManufactureGroup = group.Number.ToUpper().Trim();
                        info.Name = product.Name;
                        info.RegisterMs = WebAnvisa.CleanDots(product.RegisterMS);

                        anvisaMedicineInventoryList.Add(info);
                    }
                    else if (product.IsChemistry)
                    {
                        // For chemistry, the length, batch number and measure type come from a
                        // ManufactureGroupChemistry loaded by the group id rather than from the
                        // group itself. The measure type is cast straight to ChemistryMeasureType.
                        ManufactureGroupChemistry chemistry =
                            new ManufactureGroupChemistry(group.Id);

                        ChemistryInfo info = new ChemistryInfo();
                        info.Length = Convert.ToInt32(chemistry.ProductLengthANVISA);
                        info.ManufactureGroup = chemistry.Number.ToUpper().Trim();
                        info.Name = product.Name;
                        info.Dcb = product.CodeDCB;
                        info.MeasureType = (ChemistryMeasureType)(chemistry.MeasureType);

                        anvisaChemistryInventoryList.Add(info);
                    }
                }

                // Both out arrays are assigned inside the lock. Either array is empty when no
                // local group is of that kind.
                medicines = anvisaMedicineInventoryList.ToArray();
                chemistries = anvisaChemistryInventoryList.ToArray();
            }
        }

        #endregion Methods

        #region Cache Synchronization

        /// <summary>
        /// To synchronize threads
        /// </summary>
        private static object gobjSyncObject = new object();

        #endregion Cache Synchronization
    }
}
