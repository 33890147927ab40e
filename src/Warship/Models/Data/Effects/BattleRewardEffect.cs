/*
 * Scales battle reward multipliers: on a MultiplierAward, Apply multiplies the silver or
 * experience field chosen by Kind by 1 plus Value, and any other target makes it return false.
 */
namespace Warship.Models.Data.Effects
{
    using Warship.Models.Data.Awards;

    public class BattleRewardKinds
    {
        public const string Silver     = "silver";
        public const string Experience = "experience";
    }

    public class BattleRewardEffect : Effect
    {
        public string Kind { get; set; }
        public double Value { get; set; }

        public override bool Apply(object sub)
        {
            var data = sub as MultiplierAward;
            if (data == null)
            {
                return false;
            }
            
            // A Kind other than silver or experience changes nothing but still returns true.
            switch (Kind)
            {
            case BattleRewardKinds.Silver:     data.Silver     = this.Mult(data.Silver);     break;
            case BattleRewardKinds.Experience: data.Experience = this.Mult(data.Experience); break;
            }
            
            return true;
        }

        /// <summary>
        /// Value is a fraction: 0.25 turns 2.0 into 2.5.
        /// </summary>
        private double Mult(double oldValue)
        {
            return oldValue * (1.0 + this.Value);
        }
    }
}
