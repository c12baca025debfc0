/*
 * Lists product identifiers as explicit hexadecimal values, six consecutive members running from
 * 0x1020 through 0x1025.
 */
namespace Garlevik.Xnl
{
  public enum ProductId
  {
    LegacyPortable = 0x1020,
    LegacyMobile = 0x1021,
    ExpandedPortfolioPortableDisplay = 0x1022,
    ExpandedPortfolioPortableNonDisplay = 0x1023,
    ExpandedPortfolioMobileDisplay = 0x1024,
    ExtendedPortfolioMobileNonDisplay = 0x1025,
  }
}
