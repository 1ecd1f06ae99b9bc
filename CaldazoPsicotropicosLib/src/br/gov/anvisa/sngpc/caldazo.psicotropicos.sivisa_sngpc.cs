namespace Caldazo.Psicotropicos.Lib.br.gov.anvisa.sngpc {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
    public delegate void ValidarUsuarioCompletedEventHandler(object sender, ValidarUsuarioCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
    public delegate void EnviaArquivoSNGPCCompletedEventHandler(object sender, EnviaArquivoSNGPCCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1434")]
    public delegate void ConsultaDadosArquivoSNGPCCompletedEventHandler(object sender, ConsultaDadosArquivoSNGPCCompletedEventArgs e);
}
