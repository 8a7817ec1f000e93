/*
 * Enumerates the two vertical screen positions, top or bottom, for an ad.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom,
    }
}
