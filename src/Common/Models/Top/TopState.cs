/*
 * Plain data for a scored player list: each PlayerTopState holds one player's identity and score,
 * and TopState keys such entries in a dictionary alongside a name, an end time and a minimum
 * score.
 */
using System;
using System.Collections.Generic;

namespace Common.Models.Top
{
    public class PlayerTopState
    {
        public PlayerTopState()
        {
            
        }

        public string ProfileToken { get; set; }
        public string PlayerId { get; set; }
        public string Name { get; set; }
        public int Score { get; set; }
    }
    
    public class TopState
    {
        public TopState()
        {
            Players = new Dictionary<string, PlayerTopState>();
        }

        public string Name { get; set; }
        public Dictionary<string, PlayerTopState> Players { get; set; }
        public DateTime EndTime { get; set; }
        public int MinScore { get; set; }
    }
}
