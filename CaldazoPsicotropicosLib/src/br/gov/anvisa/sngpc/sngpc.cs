namespace Caldazo.Psicotropicos.Lib.br.gov.anvisa.sngpc {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="sngpcSoap", Namespace="http://tempuri.org/")]
    public partial class sngpc : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ValidarUsuarioOperationCompleted;
        
        private System.Threading.SendOrPostCallback EnviaArquivoSNGPCOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConsultaDadosArquivoSNGPCOperationCompleted;
        
        /// <remarks/>
        public sngpc() {
            this.Url = global::Caldazo.Psicotropicos.Lib.Properties.Settings.Default.PsicoLib_br_gov_anvisa_sngpc_sngpc;
        }
        
        /// <remarks/>
        public event ValidarUsuarioCompletedEventHandler ValidarUsuarioCompleted;
        
        /// <remarks/>
        public event EnviaArquivoSNGPCCompletedEventHandler EnviaArquivoSNGPCCompleted;
        
        /// <remarks/>
        public event ConsultaDadosArquivoSNGPCCompletedEventHandler ConsultaDadosArquivoSNGPCCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ValidarUsuario", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ValidarUsuario(string email, string senha) {
            object[] results = this.Invoke("ValidarUsuario", new object[] {
                        email,
                        senha});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ValidarUsuarioAsync(string email, string senha) {
            this.ValidarUsuarioAsync(email, senha, null);
        }
        
        /// <remarks/>
        public void ValidarUsuarioAsync(string email, string senha, object userState) {
            if ((this.ValidarUsuarioOperationCompleted == null)) {
                this.ValidarUsuarioOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidarUsuarioOperationCompleted);
            }
            this.InvokeAsync("ValidarUsuario", new object[] {
                        email,
                        senha}, this.ValidarUsuarioOperationCompleted, userState);
        }
        
        private void OnValidarUsuarioOperationCompleted(object arg) {
            if ((this.ValidarUsuarioCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ValidarUsuarioCompleted(this, new ValidarUsuarioCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EnviaArquivoSNGPC", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EnviaArquivoSNGPC(string email, string senha, string xml, string hashMd5Hex) {
            object[] results = this.Invoke("EnviaArquivoSNGPC", new object[] {
                        email,
                        senha,
                        xml,
                        hashMd5Hex});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void EnviaArquivoSNGPCAsync(string email, string senha, string xml, string hashMd5Hex) {
            this.EnviaArquivoSNGPCAsync(email, senha, xml, hashMd5Hex, null);
        }
        
        /// <remarks/>
        public void EnviaArquivoSNGPCAsync(string email, string senha, string xml, string hashMd5Hex, object userState) {
            if ((this.EnviaArquivoSNGPCOperationCompleted == null)) {
                this.EnviaArquivoSNGPCOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEnviaArquivoSNGPCOperationCompleted);
            }
            this.InvokeAsync("EnviaArquivoSNGPC", new object[] {
                        email,
                        senha,
                        xml,
                        hashMd5Hex}, this.EnviaArquivoSNGPCOperationCompleted, userState);
        }
        
        private void OnEnviaArquivoSNGPCOperationCompleted(object arg) {
            if ((this.EnviaArquivoSNGPCCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EnviaArquivoSNGPCCompleted(this, new EnviaArquivoSNGPCCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ConsultaDadosArquivoSNGPC", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ConsultaDadosArquivoSNGPC(string email, string senha, string hashMd5Hex) {
            object[] results = this.Invoke("ConsultaDadosArquivoSNGPC", new object[] {
                        email,
                        senha,
                        hashMd5Hex});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ConsultaDadosArquivoSNGPCAsync(string email, string senha, string hashMd5Hex) {
            this.ConsultaDadosArquivoSNGPCAsync(email, senha, hashMd5Hex, null);
        }
        
        /// <remarks/>
        public void ConsultaDadosArquivoSNGPCAsync(string email, string senha, string hashMd5Hex, object userState) {
            if ((this.ConsultaDadosArquivoSNGPCOperationCompleted == null)) {
                this.ConsultaDadosArquivoSNGPCOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsultaDadosArquivoSNGPCOperationCompleted);
            }
            this.InvokeAsync("ConsultaDadosArquivoSNGPC", new object[] {
                        email,
                        senha,
                        hashMd5Hex}, this.ConsultaDadosArquivoSNGPCOperationCompleted, userState);
        }
        
        private void OnConsultaDadosArquivoSNGPCOperationCompleted(object arg) {
            if ((this.ConsultaDadosArquivoSNGPCCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsultaDadosArquivoSNGPCCompleted(this, new ConsultaDadosArquivoSNGPCCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    /// <summary>Os resultados de ValidarUsuario como os do serviço de homologação (mesmo Result); só o namespace muda.</summary>
    public class ValidarUsuarioCompletedEventArgs : global::Caldazo.Psicotropicos.Lib.br.gov.anvisa.homologacao.ValidarUsuarioCompletedEventArgs {
        internal ValidarUsuarioCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    /// <summary>Os resultados de EnviaArquivoSNGPC como os do serviço de homologação (mesmo Result); só o namespace muda.</summary>
    public class EnviaArquivoSNGPCCompletedEventArgs : global::Caldazo.Psicotropicos.Lib.br.gov.anvisa.homologacao.EnviaArquivoSNGPCCompletedEventArgs {
        internal EnviaArquivoSNGPCCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    /// <summary>Os resultados de ConsultaDadosArquivoSNGPC como os do serviço de homologação (mesmo Result); só o namespace muda.</summary>
    public class ConsultaDadosArquivoSNGPCCompletedEventArgs : global::Caldazo.Psicotropicos.Lib.br.gov.anvisa.homologacao.ConsultaDadosArquivoSNGPCCompletedEventArgs {
        internal ConsultaDadosArquivoSNGPCCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
}
