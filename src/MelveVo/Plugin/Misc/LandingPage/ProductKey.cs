/*
 * Defines five product key values, implicitly numbered zero through four in order.
 */
namespace MelveVo.Plugin.Misc.LandingPage
{
    public enum ProductKey
    {
        SeoFriendlyPageName,
        Id,
        Sku,
        Gtin,
        ManufacturerPartNumber
    }
}
