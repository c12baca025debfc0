/*
 * Defines a callback signature that pairs an XnlMessage with a SendStatus value.
 */
namespace Garlevik.Xnl
{
  using Garlevik.Xnl.Messages;

  public delegate void MessageSendStatusDelegate(XnlMessage message, SendStatus status);
}
