using System;
using System.Linq;

namespace CyviNia
{
    /// <summary>
    /// Extented class from Exception.cs .Net class
    /// </summary>
    public class ExceptionSOLRALIX : Exception
    {
        /// <summary>
        /// Set only by the three-string constructor; null after the other two.
        /// </summary>
        public string customMsg { get; set; }
        /// <summary>
        /// Starts as an empty string, but every constructor overwrites it, so a null code argument
        /// leaves it null.
        /// </summary>
        public string CodeError = "";

        /// <summary>
        /// Extended constructor
        /// </summary>
        /// <param name="aMessage"></param>
        /// <param name="aCodeError"></param>
        /// <param name="aInnerException"></param>
        public ExceptionSOLRALIX(string aMessage, string aCodeError, Exception aInnerException)
            : base(aMessage, aInnerException)
        {
            CodeError = aCodeError;
        }

        /// <summary>
        /// Extended constructor
        /// </summary>
        /// <param name="aMessage"></param>
        /// <param name="aCodeError"></param>
        public ExceptionSOLRALIX(string aMessage, string aCodeError)
            : base(aMessage)
        {
            CodeError = aCodeError;
        }

        /// <summary>
        /// Extended constructor
        /// </summary>
        /// <param name="aMessage"></param>
        /// <param name="cMessage"></param>
        /// <param name="aCodeError"></param>
        public ExceptionSOLRALIX(string aMessage, string cMessage, string aCodeError)
            : base(aMessage)
        {
            // A literal null as the third argument is ambiguous between this overload and the one
            // taking an Exception, so callers must cast it.
            this.customMsg = cMessage;
            CodeError = aCodeError;
        }
    }

    /// <summary>
    /// Excepcion que representa un error en CFDi retencion
    /// </summary>
    [Serializable]
    public class ExceptionTimbrado : Exception
    {
        /// <summary>
        /// Public fields, not properties; valor is set only by the three-argument constructor and
        /// is null otherwise.
        /// </summary>
        public int codigo;
        public string valor;
        /// <summary>
        /// Constructor del error
        /// </summary>
        /// <param name="codigo">codigo asociado</param>
        /// <param name="descripcion"></param>
        public ExceptionTimbrado(int codigo, string descripcion)
            : base(descripcion)
        {
            this.codigo = codigo;
        }

        /// <summary>
        /// Constructor del error
        /// </summary>
        /// <param name="codigo">codigo asociado</param>
        /// <param name="valor">valor que genero el error de validacion</param>
        /// <param name="descripcion">descripcion del error</param>
        public ExceptionTimbrado(int codigo, string valor, string descripcion)
            : base(descripcion)
        {
            this.codigo = codigo;
            this.valor = valor;
        }
    }
}
