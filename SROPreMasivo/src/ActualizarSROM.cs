/*
 * Launcher that keeps SROMasivo.exe current before starting it. When the form loads it shows a
 * small "starting" panel and moves the work to a background thread, which touches controls only
 * through Invoke. That thread reads proxy settings from SROMasivo.exe.config, asks the SOAP
 * service for the current version and compares it with the local executable's ProductVersion. If
 * the versions match, it starts the program and exits. Otherwise it downloads the files, checks
 * each size, writes them to the temp folder, backs up the files they replace, copies them in and
 * cleans up, restoring the backups on failure. Each service call opens its own client in the
 * shared field and closes it afterwards.
 */
namespace SROPreMasivo
{
    using System;
    using System.IO;
    using System.Configuration;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.Net;
    using System.Xml;
    using System.ServiceModel;
    using System.Threading;
    using System.Drawing;
    using SL;


    public partial class ActualizarSROM : System.Windows.Forms.Form
    {
        #region Variables Privadas

        /// <summary>
        /// Holds the client created by the latest OpenConnection. It is replaced on every call, and
        /// each caller closes it right after its single request.
        /// </summary>
        private SROMasivo.SROService.RSMServiceSoapClient ServiceClient = null;

        #endregion
        public ActualizarSROM()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Shrinks the form to 131x42, the size of pnlIniciando, before showing it. The version
        /// check and update then run on a separate STA thread so that network waits and the fixed
        /// pauses do not block this form's message loop.
        /// </summary>
        private void ActualizarSROM_Load(object sender, EventArgs e)
        {
            this.Width = 131;
            this.Height = 42;
            this.CenterToScreen();

            ThreadStart threadIniciar = new ThreadStart(IniciarSROMasivo);
            Thread trd = new Thread(threadIniciar);
            trd.SetApartmentState(ApartmentState.STA);
            trd.Start();
        }
        /// <summary>
        /// Runs on the worker thread. Any exception, including the wrapped proxy and connection
        /// messages, ends up in the one MessageBox below, and then the application exits.
        /// </summary>
        private void IniciarSROMasivo()
        {
            try
            {
                ShowProgressGifDelegate gifDelegate = new ShowProgressGifDelegate(MostrarIniciar);
                // With false, MostrarIniciar keeps only the small "Iniciando" panel visible.
                this.Invoke(gifDelegate, false, "");
                
                GetProxyInfo();

                this.OpenConnection();

                string versionSROMasivo = ServiceClient.GetSROMVersion();
                ServiceClient.Close();
                
                // An empty version from the service counts as a service failure and goes to the
                // catch block.
                if (versionSROMasivo != "")
                {
                    // This is a plain string inequality, so any difference triggers an update,
                    // whether the server version is older or newer. The path is relative, so it
                    // resolves against the current working directory.
                    if (FileVersionInfo.GetVersionInfo("SROMasivo.exe").ProductVersion != versionSROMasivo)
                    {
                        // With true, MostrarIniciar enlarges the form to 227x124, recenters it and
                        // swaps to the update panel with the progress bar.
                        this.Invoke(gifDelegate, true, "");
                        ActualizarSROMasivo();
                        
                    }
                    else
                    {                        
                        Process.Start("SROMasivo.exe", "LAUNCH_KEY_PLACEHOLDER");
                        Application.Exit();
                    }
                }
                else
                {
                    throw new Exception("Error del Servicio. Reintente más tarde por favor o contáctese al 5555-0100.");
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK);
                Application.Exit();
            }
        }
        /// <summary>
        /// Reads the other program's config file, not this launcher's own. Each "add" entry is
        /// matched by its key. An empty ProxyPort leaves the port at 0. An entry without key or
        /// value attributes throws inside the loop, and that error surfaces as the generic proxy
        /// message.
        /// </summary>
        private void GetProxyInfo()
        {
            try
            {

                string file = "SROMasivo.exe.config";
                XmlDocument doc = new XmlDocument();
                doc.Load(file);

                XmlNode root = doc.SelectSingleNode("configuration/appSettings");
                string proxyType = "";string proxyName = "";int proxyPort = 0; string proxyUser = ""; string proxyPass = ""; 

                foreach (XmlNode node in root.SelectNodes("add"))
                {
                    if (node.Attributes["key"].Value == "Proxy")
                        proxyType = node.Attributes["value"].Value;
                    if (node.Attributes["key"].Value == "ProxyName")
                        proxyName = node.Attributes["value"].Value;
                    if (node.Attributes["key"].Value == "ProxyPort" && node.Attributes["value"].Value != "")
                        proxyPort = int.Parse(node.Attributes["value"].Value);
                    if (node.Attributes["key"].Value == "ProxyUser")
                        proxyUser = node.Attributes["value"].Value;
                    if (node.Attributes["key"].Value == "ProxyPass")
                        proxyPass = node.Attributes["value"].Value;                    
                }

                // "Default" uses the system proxy, and "Manual" builds one from the name, port and
                // optional credentials. Any other value, including a missing Proxy key, disables
                // the proxy for all later WebRequest traffic in the process.
                if (proxyType == "Default")
                    WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();                
                else if (proxyType == "Manual")
                {
                    WebProxy proxy = new WebProxy(proxyName, proxyPort);
                    // Credentials are attached only when a user name is set. An empty password
                    // with a user is still sent.
                    if (proxyUser != "")
                        proxy.Credentials = new NetworkCredential(proxyUser, proxyPass);
                    WebRequest.DefaultWebProxy = proxy;
                }
                else
                    WebRequest.DefaultWebProxy = null;  
              
            }
            catch (Exception ex)
            {
                GestorErrores.RegistrarErrorUI(ex);
                throw new Exception("Error al cargar los datos del Servidor Proxy. Verifique los datos del mismo en la configuración del SROMasivo e intente nuevamente.");
            }
        }
        /// <summary>
        /// Called through Invoke with lblEstado text during the update. True hides the whole form
        /// just before SROMasivo.exe is started.
        /// </summary>
        private void MostrarActualizar(bool cerrarDialogo, string Estado)
        {
            if (cerrarDialogo)
                this.Hide();            
            lblEstado.Text = Estado;
        }
        private void MostrarIniciar(bool cerrarDialogo, string Estado)
        {
            if (cerrarDialogo)
            {
                this.Width = 227;
                this.Height = 124;
                this.CenterToScreen();                
                pnlIniciando.Visible = false;
                pnlActualizar.Visible = true;
            }
            else
            {
                pnlIniciando.Visible = true;
                pnlActualizar.Visible = false;
            }
        }
        /// <summary>
        /// Every file is written and size-checked in the temp folder before any installed file is
        /// touched, so a bad download fails without changing the installation. The Sleep calls add
        /// at least 17 seconds of fixed pauses so each status text stays readable.
        /// </summary>
        private void ActualizarSROMasivo()
        {
            SROMasivo.SROService.ResponseEnviarArchivos[] ArchivoTransferidos = null;
            try
            {

                ShowProgressGifDelegate gifDelegate = new ShowProgressGifDelegate(MostrarActualizar);
                this.Invoke(gifDelegate, new object[] { false, "Se ha encontrado una nueva actualización disponible" });
                System.Threading.Thread.Sleep(4000);
                this.Invoke(gifDelegate, new object[] { false, "Descargando Actualización..." });
                System.Threading.Thread.Sleep(5000);
                // Empties both the temp and backup folders, so the backups made later in this run
                // hold only the files this update replaces.
                LimpiarCarpetaTemp();
                this.OpenConnection();
                ArchivoTransferidos = ServiceClient.UpdateSROM();
                ServiceClient.Close();
                this.Invoke(gifDelegate, new object[] { false, "Instalando Actualización..." });
                System.Threading.Thread.Sleep(5000);
                foreach (SROMasivo.SROService.ResponseEnviarArchivos archivo in ArchivoTransferidos)
                    this.CreateFile(archivo.FileName, archivo.Value, archivo.Size);

                this.ReemplazarArchivos(ArchivoTransferidos);
                LimpiarCarpetaTemp();
                this.Invoke(gifDelegate, new object[] { false, "Abriendo SRO Masivo..." });
                System.Threading.Thread.Sleep(3000);
                this.Invoke(gifDelegate, new object[] { true, "" });                
                Process.Start("SROMasivo.exe", "LAUNCH_KEY_PLACEHOLDER");
                Application.Exit();

            }
            catch (Exception ex)
            {
                GestorErrores.RegistrarErrorUI(ex);
                try
                {
                    // If UpdateSROM itself failed, ArchivoTransferidos is still null and nothing
                    // is restored. If the restore or cleanup throws, its message replaces the
                    // original one shown to the user.
                    RestaurarArchivosActuales(ArchivoTransferidos);
                    LimpiarCarpetaTemp();
                }
                catch (Exception e) {
                    GestorErrores.RegistrarErrorUI(e);
                    ex = e;
                }
                MessageBox.Show(ex.Message, "ERROR");
                Application.Exit();
            }
        }        
        /// <summary>
        /// Copies back only the files that have a backup. A file that did not exist before the
        /// update has no backup, so it stays in place.
        /// </summary>
        private void RestaurarArchivosActuales(SROMasivo.SROService.ResponseEnviarArchivos[] ArchivoTransferidos)
        {
            if (ArchivoTransferidos != null)
            {
                foreach (SROMasivo.SROService.ResponseEnviarArchivos archivo in ArchivoTransferidos)
                {
                    string archivoBackUp = RutaDentroDeCarpeta(ConfigurationSettings.AppSettings["UpdateBackFolder"], archivo.FileName);
                    string archivoOriginal = RutaDentroDeCarpeta(Application.StartupPath, archivo.FileName);
                    if (new FileInfo(archivoBackUp).Exists)
                    {               
                        File.Copy(archivoBackUp, archivoOriginal, true);
                    }
                }
            }
        }
        /// <summary>
        /// Deletes the contents of both configured folders but keeps the folders themselves.
        /// </summary>
        private void LimpiarCarpetaTemp()
        {
            foreach (string prgDir in Directory.GetDirectories(ConfigurationSettings.AppSettings["UpdateTempFolder"]))
                Directory.Delete(prgDir, true);

            foreach (string dir in Directory.GetFiles(ConfigurationSettings.AppSettings["UpdateTempFolder"]))
                File.Delete(dir);

            foreach (string prgDir in Directory.GetDirectories(ConfigurationSettings.AppSettings["UpdateBackFolder"]))
                Directory.Delete(prgDir, true);

            foreach (string dir in Directory.GetFiles(ConfigurationSettings.AppSettings["UpdateBackFolder"]))
                File.Delete(dir);
        }
        /// <summary>
        /// For each file, it makes sure the target folder exists, because names may contain
        /// subfolders. It then copies any existing installed file to the backup folder before
        /// overwriting it with the temp copy.
        /// </summary>
        private void ReemplazarArchivos(SROMasivo.SROService.ResponseEnviarArchivos[] ArchivoTransferidos)
        {
            
            
            foreach (SROMasivo.SROService.ResponseEnviarArchivos archivo in ArchivoTransferidos)
            {
                string archivoTemp = RutaDentroDeCarpeta(ConfigurationSettings.AppSettings["UpdateTempFolder"], archivo.FileName);
                string archivoActual = RutaDentroDeCarpeta(Application.StartupPath, archivo.FileName);                
                string archivoBackUp = RutaDentroDeCarpeta(ConfigurationSettings.AppSettings["UpdateBackFolder"], archivo.FileName);

                FileInfo fi = new FileInfo(archivoActual);
                if (!fi.Directory.Exists)
                    fi.Directory.Create();

                if (File.Exists(archivoActual))
                {
                    fi = new FileInfo(archivoBackUp);
                    if (!fi.Directory.Exists)
                        fi.Directory.Create();
                    File.Copy(archivoActual, archivoBackUp, true);
                }
                File.Copy(archivoTemp , archivoActual, true);
            }
        }
        /// <summary>
        /// The byte array must match the declared size exactly. For example, 1024 received bytes
        /// with Size 1000 throws the integrity error. FileMode.Create overwrites a temp file of the
        /// same name.
        /// </summary>
        private void CreateFile(string fileName, byte[] value, long size)
        {
            try
            {
                MemoryStream ms = new MemoryStream(value);

                if (ms.Length != size)                
                    throw new Exception("Error de Integridad del archivo a actualizar: " + fileName);

                string rutaTemp = RutaDentroDeCarpeta(ConfigurationSettings.AppSettings["UpdateTempFolder"], fileName);
                FileInfo fi = new FileInfo(rutaTemp);
                if (!fi.Directory.Exists)
                    fi.Directory.Create();
                using (FileStream fileStream = new FileStream(rutaTemp, FileMode.Create))
                {
                    ms.WriteTo(fileStream);
                    ms.Close();
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Joins a folder and a relative name and rejects any result that leaves the folder. With
        /// base C:\Upd, "lib\a.dll" gives C:\Upd\lib\a.dll and is accepted, while "..\a.dll" gives
        /// C:\a.dll, which fails the prefix test and throws.
        /// </summary>
        private static string RutaDentroDeCarpeta(string carpetaBase, string nombreArchivo)
        {
            string baseCompleta = Path.GetFullPath(carpetaBase + Path.DirectorySeparatorChar);
            // The trailing separator keeps a sibling folder such as C:\Upd2 from passing the
            // prefix check for C:\Upd.
            if (!baseCompleta.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseCompleta += Path.DirectorySeparatorChar;
            string ruta = Path.GetFullPath(carpetaBase + Path.DirectorySeparatorChar + nombreArchivo);
            if (!ruta.StartsWith(baseCompleta, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Nombre de archivo de actualización no válido: " + nombreArchivo);
            return ruta;
        }
        private void OpenConnection()
        {
            try
            {
                ServiceClient = new SROMasivo.SROService.RSMServiceSoapClient();
                // This sets a process-wide callback that accepts a server certificate only when
                // there are no SSL policy errors at all.
                ServicePointManager.ServerCertificateValidationCallback = delegate(object obj, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
                {
                    return errors == System.Net.Security.SslPolicyErrors.None;
                };                
                ServiceClient.Open();
            }
            catch (Exception ex)
            {
                // Only this exact exception type becomes the connectivity message. Every other
                // failure, including subclasses, is rethrown unchanged.
                if (ex.GetType() == typeof(EndpointNotFoundException))
                    throw new Exception("El Servicio del SROMasivo no se encuentra accesible. Compruebe que su conexión a Internet funcione correctamente." + Environment.NewLine + "Si se conecta a través de un Firewall, compruebe que el destino https://www.servicio-reportes.example y el puerto 443 no se encuentren bloqueados." + Environment.NewLine + "Si se conecta a través de un Proxy, compruebe que los datos del mismo sean correctos en el menú de configuración.");
                else
                    throw;
            }
        }

        /// <summary>
        /// MostrarIniciar and MostrarActualizar share this signature, so the worker thread can
        /// marshal either one to the UI thread through Invoke.
        /// </summary>
        private delegate void ShowProgressGifDelegate(bool cerrarDialogo, string Estado);
    }
}
