/*
 * Carries an error code chosen by the caller and a null message.
 */
namespace Garlevik.Lrrp.Exceptions
{
    public class MbxmlParserException : LrrpException
    {
        public MbxmlParserException(int error) : base(null, error)
        { 
        }
    }
}
