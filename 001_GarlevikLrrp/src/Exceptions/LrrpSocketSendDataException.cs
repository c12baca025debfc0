namespace Garlevik.Lrrp.Exceptions
{
    /// <summary>
    /// Code -489 is raised when the socket does not send the whole buffer or the send returns
    /// false.
    /// </summary>
    public class LrrpSocketSendDataException : LrrpException
    {
        public LrrpSocketSendDataException()
            : base(null, -489)
        { 
        }

        public LrrpSocketSendDataException(string message)
            : base(message, -489)
        { 
        }
    }
}
