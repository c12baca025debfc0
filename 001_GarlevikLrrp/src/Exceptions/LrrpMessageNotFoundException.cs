namespace Garlevik.Lrrp.Exceptions
{
    /// <summary>
    /// Code -492 is raised when a reply's request id matches no request sent.
    /// </summary>
    public class LrrpMessageNotFoundException : LrrpException
    {
        public LrrpMessageNotFoundException()
            : base(null, -492)
        { 
        }

        public LrrpMessageNotFoundException(string message)
            : base(message, -492)
        { 
        }
    }
}
