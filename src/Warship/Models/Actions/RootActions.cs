/*
 * Builds the top of the action tree: an unnamed root that registers child nodes under fixed
 * segment names and adds three actions of its own. Those actions rename the player, apply queued
 * messages and switch the current ship. As in the other action nodes, each action has a dispatched
 * handler over a raw argument array and a typed overload that also calls RemoteCall on success.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Data.Skins;
using Warship.Models.Handlers;
using Warship.Models.Messages;
using Warship.Models.State.ShipState;

namespace Warship.Models.Actions
{
	public class RootActions: ActionNode
    {
	    
		/// <summary>
		/// Only the root receives isServerSide from its caller; each child shown passes false to
		/// its own base.
		/// </summary>
		public RootActions(bool isServerSide) : base(isServerSide)
        {
            Name = string.Empty;
            Ships = AddNode<ShipsActions>("ships");
            Market = AddNode<MarketActions>("market");
            Chests = AddNode<ChestsActions>("chests");
            Procedures = AddNode<ProceduresActions>("procedures");
            Awards = AddNode<AwardsActions>("awards");
            Battle = AddNode<BattleActions>("battle");
            Skins = AddNode<SkinActions>("skins");
		    Tops = AddNode<TopsAction>("tops");
            Achievements = AddNode<AchievementsAction>("achievements");
            DailyQuests = AddNode<DailyQuestsAction>("daily_quests");
            Quests = AddNode<QuestsAction>("quests");
            AddAction("change_current_ship", ChangeShip);
            AddAction("apply_messages", ApplyMessages);
		    AddAction("change_name", ChangeName);
        }

	    public AchievementsAction Achievements { get; set; }
	    public QuestsAction Quests { get; set; }
	    public DailyQuestsAction DailyQuests { get; set; }
	    public TopsAction Tops { get; set; }
	    public BattleActions Battle { get; set; }
	    public ShipsActions Ships { get; set; }
        public MarketActions Market { get; set; }

        public ChestsActions Chests { get; set; }
        public ProceduresActions Procedures { get; set; }
        public AwardsActions Awards { get; set; }
        public SkinActions Skins { get; set; }
	    
	    public ITransactionResult ChangeName(IPlayerData player, string newName)
	    {
	        var result = ChangeNameImpl(player, newName);
	        if (result.Success)
	            RemoteCall("change_name", newName);
	        return result;
	    }

	    private ITransactionResult ChangeName(IPlayerData player, params object[] args)
	    {
	        var newName = (string) args[0];
	        return ChangeNameImpl(player, newName);
	    }

	    private ITransactionResult ChangeNameImpl(IPlayerData player, string newName)
	    {
	        // Null or empty names fail with "Not variant". Lengths up to 70 pass, so a
	        // 71-character name fails with "Too long name".
	        if (string.IsNullOrEmpty(newName))
	            return new TransactionResult(false, "Not variant");
	        if (newName.Length > 70)
	            return new TransactionResult(false, "Too long name");
	        return player.Update("name", newName);
	    }

        public ITransactionResult ApplyMessages(IPlayerData player)
        {
            var result = ApplyMessagesImpl(player);
            if (result.Success)
                RemoteCall("apply_messages");
            return result;
        }
	    
	    private ITransactionResult ApplyMessages(IPlayerData player, params object[] args)
	    {
	        return ApplyMessagesImpl(player);
	    }

	    private ITransactionResult ApplyMessagesImpl(IPlayerData player)
        {
            var buffer = player.Read<List<Message>>("messages");
            // A missing or empty queue returns failure without touching stored data.
            if (buffer == null || buffer.Count == 0)
                return (TransactionResult)false;
            // Starts from success and joins each message's result to it with +.
            TransactionResult result = true;
            foreach (var msg in buffer)
            {
                result += msg.Apply(player);
            }
            // The queue is cleared after all messages run, whatever their results, so none is
            // applied twice. The result of this clearing update is not part of the returned
            // result.
            player.Update("messages", new List<Message>());
            return result;
        }

	    public ITransactionResult ChangeShip(IPlayerData player, int shipId)
	    {
	        var result = ChangeShipImpl(player, shipId);
	        if (result.Success)
	            RemoteCall("change_current_ship", shipId);
	        return result;
	    }

	    private ITransactionResult ChangeShip(IPlayerData player, params object[] args)
	    {
	        // The id arrives boxed as long and must be unboxed as long before narrowing to int.
	        var shipId = (int)(long)args[0];
	        return ChangeShipImpl(player, shipId);
	    }

	    private ITransactionResult ChangeShipImpl(IPlayerData player, int shipId)
        {
            // For example, shipId 5 reads ships/5; a null state fails with the buy message.
            var ship = player.Read<StateShip>("ships/" + shipId);
            if (ship == null)
            {
                return new TransactionResult(false, "You should buy ship to select it");
            }
            // The transaction ignores the previous value and stores shipId.
            return player.Transaction<int?>("currentShip", _ => shipId);
        }
	}
}
