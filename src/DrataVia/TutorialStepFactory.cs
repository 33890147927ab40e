/*
 * Maps each tutorial step value to a new step object, so two calls never share step state.
 * Undefined yields null, which callers must check for. Any value with no listed case throws.
 */
using System;

namespace DrataVia
{

    public class TutorialStepFactory 
    {
        /// <summary>
        /// Twenty-eight step values map one to one onto TutorialStep1 through TutorialStep28; a
        /// step added to the enum needs its own case here or it reaches the default branch.
        /// </summary>
        public ITutorialStep Create(TutorialEnums en) 
        {
            switch(en) 
            {
                case TutorialEnums.step_1: return new TutorialStep1();
                case TutorialEnums.step_2: return new TutorialStep2();
                case TutorialEnums.step_3: return new TutorialStep3();
                case TutorialEnums.step_4: return new TutorialStep4();                
                case TutorialEnums.step_5: return new TutorialStep5();
                case TutorialEnums.step_6: return new TutorialStep6();                
                case TutorialEnums.step_7: return new TutorialStep7();
                case TutorialEnums.step_8: return new TutorialStep8();
                case TutorialEnums.step_9: return new TutorialStep9();
                case TutorialEnums.step_10: return new TutorialStep10();
                case TutorialEnums.step_11: return new TutorialStep11();
                case TutorialEnums.step_12: return new TutorialStep12();
                case TutorialEnums.step_13: return new TutorialStep13();
                case TutorialEnums.step_14: return new TutorialStep14();
                case TutorialEnums.step_15: return new TutorialStep15();
                case TutorialEnums.step_16: return new TutorialStep16();
                case TutorialEnums.step_17: return new TutorialStep17();
                case TutorialEnums.step_18: return new TutorialStep18();
                case TutorialEnums.step_19: return new TutorialStep19();
                case TutorialEnums.step_20: return new TutorialStep20();
                case TutorialEnums.step_21: return new TutorialStep21();
                case TutorialEnums.step_22: return new TutorialStep22();
                case TutorialEnums.step_23: return new TutorialStep23();
                case TutorialEnums.step_24: return new TutorialStep24();
                case TutorialEnums.step_25: return new TutorialStep25();
                case TutorialEnums.step_26: return new TutorialStep26();
                case TutorialEnums.step_27: return new TutorialStep27();
                case TutorialEnums.step_28: return new TutorialStep28();
                // Undefined is the only value that returns null instead of throwing.
                case TutorialEnums.Undefined: return null;
                // An integer cast to the enum that matches no case, for example 99, ends here with
                // that value in the message.
                default: throw new Exception("Wrong type " + en);
            }
        }
    }
}
