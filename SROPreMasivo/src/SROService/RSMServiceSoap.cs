using System.CodeDom.Compiler;
using System.ServiceModel;
using SROMasivo.SROService;

namespace SROPreMasivo.SROService
{
    [ServiceContractAttribute(Namespace = "https://reports.example/SROMasivoService", ConfigurationName = "SROService.RSMServiceSoap")]
    [GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface RSMServiceSoap
    {
        [XmlSerializerFormatAttribute()]
        [OperationContractAttribute(Action = "https://reports.example/SROMasivoService/ValidarUsuario", ReplyAction = "*")]
        ResponseValidarUsuario[] ValidarUsuario(string cuit, string password, string version, bool conCaptcha);

        [XmlSerializerFormatAttribute()]
        [OperationContractAttribute(Action = "https://reports.example/SROMasivoService/GetEsquemas", ReplyAction = "*")]
        GetEsquemasResponse GetEsquemas(GetEsquemasRequest request);

        [XmlSerializerFormatAttribute()]
        [OperationContractAttribute(Action = "https://reports.example/SROMasivoService/ReportarOperacion", ReplyAction = "*")]
        ReportarOperacionResponse ReportarOperacion(ReportarOperacionRequest request);

        [OperationContractAttribute(Action = "https://reports.example/SROMasivoService/GetSROMVersion", ReplyAction = "*")]
        [XmlSerializerFormatAttribute()]
        string GetSROMVersion();

        [XmlSerializerFormatAttribute()]
        [OperationContractAttribute(Action = "https://reports.example/SROMasivoService/UpdateSROM", ReplyAction = "*")]
        ResponseEnviarArchivos[] UpdateSROM();
    }
}
