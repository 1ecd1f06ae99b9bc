namespace Caldazo.Psicotropicos.Lib.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0" +
        ".0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://updates.example/webupdate/maintenance.asmx")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string PsicoLib_Maintenance_Maintenance {
            get {
                return ((string)(this["PsicoLib_Maintenance_Maintenance"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://sngpc.anvisa.gov.br/webservice/sngpc.asmx")]
        public string PsicoLib_br_gov_anvisa_sngpc_sngpc {
            get {
                return ((string)(this["PsicoLib_br_gov_anvisa_sngpc_sngpc"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://homologacao.anvisa.gov.br/sngpc/webservice/sngpc.asmx")]
        public string PsicoLib_br_gov_anvisa_homologacao_sngpc {
            get {
                return ((string)(this["PsicoLib_br_gov_anvisa_homologacao_sngpc"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("smtp.support.example")]
        public string PsicoLib_SupportSmtpHost {
            get {
                return ((string)(this["PsicoLib_SupportSmtpHost"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        public int PsicoLib_SupportSmtpPort {
            get {
                return ((int)(this["PsicoLib_SupportSmtpPort"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<SMTP_PASSWORD>")]
        public string PsicoLib_SupportSmtpPassword {
            get {
                return ((string)(this["PsicoLib_SupportSmtpPassword"]));
            }
        }
    }
}
