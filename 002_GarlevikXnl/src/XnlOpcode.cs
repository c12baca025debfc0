/*
 * Gives each opcode name an explicit value between 0x02 and 0x0C, leaving 0x0A unnamed, so casting
 * it yields an enum value with no name.
 */
namespace Garlevik.Xnl
{
  public enum XnlOpcode
  {
    XnlMasterStatusBroadcast = 0x02,
    XnlDeviceMasterQuery = 0x03,
    XnlDeviceAuthKeyRequest = 0x04,
    XnlDeviceAuthKeyReply = 0x05,
    XnlDeviceConnRequest = 0x06,
    XnlDeviceConnReply = 0x07,
    XnlDeviceSysmapRequest = 0x08,
    XnlDeviceSysmapBrdcst = 0x09,
    XnlDataMsg = 0x0B,
    XnlDataMsgAck = 0x0C
  }
}
