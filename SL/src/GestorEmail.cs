namespace SL
{
    /// <summary>
    /// Utilidades o conjunto de funciones helper para el manejo de correos electronicos.
    /// </summary>
    public sealed class GestorEmail
    {
        #region Métodos públicos

        /// <summary>
        /// Realiza el envio de correo electronico tomando los datos especificados.
        /// </summary>
        /// <param name="mailTo">Destinatario.</param>
        /// <param name="mailFrom">Remitente.</param>
        /// <param name="mailSubject">Asunto.</param>
        /// <param name="strBody">Cuerpo del mensaje.</param>
        public static void SendMail(string mailFrom, string mailTo, string mailSubject, string strBody)
        {
            Mailing m = new Mailing(mailFrom, mailTo, mailSubject, strBody);
            m.SendMail();
        }

        /// <summary>
        /// Realiza el envio de correo electronico tomando los datos especificados.
        /// </summary>
        /// <param name="mailTo">Destinatario.</param>
        /// <param name="mailFrom">Remitente.</param>
        /// <param name="mailCC">Destinatarios en copia carbon.</param>
        /// <param name="mailSubject">Asunto.</param>
        /// <param name="strBody">Cuerpo del mensaje.</param>
        public static void SendMail(string mailFrom, string mailTo, string[] mailCC, string mailSubject, string strBody)
        {
            // A null mailCC is treated as no copies.
            Mailing m = new Mailing(mailFrom, mailTo, mailCC, mailSubject, strBody);
            m.SendMail();
        }
        /// <summary>
        /// Unlike SendMail, failures reach the caller as the original exception; SendMail rethrows
        /// a new Exception carrying only the message. Both apply the configured test prefixes and
        /// append the legal notice.
        /// </summary>
        public static void SendMailException(string mailFrom, string mailTo, string mailSubject, string strBody)
        {
            Mailing m = new Mailing(mailFrom, mailTo, mailSubject, strBody);
            m.SendMailException();
        }
        #endregion
    }
}
