/*
 * Thrown by the controller when a parsed report's request id has no entry in its table of sent
 * requests; the message defaults to null.
 */
namespace Garlevik.Lrrp.Exceptions
{
    public class LrrpMessageNotFoundException : LrrpException
    {
        public LrrpMessageNotFoundException()
            : base(null, (int)Constants.LRRP_ERROR_CODE.MESSAGE_NOT_FOUND_ERROR)
        { 
        }

        public LrrpMessageNotFoundException(string message)
            : base(message, (int)Constants.LRRP_ERROR_CODE.MESSAGE_NOT_FOUND_ERROR)
        { 
        }
    }
}
