namespace Garlevik.Xnl.Messages
{
  /// <summary>
  /// One device of a system map broadcast, known by its XNL address.
  /// </summary>
  public class SysmapDevice
  {
    public ushort XnlAddress { get; set; }
  }
}
