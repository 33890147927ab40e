/*
 * Serializable app settings: the battle map, the server type, a list of backend and photon server
 * pairs, startup and debug flags, and a roomProps value paired with the useRoomProps flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DrataVia
{
    [Serializable]
    public class ServersConfig
    {
        public string backend;
        public string photon;
    }

    [Serializable]
    public class AppSettings
    {
        public MapsBattle mapBattle;
        public AppServerType serverType;
        public List<ServersConfig> servers;
        public bool skipStartWnd = true;
        public bool goBattle=false;
        public bool battleLog=false;
        public bool useRoomProps = false;
        public RoomProps roomProps;
    }
}
