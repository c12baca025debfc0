/*
 * Defines a callback signature that takes one XnlMessage and returns nothing.
 */
namespace Garlevik.Xnl
{
  using Garlevik.Xnl.Messages;

  public delegate void MessageReceivedDelegate(XnlMessage message);
}
