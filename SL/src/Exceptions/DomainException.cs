/*
 * Domain exception whose Message puts an optional tag in square brackets before the base text.
 */
using System;

namespace SL.Exceptions
{
    [Serializable]
    public class DomainException : System.Exception
    {
        private string TagName = string.Empty;
        public DomainException()
        {
        }

        public DomainException(string message)
            : base(message)
        {
            
        }

        public DomainException(string tagName, string message)
            : base(message)
        {
            TagName = tagName;
        }

        public DomainException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// TagName stays empty unless the tag constructor ran, so new
        /// DomainException("fail").Message gives "[] fail", while ("X", "fail") gives "[X] fail".
        /// </summary>
        public override string Message
        {
            get
            {
                return "[" + TagName + "] " + base.Message;
            }
        }
    }
}
