namespace SROMasivo.SROService {
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetEsquemas", WrapperNamespace="https://sro.uif.gob.ar/SROMasivoService", IsWrapped=true)]
    public class GetEsquemasRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService")]
        public SROMasivo.SROService.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService", Order=0)]
        public string version;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService", Order=1)]
        public string idSujeto;
        
        public GetEsquemasRequest() {
        }
        
        public GetEsquemasRequest(SROMasivo.SROService.AuthenticationHeader AuthenticationHeader, string version, string idSujeto) {
            this.AuthenticationHeader = AuthenticationHeader;
            this.version = version;
            this.idSujeto = idSujeto;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetEsquemasResponse", WrapperNamespace="https://sro.uif.gob.ar/SROMasivoService", IsWrapped=true)]
    public class GetEsquemasResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService")]
        public SROMasivo.SROService.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService", Order=0)]
        public SROMasivo.SROService.ResponseGetEsquemas[] GetEsquemasResult;
        
        public GetEsquemasResponse() {
        }
        
        public GetEsquemasResponse(SROMasivo.SROService.AuthenticationHeader AuthenticationHeader, SROMasivo.SROService.ResponseGetEsquemas[] GetEsquemasResult) {
            this.AuthenticationHeader = AuthenticationHeader;
            this.GetEsquemasResult = GetEsquemasResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ReportarOperacion", WrapperNamespace="https://sro.uif.gob.ar/SROMasivoService", IsWrapped=true)]
    public class ReportarOperacionRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService")]
        public SROMasivo.SROService.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService", Order=0)]
        public string version;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService", Order=1)]
        public int Tipo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService", Order=2)]
        public string xmlOperacion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService", Order=3)]
        public string idSujeto;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService", Order=4)]
        public string idOficial;
        
        public ReportarOperacionRequest() {
        }
        
        public ReportarOperacionRequest(SROMasivo.SROService.AuthenticationHeader AuthenticationHeader, string version, int Tipo, string xmlOperacion, string idSujeto, string idOficial) {
            this.AuthenticationHeader = AuthenticationHeader;
            this.version = version;
            this.Tipo = Tipo;
            this.xmlOperacion = xmlOperacion;
            this.idSujeto = idSujeto;
            this.idOficial = idOficial;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ReportarOperacionResponse", WrapperNamespace="https://sro.uif.gob.ar/SROMasivoService", IsWrapped=true)]
    public class ReportarOperacionResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService")]
        public SROMasivo.SROService.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService", Order=0)]
        public SROMasivo.SROService.ResponseReportarOperacion ReportarOperacionResult;
        
        public ReportarOperacionResponse() {
        }
        
        public ReportarOperacionResponse(SROMasivo.SROService.AuthenticationHeader AuthenticationHeader, SROMasivo.SROService.ResponseReportarOperacion ReportarOperacionResult) {
            this.AuthenticationHeader = AuthenticationHeader;
            this.ReportarOperacionResult = ReportarOperacionResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetListas", WrapperNamespace="https://sro.uif.gob.ar/SROMasivoService", IsWrapped=true)]
    public class GetListasRequest {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService")]
        public SROMasivo.SROService.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService", Order=0)]
        public string version;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService", Order=1)]
        public string idSujeto;
        
        public GetListasRequest() {
        }
        
        public GetListasRequest(SROMasivo.SROService.AuthenticationHeader AuthenticationHeader, string version, string idSujeto) {
            this.AuthenticationHeader = AuthenticationHeader;
            this.version = version;
            this.idSujeto = idSujeto;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService")]
    public partial class AuthenticationHeader {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Token { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService")]
    public partial class ResponseValidarUsuario {
        
        public string IdSujeto { get; set; }
        
        public string IdOficial { get; set; }
        
        public string Denominacion { get; set; }
        
        public string Token { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService")]
    public partial class ResponseGetEsquemas {
        
        public int IdTipoOperacion { get; set; }
        
        public string Nombre { get; set; }
        
        public string Esquema { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService")]
    public partial class ResponseReportarOperacion {
        
        public string NroControl { get; set; }
        
        public string Error { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService")]
    public partial class ResponseEnviarArchivos {
        
        public string FileName { get; set; }
        
        public byte[] Value { get; set; }
        
        public long Size { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService")]
    public partial class ResponseGetListas {
        
        public string Nombre { get; set; }
        
        public SROMasivo.SROService.ItemCustom[] Items { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService")]
    public partial class ItemCustom {
        
        public string Value { get; set; }
        
        public string ValueRelation { get; set; }
    }
}
