/*
 * Returns a kind or type string for a reward by checking its runtime class: premium, consumable,
 * money, ship purchase or ammo.
 */
using Common.Models.Reward;
using Warship.Models.Rewards;

namespace UIHelper
{
    public static class UIHelperSerialer
    {
        public static string ReturnKindReward(Reward Type)
        {
            if (Type is PremiumReward)
            {
                return (Type as PremiumReward).Type;
            }
            else if (Type is ConsumableReward)
            {
                return (Type as ConsumableReward).Kind;
            }
            else if (Type is MoneyReward)
            {
                return (Type as MoneyReward).Kind;
            }
            else if (Type is ShipBuyReward)
            {
                return (Type as ShipBuyReward).Type;
            }
            else if (Type is AmmoReward)
            {
                return (Type as AmmoReward).Kind;
            }
            //Добавлять при создании новых наград
            else
            {
                // Any other reward class, and a null reward, return "error".
                return "error";
            }

        }
    }
}
