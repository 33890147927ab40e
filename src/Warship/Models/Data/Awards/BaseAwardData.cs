using Common.Models.Data;
using Common.Models.Price;
using Common.Models.Results;
using Common.Models.Reward;

namespace Warship.Models.Data.Awards
{
    /// <summary>
    /// Базовое описание награды
    /// </summary>
    public class BaseAwardData
    {
        /// <summary>
        /// Стоимость получения
        /// </summary>
        public Price Price { get; set; }

        /// <summary>
        /// Получаемая награда
        /// </summary>
        public Reward Reward { get; set; }


        /// <summary>
        /// Получение награды
        /// </summary>
        /// <param name="player">Игрок</param>
        /// <returns>Результат транзакции</returns>
        public ITransactionResult Take(IPlayerData player)
        {
            // Payment comes first. A failed payment returns its own result and no reward is given.
            var paid = (TransactionResult) Price.Pay(player);
            if (!paid.Success) return paid;

            var awarded = (TransactionResult) Reward.Award(player);
            // Both outcomes are combined. A failed award does not roll back the payment here.
            return paid + awarded;
        }
    }
}
