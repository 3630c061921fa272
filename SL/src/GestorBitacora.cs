/*
 * Writes log entries through the Enterprise Library Logger. Each entry takes the given
 * TraceEventType both as its severity and, through its name, as its single category, so the
 * logging configuration decides which listeners receive it.
 */
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace SL {
    public static class GestorBitacora
    {
       
        /// <summary>
        /// Registra una bitacora
        /// </summary>
        /// <param name="categoria"></param>
        /// <param name="descripcion"></param>
        public static void RegistrarBitacora(TraceEventType categoria, string descripcion)
        {
            LogEntry entry = new LogEntry();
            entry.Message = descripcion;
            entry.Severity = categoria;
            // The category is the enum name, such as "Error" or "Information", and it must match a
            // configured category for the entry to be routed.
            entry.Categories.Add(categoria.ToString());
            Logger.Write(entry);
        }

        /// <summary>
        /// Registra una bitacora
        /// </summary>
        /// <param name="categoria"></param>
        /// <param name="user"></param>
        /// <param name="descripcion"></param>
        public static void RegistrarBitacora(TraceEventType categoria, string user, string descripcion)
        {
            LogEntry entry = new LogEntry();
            // The user and the text are joined with a pipe, so readers of the log split the
            // message on the first "|".
            entry.Message = user + "|" + descripcion;
            entry.Severity = categoria;
            entry.Categories.Add(categoria.ToString());
            Logger.Write(entry);
        }
        
    }
}
