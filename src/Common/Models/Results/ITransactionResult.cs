/*
 * Outcome of a transaction: a success flag, a settable message, and result and info dictionaries
 * keyed by string.
 */
using System.Collections.Generic;

namespace Common.Models.Results
{
    public interface ITransactionResult
    {
        bool Success { get; }
        string Message { get; set; }

        IDictionary<string,object> Result { get; }

        IDictionary<string,object> Info { get; }
    }
}
