using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Counter
{
    /// <summary>
    /// Counter stored as a bare nullable int at Path; Maximum is not applied by this class.
    /// </summary>
    public class MaxCounter : Counter
    {
        public MaxCounter()
        {
        }

        public int Maximum { get; set; }
        public string Path { get; set; }

        public override int GetValue(IPlayerData player)
        {
            // A missing value reads as zero.
            var value = player.Read<int?>(Path);
            return value ?? 0;
        }

        public override ITransactionResult Change(IPlayerData player, int increment)
        {
            // Returning null from the callback rejects the change, so a decrement below zero fails
            // instead of clamping. A missing value counts as zero.
            return player.Transaction(Path, (int? value) =>
            {
                var result = (value ?? 0) + increment;
                if (result < 0)
                    return null;

                return result;
            });
        }
    }
    
    /// <summary>
    /// Wrapper holding a single counter value.
    /// </summary>
    public class MaxCounterValue { 
        public MaxCounterValue()
        {
            
        }
        
        public MaxCounterValue(int value)
        {
            Value = value;
        }
        
        public int Value { get; set; }
    }
}
