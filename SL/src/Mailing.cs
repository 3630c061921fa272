/*
 * Builds and sends HTML e-mails over SMTP, driven by appSettings. The constructor settles the
 * final subject and body: an optional test prefix goes in front, and the shared legal notice from
 * the BodyFormatMessage singleton goes at the end. SendMail and SendMailException then build a
 * MailMessage from the stored fields and send it through an SmtpClient for the configured server.
 * The two differ only in error handling: the first rethrows any failure as a plain Exception with
 * the same message, while the second lets the original exception out. Server name and timeout are
 * read from the configuration again on each send.
 */
using System;
using System.Configuration;
using System.Net.Mail;
using System.Threading;
using System.Net.Security;

namespace SL
{
    /// <summary>
    /// Esta clase afecta a todos los correos electronicos generados por el sistema. El cuerpo de los mensajes se modifican.
    /// </summary>
    internal class Mailing
    {
        #region Atributos

        /// <summary>
        /// Remitente
        /// </summary>
        private string from = String.Empty;
        
        /// <summary>
        /// Destinatario
        /// </summary>
        private string to;

        /// <summary>
        /// Destinatarios en COPIA.
        /// </summary>
        private string[] cc;

        /// <summary>
        /// Asunto
        /// </summary>
        private string subject;

        /// <summary>
        /// Cuerpo del mensage
        /// </summary>
        private string body;

        #endregion
        #region Propiedades

        public string From 
        { 
            set { from = value; } 
        }

        internal string To
        {
            set { to = value; }
        }

        #endregion
        #region Constructores

        /// <summary>
        /// The cc field starts as an empty array so the send loops never meet null, even with this
        /// constructor alone. For example, with MensajeTest "PRUEBA" and strBody "Hola", the body
        /// becomes "PRUEBA&lt;br&gt;&lt;br&gt;Hola". With MensajeTestSubject "PRUEBA", the subject
        /// "Alta" becomes "PRUEBA Alta".
        /// </summary>
        public Mailing(string mailFrom, string mailTo, string mailSubject, string strBody)
        { 
            this.to = mailTo;
            this.cc = new string[0];
            this.from = mailFrom;

            if ((ConfigurationManager.AppSettings["MensajeTest"] != null) && (ConfigurationManager.AppSettings["MensajeTest"] != ""))
                body = ConfigurationManager.AppSettings["MensajeTest"] + "<br><br>" + strBody;
            else
                body = strBody;
            if ((ConfigurationManager.AppSettings["MensajeTestSubject"] != null) && (ConfigurationManager.AppSettings["MensajeTestSubject"] != ""))
                subject = ConfigurationManager.AppSettings["MensajeTestSubject"] + " " + mailSubject;
            else
                subject = mailSubject;

			// String.Concat joins the notice lines with no separator. Each line starts with
			// "<br>", so they still render as separate lines in the HTML body. The notice is
			// appended after the test prefix, so it always ends the body.
			body += String.Concat(BodyFormatMessage.GetInstance().GenericBodyFormat);
        }
        /// <summary>
        /// The chained constructor runs first and fills every other field. Only cc is replaced
        /// here, and a null mailCC keeps the empty array.
        /// </summary>
        public Mailing(string mailFrom, string mailTo, string[] mailCC, string mailSubject, string strBody) : this(mailFrom, mailTo, mailSubject, strBody) 
        {
            if (mailCC == null) { this.cc = new string[0]; }
            else { this.cc = mailCC; }
        }
        #endregion
        #region Métodos

        private void SmtpClientSend()
        {

            try
            {
                // The message and the client are disposed when sending ends, whether it succeeds
                // or throws.
                using (MailMessage mailItem = new MailMessage(from, to, subject, body))
                {
                    foreach (string CC in cc)
                    {
                        mailItem.CC.Add(CC);
                    }
                    mailItem.Priority = MailPriority.Low;
                    mailItem.IsBodyHtml = true;

                    using (SmtpClient cliente = new SmtpClient(ConfigurationManager.AppSettings["SmtpServer"]))
                    {
                        // The setting is given in seconds and SmtpClient.Timeout takes
                        // milliseconds, so "30" becomes 30000. A non-numeric value makes int.Parse
                        // throw FormatException, which the catch below wraps. Without the setting,
                        // the client keeps its own default timeout.
                        if(ConfigurationManager.AppSettings["SendMailTimeoutSegs"] != null)
                            cliente.Timeout = ( int.Parse(ConfigurationManager.AppSettings["SendMailTimeoutSegs"]) * 1000 );
                        cliente.Send(mailItem);
                    }
                }

            }
            catch (Exception e)
            {
                // Only the message text is carried over. The original exception type, inner
                // exception and stack trace do not reach the caller.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Same steps as SmtpClientSend, but with no catch, so callers receive SmtpException or any
        /// other failure with its own type.
        /// </summary>
        private void SmtpClientSendException()
        {
            using (MailMessage mailItem = new MailMessage(from, to, subject, body))
            {
                foreach (string CC in cc)
                {
                    mailItem.CC.Add(CC);
                }
                mailItem.Priority = MailPriority.Low;
                mailItem.IsBodyHtml = true;

                using (SmtpClient cliente = new SmtpClient(ConfigurationManager.AppSettings["SmtpServer"]))
                {
                    if(ConfigurationManager.AppSettings["SendMailTimeoutSegs"] != null)
                        cliente.Timeout = ( int.Parse(ConfigurationManager.AppSettings["SendMailTimeoutSegs"]) * 1000 );
                    cliente.Send(mailItem);
                }
            }
        }

        public void SendMail()
        {
            this.SmtpClientSend();
        }
        public void SendMailException()
        {
            this.SmtpClientSendException();
        }

        /// <summary>
        /// Only stores a new recipient. Nothing is sent until SendMail() or SendMailException()
        /// runs.
        /// </summary>
        public void SendMail(string to)
        {
            this.to = to;
        }
        /// <summary>
        /// Replaces the whole body, which drops the test prefix and the legal notice added by the
        /// constructor. Nothing is sent here.
        /// </summary>
        public void SendMail(string to, string body)
        {
            this.to = to;
            this.body = body;
        }
        #endregion
    }

    /// <summary>
    /// Holds the legal notice lines appended to every message built by Mailing. One instance is
    /// created eagerly, and the private constructor keeps any other instance from being made.
    /// </summary>
    internal class BodyFormatMessage
    {
        private string[] body = {
        "<br><br>----------------------------------------------------------------", 
        "<br>AVISO LEGAL: La información contenida en el presente correo y en los archivos",
        "<br>adjuntos es confidencial de acuerdo a lo dispuesto en el art. 22 de la Ley" ,
        "<br>25.246  y de uso exclusivo para el usuario de la dirección de correo electrónico" ,
        "<br>a quien esta dirigido. Por ello, si no es el receptor pretendido, o el" ,
        "<br>responsable de entregar este mensaje, le notificamos por este medio que" ,
        "<br>la legislación vigente prohíbe su copia, distribución, divulgación," ,
        "<br>retención o uso de la información que contiene. Toda vez que la" ,
        "<br>información transmitida vía Internet puede ser modificada y/o alterada" ,
        "<br>no se garantiza la seguridad ni exactitud de la presente comunicación." ,
        "<br>Por tales motivos, el emisor deslinda cualquier tipo de" ,
        "<br>responsabilidades por los errores u omisiones que pudiera presentar el" ,
        "<br>texto del mensaje transmitido por Internet. Las opiniones contenidas en" ,
        "<br>el presente mensaje son propias de su autor y corresponden" ,
        "<br>exclusivamente a este; dejándose sentado que no fueron impartidas," ,
        "<br>autorizadas ni consentidas por el Organismo."
        ,"<br><br>LEGAL NOTICE: The information contained in this email and any attachments is confidential in"
        ,"<br>accordance with the provisions of art. 22 of Law 25.246 and be used exclusively for the user of the"
        ,"<br>email to the intended audience. Therefore, if not the intended recipient, or responsible for"
        ,"<br>delivering this message, I hereby notify you that the law prohibits the copying, distribution,"
        ,"<br>disclosure, retention or use of the information it contains. Whenever the information transmitted"
        ,"<br>over the Internet can be modified and / or altered does not guarantee the safety or accuracy of this"
        ,"<br>communication. For these reasons, the sender disclaims any liability for errors or omissions in this"
        ,"<br>message text transmitted over the Internet. The views expressed in this message are those of the"
        ,"<br>author and are exclusively for this, allowing himself to assume that they were not given, authorized"
        ,"<br>or permitted by the Agency." };

        private BodyFormatMessage()
        {   
        }
        public static BodyFormatMessage GetInstance()
        {
            return instance;
        }
      
        /// <summary>
        /// Returns the same array every time, so changing one of its elements would change the
        /// notice in every later message.
        /// </summary>
        public string[] GenericBodyFormat{get{ return this.body;}}

        #region Singleton
        private static BodyFormatMessage instance = new BodyFormatMessage();
        #endregion
    }

}
