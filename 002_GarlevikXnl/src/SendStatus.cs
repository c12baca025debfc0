/*
 * Two-valued outcome enum; with no explicit values, Success is 0 and Failed is 1.
 */
namespace Garlevik.Xnl
{
  public enum SendStatus
  {
    Success,
    Failed
  }
}
