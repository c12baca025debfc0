/*
 * Three-member error enum with implicit values 0 through 2 in declaration order.
 */
namespace Garlevik.Xnl
{
  public enum XnlError
  {
    NoReply,
    ConnectionFailure,
    AlreadyConnected
  }
}
