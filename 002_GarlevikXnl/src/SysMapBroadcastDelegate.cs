/*
 * Defines a callback signature that receives an array of SysmapDevice entries.
 */
namespace Garlevik.Xnl
{
  using Garlevik.Xnl.Messages;

  public delegate void SysMapBroadcastDelegate(SysmapDevice[] connectedDevices);
}
