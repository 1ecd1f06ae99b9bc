namespace WinApp.Update {
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System;

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="UpdaterSoap", Namespace="http://tempuri.org/")]
public class Updater : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
    private System.Threading.SendOrPostCallback GetIgnoreListOperationCompleted;
    
    private System.Threading.SendOrPostCallback HaveUnconditionalUpdateOperationCompleted;
    
    private System.Threading.SendOrPostCallback GetLastVersionOperationCompleted;
    
    private bool useDefaultCredentialsSetExplicitly;

    protected override System.Net.WebRequest GetWebRequest(Uri uri) {
        System.Net.HttpWebRequest httpWebRequest = (System.Net.HttpWebRequest)base.GetWebRequest(uri);
        Caldazo.Psicotropicos.Lib.Net.HttpWebRequestConfigurator.ConfigureHttpWebRequest(httpWebRequest);
        return httpWebRequest;
    }
    
    /// <remarks/>
    public Updater() {
        this.Url = Properties.Settings.Default.WinApp_Update_Updater;
        if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
            this.UseDefaultCredentials = true;
            this.useDefaultCredentialsSetExplicitly = false;
        }
        else {
            this.useDefaultCredentialsSetExplicitly = true;
        }
    }
    
    public new string Url {
        get {
            return base.Url;
        }
        set {
            if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                        && (this.useDefaultCredentialsSetExplicitly == false)) 
                        && (this.IsLocalFileSystemWebService(value) == false))) {
                base.UseDefaultCredentials = false;
            }
            base.Url = value;
        }
    }
    
    public new bool UseDefaultCredentials {
        get {
            return base.UseDefaultCredentials;
        }
        set {
            base.UseDefaultCredentials = value;
            this.useDefaultCredentialsSetExplicitly = true;
        }
    }
    
    /// <remarks/>
    public event GetIgnoreListCompletedEventHandler GetIgnoreListCompleted;
    
    /// <remarks/>
    public event HaveUnconditionalUpdateCompletedEventHandler HaveUnconditionalUpdateCompleted;
    
    /// <remarks/>
    public event GetLastVersionCompletedEventHandler GetLastVersionCompleted;
    
    /// <remarks/>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetIgnoreList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string[] GetIgnoreList(string appNamespace, string infoKey) {
        object[] results = this.Invoke("GetIgnoreList", new object[] {
                    appNamespace,
                    infoKey});
        return ((string[])(results[0]));
    }
    
    /// <remarks/>
    public void GetIgnoreListAsync(string appNamespace, string infoKey) {
        this.GetIgnoreListAsync(appNamespace, infoKey, null);
    }
    
    /// <remarks/>
    public void GetIgnoreListAsync(string appNamespace, string infoKey, object userState) {
        if ((this.GetIgnoreListOperationCompleted == null)) {
            this.GetIgnoreListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetIgnoreListOperationCompleted);
        }
        this.InvokeAsync("GetIgnoreList", new object[] {
                    appNamespace,
                    infoKey}, this.GetIgnoreListOperationCompleted, userState);
    }
    
    private void OnGetIgnoreListOperationCompleted(object arg) {
        if ((this.GetIgnoreListCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.GetIgnoreListCompleted(this, new GetIgnoreListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <remarks/>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/HaveUnconditionalUpdate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool HaveUnconditionalUpdate(string appNamespace, string infoKey) {
        object[] results = this.Invoke("HaveUnconditionalUpdate", new object[] {
                    appNamespace,
                    infoKey});
        return ((bool)(results[0]));
    }
    
    /// <remarks/>
    public void HaveUnconditionalUpdateAsync(string appNamespace, string infoKey) {
        this.HaveUnconditionalUpdateAsync(appNamespace, infoKey, null);
    }
    
    /// <remarks/>
    public void HaveUnconditionalUpdateAsync(string appNamespace, string infoKey, object userState) {
        if ((this.HaveUnconditionalUpdateOperationCompleted == null)) {
            this.HaveUnconditionalUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHaveUnconditionalUpdateOperationCompleted);
        }
        this.InvokeAsync("HaveUnconditionalUpdate", new object[] {
                    appNamespace,
                    infoKey}, this.HaveUnconditionalUpdateOperationCompleted, userState);
    }
    
    private void OnHaveUnconditionalUpdateOperationCompleted(object arg) {
        if ((this.HaveUnconditionalUpdateCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.HaveUnconditionalUpdateCompleted(this, new HaveUnconditionalUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <remarks/>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetLastVersion", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string GetLastVersion(string appNamespace, string infoKey) {
        object[] results = this.Invoke("GetLastVersion", new object[] {
                    appNamespace,
                    infoKey});
        return ((string)(results[0]));
    }
    
    /// <remarks/>
    public void GetLastVersionAsync(string appNamespace, string infoKey) {
        this.GetLastVersionAsync(appNamespace, infoKey, null);
    }
    
    /// <remarks/>
    public void GetLastVersionAsync(string appNamespace, string infoKey, object userState) {
        if ((this.GetLastVersionOperationCompleted == null)) {
            this.GetLastVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastVersionOperationCompleted);
        }
        this.InvokeAsync("GetLastVersion", new object[] {
                    appNamespace,
                    infoKey}, this.GetLastVersionOperationCompleted, userState);
    }
    
    private void OnGetLastVersionOperationCompleted(object arg) {
        if ((this.GetLastVersionCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.GetLastVersionCompleted(this, new GetLastVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <remarks/>
    public new void CancelAsync(object userState) {
        base.CancelAsync(userState);
    }
    
    private bool IsLocalFileSystemWebService(string url) {
        if (((url == null) 
                    || (url == string.Empty))) {
            return false;
        }
        System.Uri wsUri = new System.Uri(url);
        if (((wsUri.Port >= 1024) 
                    && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
            return true;
        }
        return false;
    }
}
}
