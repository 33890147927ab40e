/*
 * Player state store. A user is selected either by id or by data, then read by path, changed
 * through typed transactions, through Change or through direct updates, and stored with
 * CommitUser. The store also exposes the current time, the shared handbook, tops, action manager
 * and random source that game logic works through.
 */
using Common.Models.Results;
using System;

namespace Common.Models.Data
{
    public interface IPlayerData
    {
        bool SetUser(string id);
        bool SetUser(object data);

        void CommitUser();

        T Read<T>(string path = "");

        ITransactionResult Transaction<T>(Func<T, T> change);


        ITransactionResult Transaction<T>(string path, Func<T, T> change);

        T Change<T>(string path, Func<T, T> change);

        ITransactionResult Update<T>(string path, T newValue);

        DateTime Now { get; /*Accesor */ }

        ICommonData Handbook { get; }

        ITops Tops { get; }

        IActionManager Actions { get; }

        IRandom Random { get; }

    }
}
