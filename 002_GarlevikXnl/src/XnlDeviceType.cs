/*
 * Two-member enum of device kinds, where Tcp is 0 and Usb is 1.
 */
namespace Garlevik.Xnl
{
  public enum XnlDeviceType
  {
    Tcp,
    Usb
  }
}
