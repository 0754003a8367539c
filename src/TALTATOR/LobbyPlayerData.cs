using UnityEngine;

namespace TALTATOR
{
    /// <summary>
    /// One player of the room as the lobby and the match start tell it: who, which hero and look,
    /// where and with how much hp and shield the player starts, and the team.
    /// </summary>
    public class LobbyPlayerData
    {
        public string uid;
        public string userName;
        public Defined.AvatarType avatarType;
        public Vector3 position;
        public int hpMax;
        public int hp;
        public int defMax;
        public int def;
        public int selectHeroIndex;
        public Defined.GroupType groupType;
    }
}
