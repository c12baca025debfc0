/*
 * Base exception that carries a numeric error code; the controller and Lrrp read this code and
 * pass it to their error delegates instead of rethrowing. The message may be null.
 */
using System;

namespace Garlevik.Lrrp.Exceptions
{
    public class LrrpException : Exception
    {
        #region Member Variables

        private Int32 _errorCode;

        #endregion Member Variables

        #region Constructors

        public LrrpException(string message, int errorCode)
            : base(message)
        {
            _errorCode = errorCode;
        }

        #endregion Constructors

        #region Public Properties

        public Int32 ErrorCode
        {
            get { return _errorCode; }
            set 
            {
                _errorCode = value;
            }
        }

        #endregion Public Properties
    }
}
