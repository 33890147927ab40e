/*
 * Outcome of a change to player data: a success flag, a message, a result dictionary and an info
 * dictionary. The + and | operators combine two outcomes into a new one whose dictionaries are
 * merged key by key, so results from several rewards or prices can be folded into one value
 * starting from null.
 */
using System.Collections.Generic;

namespace Common.Models.Results
{
    public class TransactionResult : ITransactionResult
    {
        public TransactionResult()
        {
            
        }

        public TransactionResult(
            bool success,
            IDictionary<string, object> result,
            string message = "",
            IDictionary<string, object> info = null)
        {
            Success = success;
            Result = result;
            Message = message;
            Info = info;
        }

        /// <summary>
        /// Note the argument order: the message comes second here, the result second in the other
        /// constructor.
        /// </summary>
        public TransactionResult(bool success, string message = "", IDictionary<string, object> result = null) : this(success, result, message, null)
        {
        }

        public bool Success { get; set; }
        public IDictionary<string, object> Result { get; set; }
        public IDictionary<string, object> Info { get; set; }
        public string Message { get; set; }

        public static TransactionResult operator |(TransactionResult value1, ITransactionResult value2)
        {
            // The cast throws InvalidCastException when value2 is another ITransactionResult
            // implementation; null passes through.
            return value1 | (TransactionResult)value2;
        }
        
        public static TransactionResult operator |(TransactionResult value1, TransactionResult value2)
        {
            if (value1 == null)
                return value2;

            if (value2 == null)
                return value1;

            var result = MergeDictionary(value1.Result, value2.Result);
            var info = MergeDictionary(value1.Info, value2.Info);

            // Succeeds if either side succeeded; the new result's Message is empty.
            return new TransactionResult(value1.Success || value2.Success)
            {
                Info = info,
                Result = result
            };
        }
        
        public static TransactionResult operator +(TransactionResult value1, ITransactionResult value2)
        {
            return value1 + (TransactionResult)value2;
        }
        
        public static TransactionResult operator +(TransactionResult value1, TransactionResult value2)
        {
            // A null side returns the other one unchanged, which lets a fold start from null.
            if (value1 == null)
                return value2;

            if (value2 == null)
                return value1;

            var result = MergeDictionary(value1.Result, value2.Result);
            var info = MergeDictionary(value1.Info, value2.Info);
            
            // Succeeds only if both sides succeeded; Message is empty.
            return new TransactionResult(value1.Success && value2.Success)
            {
                Info=info,
                Result = result
            };
        }

        /// <summary>
        /// Keys from second overwrite those from first: {gold:1} merged with {gold:3, xp:2} gives
        /// {gold:3, xp:2}. A null side counts as empty, and a new dictionary is always returned.
        /// </summary>
        private static IDictionary<string, object> MergeDictionary(IDictionary<string, object> first, IDictionary<string, object> second)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();           
            if(first != null)
                foreach (var pair in first)
                {
                    result[pair.Key] = pair.Value;
                }
            
            if(second != null)
                foreach (var pair in second)
                {
                    result[pair.Key] = pair.Value;
                }

            return result;
        }

        public static implicit operator TransactionResult(bool value)
        {
            var message = value ? "Ok" : "Failed";
            // Result is left null.
            return new TransactionResult(value, message);
        }
    }
}
