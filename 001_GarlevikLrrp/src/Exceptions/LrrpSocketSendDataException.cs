/*
 * Thrown when a datagram goes out short or the socket's send returns false; it carries
 * SOCKET_SEND_DATA_ERROR and a null message by default.
 */
namespace Garlevik.Lrrp.Exceptions
{
    public class LrrpSocketSendDataException : LrrpException
    {
        public LrrpSocketSendDataException()
            : base(null, (int)Constants.LRRP_ERROR_CODE.SOCKET_SEND_DATA_ERROR)
        { 
        }

        public LrrpSocketSendDataException(string message)
            : base(message, (int)Constants.LRRP_ERROR_CODE.SOCKET_SEND_DATA_ERROR)
        { 
        }
    }
}
