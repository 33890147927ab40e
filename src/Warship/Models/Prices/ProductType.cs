/*
 * Names product kinds: consumable, non-consumable and subscription, from 0 to 2.
 */
namespace Warship.Models.Prices
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }
}
