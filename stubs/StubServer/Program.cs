// Stand-in for the servers that the suite talks to and that can't be had here: the geolocation
// service, the token generator and the reporting service (SOAP 1.1). It listens on 127.0.0.1 on
// the port given as its first argument and does the real work from its data folder.
// Usage: StubServer.exe <port> <dataFolder> <updateFolder>
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace StubServer
{
    static class Program
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static string data, update;
        static readonly Dictionary<string, string[]> sessions = new Dictionary<string, string[]>();
        static readonly List<string> reportadas = new List<string>();

        static void Main(string[] args)
        {
            data = args[1];
            update = args[2];
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("StubServer listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string path = ctx.Request.Url.AbsolutePath;
                int status = 200;
                string answer, type = "text/xml; charset=utf-8";
                try
                {
                    if (path.StartsWith("/location/"))
                        answer = Location(path.Substring("/location/".Length));
                    else if (path == "/token")
                    {
                        answer = Token(body);
                        type = "application/json; charset=utf-8";
                    }
                    else
                        answer = Service(body, ref status);
                }
                catch (Exception ex)
                {
                    status = 500;
                    answer = Fault(ex.Message);
                }
                Console.WriteLine(ctx.Request.HttpMethod + " " + path + " -> " + status);
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        static IEnumerable<string[]> Table(string file)
        {
            return File.ReadAllLines(Path.Combine(data, file), Encoding.UTF8)
                .Where(l => l.Trim() != "" && !l.StartsWith("#")).Select(l => l.Split(';'));
        }

        // Geolocation: locations.txt holds "ip;latitude;longitude".
        static string Location(string ip)
        {
            string[] row = Table("locations.txt").FirstOrDefault(r => r[0] == ip);
            var resp = new XElement("Response", new XElement("Status", row == null ? "NOT_FOUND" : "OK"));
            if (row != null)
                resp.Add(new XElement("Latitude", row[1]), new XElement("Longitude", row[2]));
            return resp.ToString();
        }

        // Token generator: token.txt holds "application;secret;minutes of validity".
        static string Token(string body)
        {
            var json = new JavaScriptSerializer();
            var request = json.Deserialize<Dictionary<string, string>>(body);
            string[] app = Table("token.txt").First();
            if (request["Aplication"] != app[0] || request["Secret"] != app[1])
                return json.Serialize(new { error = "Aplicación o secreto inválido" });
            return json.Serialize(new
            {
                token = Guid.NewGuid().ToString("N"),
                expires = DateTime.UtcNow.AddMinutes(int.Parse(app[2])).ToString("yyyy-MM-ddTHH:mm:ssZ")
            });
        }

        static string Fault(string message)
        {
            return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", new XElement(Soap + "Fault",
                new XElement("faultcode", "soap:Client"), new XElement("faultstring", message)))).ToString();
        }

        // Reporting service: the body's first element names the operation; the answer uses the
        // namespace that the request used.
        static string Service(string body, ref int status)
        {
            XElement envelope = XElement.Parse(body);
            XElement op = envelope.Element(Soap + "Body").Elements().First();
            XNamespace ns = op.Name.Namespace;
            XElement header = envelope.Element(Soap + "Header")?.Element(ns + "AuthenticationHeader");
            Func<string, string> arg = n => (string)op.Element(ns + n);
            string name = op.Name.LocalName;
            object result;
            Console.WriteLine(name);
            switch (name)
            {
                case "ValidarUsuario":
                    result = Table("usuarios.txt").Where(u => u[0] == arg("cuit") && u[1] == arg("password")).Select(u =>
                    {
                        string token = Guid.NewGuid().ToString("N");
                        sessions[token] = u;
                        return Item(ns, "ResponseValidarUsuario", "IdSujeto", u[2], "IdOficial", u[3], "Denominacion", u[4], "Token", token);
                    }).ToList();
                    break;
                case "GetSROMVersion":
                    result = FileVersionInfo.GetVersionInfo(Path.Combine(update, "SROMasivo.exe")).ProductVersion;
                    break;
                case "UpdateSROM":
                    string root = Path.GetFullPath(update).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    result = Directory.GetFiles(root, "*", SearchOption.AllDirectories).Select(f =>
                    {
                        byte[] bytes = File.ReadAllBytes(f);
                        return Item(ns, "ResponseEnviarArchivos", "FileName", f.Substring(root.Length),
                            "Value", Convert.ToBase64String(bytes), "Size", bytes.Length);
                    }).ToList();
                    break;
                default:
                    string[] user;
                    string token = (string)header?.Element(ns + "Token");
                    if (token == null || !sessions.TryGetValue(token, out user) || user[2] != arg("idSujeto"))
                    {
                        status = 500;
                        return Fault("Usuario no autenticado");
                    }
                    if (name == "GetEsquemas")
                        result = Directory.GetFiles(Path.Combine(data, "esquemas"), "*.xsd").OrderBy(f => f).Select(f =>
                        {
                            string[] id = Path.GetFileNameWithoutExtension(f).Split(new[] { '_' }, 2);
                            return Item(ns, "ResponseGetEsquemas", "IdTipoOperacion", id[0], "Nombre", id[1], "Esquema", File.ReadAllText(f));
                        }).ToList();
                    else if (name == "GetListas")
                        result = Table("listas.txt").GroupBy(r => r[0]).Select(g => Item(ns, "ResponseGetListas", "Nombre", g.Key,
                            "Items", g.Select(r => Item(ns, "ItemCustom", "Value", r[1], "ValueRelation", r.Length > 2 ? r[2] : null)))).ToList();
                    else if (name == "ReportarOperacion")
                        result = Reportar(ns, arg("Tipo"), arg("xmlOperacion")).Elements();
                    else
                        throw new Exception("Operación desconocida: " + name);
                    break;
            }
            var envelopeOut = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap));
            if (header != null)
                envelopeOut.Add(new XElement(Soap + "Header", header));
            envelopeOut.Add(new XElement(Soap + "Body", new XElement(ns + (name + "Response"), new XElement(ns + (name + "Result"), result))));
            return envelopeOut.ToString(SaveOptions.DisableFormatting);
        }

        static XElement Item(XNamespace ns, string type, params object[] fields)
        {
            var item = new XElement(ns + type);
            for (int i = 0; i < fields.Length; i += 2)
                if (fields[i + 1] != null)
                    item.Add(new XElement(ns + (string)fields[i], fields[i + 1]));
            return item;
        }

        // Validates the operation against the schema of its type; a valid one is stored and gets
        // the next control number.
        static XElement Reportar(XNamespace ns, string tipo, string xml)
        {
            string schema = Directory.GetFiles(Path.Combine(data, "esquemas"), tipo + "_*.xsd").FirstOrDefault();
            if (schema == null)
                return Item(ns, "r", "Error", "Tipo de operación inexistente: " + tipo);
            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
            settings.Schemas.Add(XmlSchema.Read(new StringReader(File.ReadAllText(schema)), null));
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
                    while (reader.Read()) { }
            }
            catch (XmlSchemaException ex)
            {
                return Item(ns, "r", "Error", ex.Message);
            }
            reportadas.Add(xml);
            return Item(ns, "r", "NroControl", reportadas.Count.ToString());
        }
    }
}
