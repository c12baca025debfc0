/*
 * Exception that passes INVALID_PARAMETER_ERROR (-496) to LrrpException, with a message or with a
 * null one.
 */
namespace Garlevik.Lrrp.Exceptions
{
    public class LrrpInvalidParameterException : LrrpException
    {
        public LrrpInvalidParameterException() : base(null, (int)Constants.LRRP_ERROR_CODE.INVALID_PARAMETER_ERROR)
        {
        }

        public LrrpInvalidParameterException(string message) : base(message, (int)Constants.LRRP_ERROR_CODE.INVALID_PARAMETER_ERROR)
        {
        }
    }
}
