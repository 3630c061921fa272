namespace SROMasivo.SROService {
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetListasResponse", WrapperNamespace="https://sro.uif.gob.ar/SROMasivoService", IsWrapped=true)]
    public class GetListasResponse {
        [System.ServiceModel.MessageHeaderAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService")]
        public SROMasivo.SROService.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService", Order=0)]
        public SROMasivo.SROService.ResponseGetListas[] GetListasResult;
        
        public GetListasResponse() {
        }
        
        public GetListasResponse(SROMasivo.SROService.AuthenticationHeader AuthenticationHeader, SROMasivo.SROService.ResponseGetListas[] GetListasResult) {
            this.AuthenticationHeader = AuthenticationHeader;
            this.GetListasResult = GetListasResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="https://sro.uif.gob.ar/SROMasivoService", ConfigurationName="SROService.RSMServiceSoap")]
    public interface RSMServiceSoap {
        
        // CODEGEN: La operación ValidarUsuario difiere de las demás y también será definida por el contrato para poder controlar las clases de comunicación, los valores de encabezado y el estilo de mensaje.
        [System.ServiceModel.OperationContractAttribute(Action="https://sro.uif.gob.ar/SROMasivoService/ValidarUsuario", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SROMasivo.SROService.ResponseValidarUsuario[] ValidarUsuario(string cuit, string password, string version, bool conCaptcha);
        
        // CODEGEN: La operación GetEsquemas difiere de las demás y también será definida por el contrato para poder controlar las clases de comunicación, los valores de encabezado y el estilo de mensaje.
        [System.ServiceModel.OperationContractAttribute(Action="https://sro.uif.gob.ar/SROMasivoService/GetEsquemas", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetEsquemasResponse GetEsquemas(GetEsquemasRequest request);
        
        // CODEGEN: La operación ReportarOperacion difiere de las demás y también será definida por el contrato para poder controlar las clases de comunicación, los valores de encabezado y el estilo de mensaje.
        [System.ServiceModel.OperationContractAttribute(Action="https://sro.uif.gob.ar/SROMasivoService/ReportarOperacion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ReportarOperacionResponse ReportarOperacion(ReportarOperacionRequest request);
        
        // CODEGEN: La operación GetSROMVersion difiere de las demás y también será definida por el contrato para poder controlar las clases de comunicación, los valores de encabezado y el estilo de mensaje.
        [System.ServiceModel.OperationContractAttribute(Action="https://sro.uif.gob.ar/SROMasivoService/GetSROMVersion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetSROMVersion();
        
        // CODEGEN: La operación UpdateSROM difiere de las demás y también será definida por el contrato para poder controlar las clases de comunicación, los valores de encabezado y el estilo de mensaje.
        [System.ServiceModel.OperationContractAttribute(Action="https://sro.uif.gob.ar/SROMasivoService/UpdateSROM", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ResponseEnviarArchivos[] UpdateSROM();
        
        // CODEGEN: La operación GetListas difiere de las demás y también será definida por el contrato para poder controlar las clases de comunicación, los valores de encabezado y el estilo de mensaje.
        [System.ServiceModel.OperationContractAttribute(Action="https://sro.uif.gob.ar/SROMasivoService/GetListas", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetListasResponse GetListas(GetListasRequest request);
    }
}
