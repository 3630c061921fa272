using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using SROMasivo.SROService;

namespace SROPreMasivo.SROService
{
    [MessageContract(WrapperName = "GetEsquemas", WrapperNamespace = "https://reports.example/SROMasivoService", IsWrapped = true)]
    [GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class GetEsquemasRequest
    {
        [MessageHeaderAttribute(Namespace = "https://reports.example/SROMasivoService")]
        public AuthenticationHeader AuthenticationHeader;

        [MessageBodyMemberAttribute(Namespace = "https://reports.example/SROMasivoService", Order = 0)]
        public string version;

        [MessageBodyMemberAttribute(Namespace = "https://reports.example/SROMasivoService", Order = 1)]
        public string idSujeto;

        public GetEsquemasRequest()
        {
        }

        public GetEsquemasRequest(AuthenticationHeader AuthenticationHeader, string version, string idSujeto)
        {
            this.AuthenticationHeader = AuthenticationHeader;
            this.version = version;
            this.idSujeto = idSujeto;
        }
    }

    [MessageContract(WrapperName = "GetEsquemasResponse", WrapperNamespace = "https://reports.example/SROMasivoService", IsWrapped = true)]
    [GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class GetEsquemasResponse
    {
        [MessageHeaderAttribute(Namespace = "https://reports.example/SROMasivoService")]
        public AuthenticationHeader AuthenticationHeader;

        [MessageBodyMemberAttribute(Namespace = "https://reports.example/SROMasivoService", Order = 0)]
        public ResponseGetEsquemas[] GetEsquemasResult;

        public GetEsquemasResponse()
        {
        }

        public GetEsquemasResponse(AuthenticationHeader AuthenticationHeader, ResponseGetEsquemas[] GetEsquemasResult)
        {
            this.AuthenticationHeader = AuthenticationHeader;
            this.GetEsquemasResult = GetEsquemasResult;
        }
    }

    [MessageContract(WrapperName = "ReportarOperacion", WrapperNamespace = "https://reports.example/SROMasivoService", IsWrapped = true)]
    [GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class ReportarOperacionRequest
    {
        [MessageHeaderAttribute(Namespace = "https://reports.example/SROMasivoService")]
        public AuthenticationHeader AuthenticationHeader;

        [MessageBodyMemberAttribute(Namespace = "https://reports.example/SROMasivoService", Order = 0)]
        public string version;

        [MessageBodyMemberAttribute(Namespace = "https://reports.example/SROMasivoService", Order = 1)]
        public int Tipo;

        [MessageBodyMemberAttribute(Namespace = "https://reports.example/SROMasivoService", Order = 2)]
        public string xmlOperacion;

        [MessageBodyMemberAttribute(Namespace = "https://reports.example/SROMasivoService", Order = 3)]
        public string idSujeto;

        [MessageBodyMemberAttribute(Namespace = "https://reports.example/SROMasivoService", Order = 4)]
        public string idOficial;

        public ReportarOperacionRequest()
        {
        }

        public ReportarOperacionRequest(AuthenticationHeader AuthenticationHeader, string version, int Tipo, string xmlOperacion, string idSujeto, string idOficial)
        {
            this.AuthenticationHeader = AuthenticationHeader;
            this.version = version;
            this.Tipo = Tipo;
            this.xmlOperacion = xmlOperacion;
            this.idSujeto = idSujeto;
            this.idOficial = idOficial;
        }
    }

    [MessageContract(WrapperName = "ReportarOperacionResponse", WrapperNamespace = "https://reports.example/SROMasivoService", IsWrapped = true)]
    [GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class ReportarOperacionResponse
    {
        [MessageHeaderAttribute(Namespace = "https://reports.example/SROMasivoService")]
        public AuthenticationHeader AuthenticationHeader;

        [MessageBodyMemberAttribute(Namespace = "https://reports.example/SROMasivoService", Order = 0)]
        public ResponseReportarOperacion ReportarOperacionResult;

        public ReportarOperacionResponse()
        {
        }

        public ReportarOperacionResponse(AuthenticationHeader AuthenticationHeader, ResponseReportarOperacion ReportarOperacionResult)
        {
            this.AuthenticationHeader = AuthenticationHeader;
            this.ReportarOperacionResult = ReportarOperacionResult;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class RSMServiceSoapClient : ClientBase<RSMServiceSoap>, RSMServiceSoap
    {
        public RSMServiceSoapClient()
        {
        }
        public RSMServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        public RSMServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        public RSMServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        public RSMServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        public ResponseValidarUsuario[] ValidarUsuario(string cuit, string password, string version, bool conCaptcha)
        {
            return this.Channel.ValidarUsuario(cuit, password, version, conCaptcha);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        GetEsquemasResponse RSMServiceSoap.GetEsquemas(GetEsquemasRequest request)
        {
            return base.Channel.GetEsquemas(request);
        }

        public ResponseGetEsquemas[] GetEsquemas(ref AuthenticationHeader AuthenticationHeader, string version, string idSujeto)
        {
            GetEsquemasRequest inValue = new GetEsquemasRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.version = version;
            inValue.idSujeto = idSujeto;
            GetEsquemasResponse retVal = ((RSMServiceSoap)(this)).GetEsquemas(inValue);
            AuthenticationHeader = retVal.AuthenticationHeader;
            return retVal.GetEsquemasResult;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        ReportarOperacionResponse RSMServiceSoap.ReportarOperacion(ReportarOperacionRequest request)
        {
            return base.Channel.ReportarOperacion(request);
        }

        public ResponseReportarOperacion ReportarOperacion(ref AuthenticationHeader AuthenticationHeader, string version, int Tipo, string xmlOperacion, string idSujeto, string idOficial)
        {
            ReportarOperacionRequest inValue = new ReportarOperacionRequest();
            inValue.AuthenticationHeader = AuthenticationHeader;
            inValue.version = version;
            inValue.Tipo = Tipo;
            inValue.xmlOperacion = xmlOperacion;
            inValue.idSujeto = idSujeto;
            inValue.idOficial = idOficial;
            ReportarOperacionResponse retVal = ((RSMServiceSoap)(this)).ReportarOperacion(inValue);
            AuthenticationHeader = retVal.AuthenticationHeader;
            return retVal.ReportarOperacionResult;
        }

        public string GetSROMVersion()
        {
            return base.Channel.GetSROMVersion();
        }

        public ResponseEnviarArchivos[] UpdateSROM()
        {
            return base.Channel.UpdateSROM();
        }
    }
}
