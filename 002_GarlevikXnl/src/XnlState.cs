/*
 * Internal enum of four states, numbered 0 to 3 in declaration order.
 */
namespace Garlevik.Xnl
{
  internal enum XnlState
  {
    WaitConnect,
    DiscoverMaster,
    Connecting,
    Connected
  }
}
