/*
 * Exception that passes NOT_CONNECTED_ERROR (-494) to LrrpException, with a message or with a null
 * one.
 */
namespace Garlevik.Lrrp.Exceptions
{
    public class LrrpNotConnectedException : LrrpException
    {
        public LrrpNotConnectedException() : base(null, (int)Constants.LRRP_ERROR_CODE.NOT_CONNECTED_ERROR)
        {
        }

        public LrrpNotConnectedException(string message) : base(message, (int)Constants.LRRP_ERROR_CODE.NOT_CONNECTED_ERROR)
        {
        }
    }
}
