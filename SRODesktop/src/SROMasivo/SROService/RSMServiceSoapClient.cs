using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Permissions;
using System.ServiceModel;

namespace SROMasivo.SROService {
  [DebuggerStepThrough()]
  [GeneratedCode("System.ServiceModel", "4.0.0.0")]
  public class RSMServiceSoapClient : ClientBase<RSMServiceSoap>, RSMServiceSoap {
    
    public RSMServiceSoapClient() {
    }
    
    public RSMServiceSoapClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public RSMServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public RSMServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public RSMServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }

    public ResponseValidarUsuario[] ValidarUsuario(string cuit, string password, string version, bool conCaptcha) {
      return base.Channel.ValidarUsuario(cuit, password, version, conCaptcha);
    }
    
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    GetEsquemasResponse RSMServiceSoap.GetEsquemas(GetEsquemasRequest request) {
      return base.Channel.GetEsquemas(request);
    }
    
    public ResponseGetEsquemas[] GetEsquemas(ref AuthenticationHeader AuthenticationHeader, string version, string idSujeto) {
      GetEsquemasRequest inValue = new GetEsquemasRequest();
      inValue.AuthenticationHeader = AuthenticationHeader;
      inValue.version = version;
      inValue.idSujeto = idSujeto;
      GetEsquemasResponse retVal = ((RSMServiceSoap)(this)).GetEsquemas(inValue);
      AuthenticationHeader = retVal.AuthenticationHeader;
      return retVal.GetEsquemasResult;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    ReportarOperacionResponse RSMServiceSoap.ReportarOperacion(ReportarOperacionRequest request) {
      return base.Channel.ReportarOperacion(request);
    }
    
    public ResponseReportarOperacion ReportarOperacion(
                ref AuthenticationHeader AuthenticationHeader, 
                string version, 
                int Tipo, 
                string xmlOperacion, 
                string idSujeto, 
                string idOficial) {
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

    public string GetSROMVersion() {
      return base.Channel.GetSROMVersion();
    }

    public ResponseEnviarArchivos[] UpdateSROM() {
      return base.Channel.UpdateSROM();
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    GetListasResponse RSMServiceSoap.GetListas(GetListasRequest request) {
      return base.Channel.GetListas(request);
    }
    
    public ResponseGetListas[] GetListas(
                ref AuthenticationHeader AuthenticationHeader, 
                string version, 
                string idSujeto) {
      GetListasRequest inValue = new GetListasRequest();
      inValue.AuthenticationHeader = AuthenticationHeader;
      inValue.version = version;
      inValue.idSujeto = idSujeto;
      GetListasResponse retVal = ((RSMServiceSoap)(this)).GetListas(inValue);
      AuthenticationHeader = retVal.AuthenticationHeader;
      return retVal.GetListasResult;
    }
  }
}
