/*
 * Defines a callback signature with no parameters and no return value.
 */
namespace Garlevik.Xnl
{
  public delegate void OnConnectDelegate();
}
