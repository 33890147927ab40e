/*
 * Sends a real-money purchase as a "buy_real" command carrying the shop name, item name and vendor
 * token in that order. Before posting, it flushes the queued actions through ActionManager.Sync,
 * so the server applies them before the purchase. Every server result goes to the apply callback,
 * and then onSuccess or onFail is called with the item name.
 */
using System;
using Common.Client.Controllers;

namespace Common.Client.Data
{
    public class CommandManager
    {
        private readonly ApiController _api;
        private readonly ActionManager _actions;
        private readonly Action<Common.Models.Results.TransactionResult> _applyCallback;
        public CommandManager(
            ApiController api,
            ActionManager actions,
            Action<Common.Models.Results.TransactionResult> applyCallback)
        {
            _api = api;
            _actions = actions;
            _applyCallback = applyCallback;
        }

        public void Buy(
            string shopName,
            string itemName,
            string vendorToken,
            Action<string> onSuccess = null,
            Action<string> onFail = null)
        {
            var request = new Warship.Models.IO.CommandRequest
            {
                command = "buy_real",
                parameters = new System.Collections.Generic.List<object>
                {
                    shopName,
                    itemName,
                    vendorToken
                }
            };

            // Sync calls back at once when no actions are queued, and otherwise only after the
            // server confirms the post.
            _actions.Sync(()=>
            {
                // A transport error calls only onFail with the item name; the apply callback does
                // not run in that case.
                _api.PostCommand(request, (tr) =>
                    {
                        // The result is applied whether or not it succeeded, and this happens
                        // before either caller callback.
                        _applyCallback(tr);
                        if (tr.Success)
                        {
                            if (onSuccess != null)
                            {
                                onSuccess(itemName);
                            }
                        }
                        else
                        {
                            if (onFail != null)
                            {
                                onFail(itemName);
                            }
                        }
                    }, error => onFail?.Invoke(itemName));
            });
        }
    }
}
