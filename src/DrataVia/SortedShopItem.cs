/*
 * Serializable value type bundling a shop entry's price, reward, kind and key string.
 */
using System;

namespace DrataVia
{
    [Serializable]
    public struct SortedShopItem
    {
        public int Price;
        public int Reward;
        public string Kind;
        public string KeyIndex;

        public SortedShopItem(int priceC, int rewardC, string kindC, string keyIndexC)
        {
            Price = priceC;
            Reward = rewardC;
            Kind = kindC;
            KeyIndex = keyIndexC;
        }
    }
}
