/*
 * Maps a Defined.PlayerType to a Player subclass, and each call builds a new object.
 */
using UnityEngine;
using static DataConf;
using TALTATOR;

namespace TALTATOR
{
    public class CharacterBuilder
    {
        public static Player CreatePlayer(Defined.PlayerType type)
        {
            switch (type)
            {
                case Defined.PlayerType.MidageMan:
                    return new PlayerMidageMan();
                case Defined.PlayerType.MidageWoman:
                    return new PlayerMidageWoman();
                case Defined.PlayerType.Youngman:
                    return new PlayerYoungman();
                case Defined.PlayerType.YoungWoman:
                    return new PlayerYoungWoman();
                // Any PlayerType not listed above falls back to a plain Player instead of
                // throwing.
                default:
                    return new Player();
            }
        }
    }
}
