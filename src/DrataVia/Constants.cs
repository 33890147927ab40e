/*
 * Shared constants: profile property keys, gun identifiers, shot distance and timing, and cached
 * Unity hashes. The shader property IDs and the animator hash are computed once, when the class
 * initializes, so callers avoid hashing strings on every use.
 */
using UnityEngine;


namespace DrataVia
{
    public static class Constants
    {
        public const string Prop_Profile = "Profile";

        public const string Prop_Ship = "ship";
        public const string Prop_Level = "level";
        public const string Prop_MainPremium = "main_prem";
        public const string Prop_SupportPremium = "sup_prem";
        public const string Prop_ShipFlag = "ship_flag";
        public const string Prop_ShipSails = "ship_sails";

        public const string GunsMainNormal = "ft36";
        public const string GunsMainPremium = "ft42";

        public const string GunsSupportNormal = "ft8";
        public const string GunsSupportPremium = "ft14";
        
        public const int MinShootDistance = 5;
        public const float SquadShootDelay = 0f;

        private const float GunShootDelayMin = 0.1f;
        private const float GunShootDelayMax = 0.2f;

        /// <summary>
        /// Each call draws a fresh delay in the inclusive range 0.1 to 0.2 from Unity's float
        /// Random.Range, so shots in a volley are staggered.
        /// </summary>
        public static float GetGunShootDelay()
        {
            return Random.Range(GunShootDelayMin, GunShootDelayMax);
        }

        private const float SupportGunShootDelayMin = 0.2f;
        private const float SupportGunShootDelayMax = 0.5f;

        /// <summary>
        /// Delays for support guns fall between 0.2 and 0.5, a wider and later spread than main
        /// guns.
        /// </summary>
        public static float SupportGetGunShootDelay()
        {
            return Random.Range(SupportGunShootDelayMin, SupportGunShootDelayMax);
        }

        /// <summary>
        /// Integer IDs let material calls skip a string lookup each time.
        /// </summary>
        public static readonly int Shader_Color = Shader.PropertyToID("_Color");
        public static readonly int Shader_MainTex = Shader.PropertyToID("_MainTex");
        public static readonly int Shader_Cutoff = Shader.PropertyToID("_Cutoff");

        public static readonly int Anim_Play = Animator.StringToHash("Play");
    }
}
