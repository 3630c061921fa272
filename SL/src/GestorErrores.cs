using System;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Newtonsoft.Json;
using SL.Exceptions;
using System.Web;

namespace SL {
    public static class GestorErrores
    {
        /// <summary>
        /// Registra un error de la capa de datos.
        /// </summary>
        public static void RegistrarErrorDAL(Exception e)
        {
            //Para el manejo correcto de la política de errores
            ExceptionPolicy.HandleException(e, "Exception Policy DAL");
        }

        /// <summary>
        /// Registra un error.
        /// </summary>
        public static void RegistrarErrorBLL(Exception e)
        {
            if (e.GetType() != typeof(DomainException))
            {
                if (e.InnerException == null)
                {
                    //Para el manejo correcto de la política de errores
                    ExceptionPolicy.HandleException(e, "Exception Policy BLL");
                }
                else
                {
                    //Para el manejo correcto de la política de errores
                    ExceptionPolicy.HandleException(e, "Exception Policy Replace");
                }
            }
        }

        /// <summary>
        /// Registra un error.
        /// </summary>
        public static void RegistrarErrorBLL(Exception e, object objec)
        {
            try
            {
                RegistrarErrorBLL(new Exception("Objeto BIZ:" + JsonConvert.SerializeObject(objec), e));
            }
            catch (Exception)
            {
                //se pone el catch para evitar que salte un error si falla la serialización
                if (e.InnerException == null)
                {
                    //Para el manejo correcto de la política de errores
                    ExceptionPolicy.HandleException(e, "Exception Policy BLL");
                }
                else
                {
                    //Para el manejo correcto de la política de errores
                    ExceptionPolicy.HandleException(e, "Exception Policy Replace");
                }
                
            }
        }

        /// <summary>
        /// Registra un error.
        /// </summary>
        public static void RegistrarErrorUI(Exception e)
        {
            //Para el manejo correcto de la política de errores
            ExceptionPolicy.HandleException(e, "Exception Policy UI");
        }
    }
}
