using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Data;
using System.Timers;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace WinApp.Data
{
	/// <summary>
	/// Syncs the local catalogue with the shared web service on a pool thread, showing progress in
	/// an UpdateInfoForm; only one sync runs at a time across all instances.
	/// </summary>
	class UpdateData
	{
		private const string CSTR_COLLABORATOR_FILE = "Collaborator.txt";
		private UpdateInfoForm mobjUpdateInfoForm;
        private static Boolean mblnIsRunning;

		/// <summary>
		/// The collaborator id lives in a text file next to the executable; a missing file or an
		/// empty first line gives 0.
		/// </summary>
		private long CollaboratorID
		{
			get
			{
				long lngReturn = 0;
				string strFile = AppDomain.CurrentDomain.BaseDirectory + UpdateData.CSTR_COLLABORATOR_FILE;
				if (File.Exists(strFile))
				{
					StreamReader myTreader = new StreamReader(strFile);
					string strID = myTreader.ReadLine();
					if (strID != "")
					{
						lngReturn = Convert.ToInt64(strID);
					}
					myTreader.Close();
				}
				return lngReturn;
			}

			set
			{
				string strFile = AppDomain.CurrentDomain.BaseDirectory + UpdateData.CSTR_COLLABORATOR_FILE;
				StreamWriter myTWriter = new StreamWriter(strFile, false);
				myTWriter.WriteLine(value.ToString());
				myTWriter.Close();
			}
		}

        public Boolean UpdateChemistryData()
        {
            // The static flag guards both syncs together, so a medicine sync cannot start while an
            // ingredient sync is running.
            if (mblnIsRunning)
            {
                return false;
            }

            mblnIsRunning = true;
            // The form is created and shown on the calling thread before the work is queued, so
            // the worker can report to it from the first step.
            this.mobjUpdateInfoForm = new UpdateInfoForm();
            this.mobjUpdateInfoForm.Show();
            ThreadPool.QueueUserWorkItem(new WaitCallback(UpdateChemistryDataProc));

            return true;
        }

        public Boolean UpdateMedicineData()
        {
            if (mblnIsRunning)
            {
                return false;
            }

            mblnIsRunning = true;
            this.mobjUpdateInfoForm = new UpdateInfoForm();
            this.mobjUpdateInfoForm.Show();
            ThreadPool.QueueUserWorkItem(new WaitCallback(UpdateMedicineDataProc));

            return true;
        }

        private void UpdateChemistryDataProc(object objStatus)
        {
            #region Declaração de Variaveis
            // Variavel de contagem de progresso
            long progressCounter = 0;

            // Variavel para controle de erro
            Boolean blnError = false;

            // Recupera dados da base de dados
            DataSet objUpdateDataSetDB = Product.SelectAllChemistry();

            //
            //Primeiro temos que criar o fabricante "Outros" se não existir
            //
            Manufacture objManufactureOuters = null;
            // Downloaded active ingredients all get the manufacturer "Outros", created once when
            // it is missing.
            System.Collections.Generic.List<Manufacture> objListManufacture = Manufacture.SelectWhere("name", "Outros", 0, 1);
            if (objListManufacture.Count == 1)
            { 
                objManufactureOuters = objListManufacture[0];
            }
            else
            {
                objManufactureOuters = new Manufacture();
                objManufactureOuters.Name = "Outros";
                objManufactureOuters.Insert();
            }
            #endregion

            #region Atualiza base de dados local para receber os novos registros
            try
            {
                // Atualiza informações
                mobjUpdateInfoForm.SetMessage("Aguarde.Conectando com a internet...");

                // Cria o objeto de conexão remota
                PsicoWebService.Psicotropicos objWebService = new PsicoWebService.Psicotropicos();

                // Recuperando quantidade de principios ativos
                long lngCount = objWebService.GetChemistryCount();

                // Atualiza informação dos controles
                mobjUpdateInfoForm.SetProgressMaximum((int)lngCount);

                // Atualiza informação na tela
                mobjUpdateInfoForm.SetMessage("Gerando lista de atualização...");

                // Cria o objeto de recuperar as lista de registros
                DataSet objUpdateDataSetWS = objWebService.GetChemistryList(progressCounter, 300, 0);

                // Atualiza informações
                mobjUpdateInfoForm.SetMessage("Atualização em andamento...");

                // Each page is requested from offset progressCounter, which counts every row seen
                // so far; a page of 300 advances the next offset to 300, and an empty page ends
                // the loop.
                while (objUpdateDataSetWS.Tables[0].Rows.Count > 0)
                {
                    // faz o loop em cada registro de informação e insere na base de dados
                    foreach (DataRow objDataRow in objUpdateDataSetWS.Tables[0].Rows)
                    {
                        // Atualiza informação dos controles
                        mobjUpdateInfoForm.SetProgressValue((int)progressCounter++);

                        // Verifica se existe o item no dataset da base de dados local
                        DataRow[] objDataRowFind = objUpdateDataSetDB.Tables[0].Select("code_dcb = '" + objDataRow["code_dcb"].ToString().Replace("'", "''") + "'");

                        // Rows already stored locally are taken out of the local set; what is left
                        // afterwards is only what the server lacks and gets sent up.
                        if (objDataRowFind.Length == 0)
                        {
                            // Atualizar campo de persistência com FAbricante "Outros", tipo 1(principio ativo)
                            Product objProduct = new Product();
                            objProduct.ManufactureID = objManufactureOuters.Id;
                            objProduct.Name = objDataRow["name"].ToString();
                            objProduct.ProductType = 1;
                            objProduct.CodeDCB = objDataRow["code_dcb"].ToString();
                            objProduct.Insert();
                        }
                        else
                        {
                            // Remove o item do DataSet da base de dados local para não ser atualizado pela participativa
                            objUpdateDataSetDB.Tables[0].Rows.Remove(objDataRowFind[0]);
                        }

                        // Da um tempo para respirar
                        Thread.Sleep(50);
                    }

                    //pergunta se precisa saltar fora
                    if (mobjUpdateInfoForm.Cancel == true)
                    {
                        mobjUpdateInfoForm.SetMessage("A atualização foi finalizada prematuramente");
                        mobjUpdateInfoForm.DisposeTimer(new TimeSpan(0, 0, 5));
                        mobjUpdateInfoForm = null;
                        mblnIsRunning = false;
                        return;
                    }

                    // Recupera novamente a lista de registros
                    // Atenção: Essa recuperação levará em conta somente os registros ainda não atualizados.
                    // Fazemos isso porquê dentro do loop removemos os itens atualizados, diminuindo a lista
                    objUpdateDataSetWS = objWebService.GetChemistryList(progressCounter, 300, 0);
                }

                //
                // Agora enviamos os dados restantes para a base de persistência
                //

                lngCount = objUpdateDataSetDB.Tables[0].Rows.Count;
                // Atualiza informação dos controles
                mobjUpdateInfoForm.SetProgressMaximum((int)lngCount);

                // Atualiza informação na tela
                mobjUpdateInfoForm.SetMessage("Enviando novos registros para base de dados participativa...");

                // Cria um datasetvazio
                DataSet objDataSet = objUpdateDataSetDB.Clone();
                // Clone copies only the schema; the empty table is the batch buffer for the
                // upload.
                objDataSet.Tables[0].Rows.Clear();

                progressCounter = 0;
                // Sends in batches of 10: the check runs before the add, so at counter 0 an empty
                // batch goes out first, then rows 0-9 go at counter 10, and so on.
                foreach (DataRow objDataRow in objUpdateDataSetDB.Tables[0].Rows)
                {
                    // Somente 10 por vez
                    if (progressCounter % 10 == 0)
                    {
                        // Envia dados para atualizar
                        CollaboratorID = objWebService.UpdateChemistryList(objDataSet, CollaboratorID);
                        // Cria um datasetvazio
                        objDataSet.Tables[0].Rows.Clear();
                    }

                    // Adiciona o registro
                    objDataSet.Tables[0].ImportRow(objDataRow);

                    progressCounter++;

                    // Atualiza informação dos controles
                    mobjUpdateInfoForm.SetProgressValue((int)progressCounter);
                }

                // Envia os registros que sobraram
                if (objDataSet.Tables[0].Rows.Count > 0)
                {
                    // The server returns the collaborator id to use from then on, which is saved
                    // to the file after every batch.
                    CollaboratorID = objWebService.UpdateChemistryList(objDataSet, CollaboratorID);
                }
            }
            catch (Exception exp)
            {
                // Any failure, network or database, ends the sync with an error message on the
                // form; rows inserted before the failure stay.
                exp.ToString();
                // Atualiza informação na tela
                mobjUpdateInfoForm.SetMessage("Ocorreu um erro na atualização");
                blnError = true;
            }
            #endregion

            //confirma que atualizou
            if (blnError == false)
            {
                mobjUpdateInfoForm.SetMessage("A atualização foi feita com sucesso");
            }

            // inicia timers
            mobjUpdateInfoForm.DisposeTimer(new TimeSpan(0, 0, 5));

            // Limpa objeto
            mobjUpdateInfoForm = null;
                        
            // The flag is cleared last so a new sync cannot start while this form is still being
            // wound down.
            mblnIsRunning = false;
        }

        /// <summary>
        /// Same paging as the ingredient sync but 10 rows per page, matched on registration number,
        /// with the manufacturer looked up or created for every row.
        /// </summary>
        private void UpdateMedicineDataProc(object objStatus)
        {
            #region Declaração de Variaveis
            // Variavel de contagem de progresso
            long progressCounter = 0;

            // Variavel para controle de erro
            Boolean blnError = false;

            // Recupera dados da base de dados
            DataSet objUpdateDataSetDB = Product.SelectAllMedicine();
            #endregion

            #region Atualiza base de dados local para receber os novos registros
            try
            {
                // Atualiza informações
                mobjUpdateInfoForm.SetMessage("Aguarde.Conectando com a internet...");

                // Cria o objeto de conexão remota
                PsicoWebService.Psicotropicos objWebService = new PsicoWebService.Psicotropicos();

                // Recuperando quantidade de medicamentos
                long lngCount = objWebService.GetMedicineCount();

                // Atualiza informação na tela
                mobjUpdateInfoForm.SetProgressMaximum((int)lngCount);

                // Atualiza informação na tela
                mobjUpdateInfoForm.SetMessage("Gerando lista de atualização...");

                // Cria o objeto de recuperar as lista de registros
                DataSet objUpdateDataSetWS = objWebService.GetMedicineList(progressCounter, 10, 0);

                // Atualiza informações
                mobjUpdateInfoForm.SetMessage("Atualização em andamento...");

                while (objUpdateDataSetWS.Tables[0].Rows.Count > 0)
                {
                    // faz o loop em cada registro de informação e insere na base de dados
                    foreach (DataRow objDataRow in objUpdateDataSetWS.Tables[0].Rows)
                    {
                        // Atualiza informação dos controles
                        mobjUpdateInfoForm.SetProgressValue((int)progressCounter++);

                        // Procura o fabricante
                        System.Collections.Generic.List<Manufacture> objListManufacture = Manufacture.SelectWhere("name", objDataRow["manufacture_name"].ToString(), 0, 1);
                        Manufacture objManufacture = null;
                        // An unknown manufacturer name is inserted on the spot so the new medicine
                        // can point to its id.
                        if (objListManufacture.Count == 1)
                        { 
                            objManufacture = objListManufacture[0];
                        }
                        else
                        {
                            objManufacture = new Manufacture();
                            objManufacture.Name = objDataRow["manufacture_name"].ToString();
                            objManufacture.Insert();
                        }

                        // Verifica se existe o item no dataset da base de dados local
                        DataRow[] objDataRowFind = objUpdateDataSetDB.Tables[0].Select("register_ms = '" + objDataRow["register_ms"].ToString().Replace("'", "''") + "'");

                        if (objDataRowFind.Length == 0)
                        {
                            // Atualizar campo de persistência com Fabricante, tipo 0
                            Product objProduct = new Product();
                            objProduct.ManufactureID = objManufacture.Id;
                            objProduct.Name = objDataRow["name"].ToString();
                            objProduct.ProductType = 0;
                            objProduct.RegisterMS = objDataRow["register_ms"].ToString();
                            objProduct.Insert();
                        }
                        else
                        {
                            // Remove o item do DataSet da base de dados local para não ser atualizado pela participativa
                            objUpdateDataSetDB.Tables[0].Rows.Remove(objDataRowFind[0]);
                        }

                        // Da um tempo para respirar
                        Thread.Sleep(50);
                    }

                    //pergunta se precisa saltar fora
                    if (mobjUpdateInfoForm.Cancel == true)
                    {
                        // Cancellation is checked only between pages, so the current page is
                        // always finished first.
                        mobjUpdateInfoForm.SetMessage("A atualização foi finalizada prematuramente");
                        mobjUpdateInfoForm.DisposeTimer(new TimeSpan(0, 0, 5));
                        mobjUpdateInfoForm = null;
                        mblnIsRunning = false;
                        return;
                    }

                    // Recupera novamente a lista de registros
                    // Atenção: Essa recuperação levará em conta somente os registros ainda não atualizados.
                    // Fazemos isso porquê dentro do loop removemos os itens atualizados, diminuindo a lista
                    objUpdateDataSetWS = objWebService.GetMedicineList(progressCounter, 10, 0);
                }
            }
            catch (Exception Err)
            {
                Err.ToString();
                // Atualiza informação na tela
                mobjUpdateInfoForm.SetMessage("Ocorreu um erro na atualização");
                blnError = true;
            }
            #endregion

            //confirma que atualizou
            if (blnError == false)
            {
                mobjUpdateInfoForm.SetMessage("A atualização foi feita com sucesso");
            }

            // inicia timers
            mobjUpdateInfoForm.DisposeTimer(new TimeSpan(0, 0, 5));

            // Limpa objeto
            mobjUpdateInfoForm = null;

            mblnIsRunning = false;
        }
    }
}
