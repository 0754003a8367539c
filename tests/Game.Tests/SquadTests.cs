/*
 * Covers the squad battle scene. The team saved in PlayerPrefs picks the heroes, and the squad
 * walks right while spawn points appear ahead of it. The target queries and the failed state
 * follow the player and computer lists. Battle writes or clears the TeamData key and zeroes the
 * static enemy count before opening GameBattle. Dispose clears the key and the three Util switches
 * again, because both are persisted or static state that would otherwise leak into the next test.
 */
using System.Linq;
using TALTATOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SquadTests : System.IDisposable
    {
        // Each test leaves no team and no switch flipped behind it.
        public void Dispose()
        {
            PlayerPrefs.DeleteKey("TeamData");
            Util.s_autoCollect = Util.s_autoSkill = Util.s_zAxis = false;
        }

        // The squad battle with the saved team (none: the first team of four).
        static Run Battle(string team = null)
        {
            // With no key the scene saves a first team of four; otherwise each comma-separated
            // pair yields one hero, so 3:0,1:1 gives two heroes.
            if (team == null) PlayerPrefs.DeleteKey("TeamData"); else PlayerPrefs.SetString("TeamData", team);
            // With no enemies counted the squad keeps walking; raising the count stops it.
            GameBattle.s_enemyCount = 0;
            var run = new Run("--scene", "GameBattle");
            // One frame lets the scene create the heroes before they are read.
            run.Do("frames 1");
            return run;
        }

        static float[] HeroesX() { return GameBattle.Instance.GetPlayerAliveList().Select(p => p.GetTransform().position.x).ToArray(); }

        [Fact]
        public void TheSquadWalksRightRevealsSpawnPointsAndItsButtonsFlipTheSwitches()
        {
            var run = Battle();
            float[] start = HeroesX();
            Assert.Equal(4, start.Length);
            Assert.DoesNotContain(Run.Find("EnemySpawnManager").GetComponentsInChildren<EnemySpawnWavePoint>(), p => p.gameObject.activeSelf);
            run.Do("wait 5");
            float[] now = HeroesX();
            // Each of the four heroes must have moved more than 3 along x in five seconds.
            Assert.All(Enumerable.Range(0, 4), i => Assert.True(now[i] > start[i] + 3));
            SquadController squad = GameBattle.Instance.GetSquadController();
            Assert.True(squad.moveDistnce >= GameBattle.s_nextBattleDistance);
            // Trim strips the letters of Distance, the colon and m from both ends, so a label of
            // Distance:12m becomes 12.
            Assert.True(int.Parse(Run.Get<Text>("Canvas/Distance").text.Trim('D', 'i', 's', 't', 'a', 'n', 'c', 'e', ':', 'm')) >= GameBattle.s_nextBattleDistance);
            EnemySpawnWavePoint shown = Run.Find("EnemySpawnManager").GetComponentsInChildren<EnemySpawnWavePoint>().First();
            // The first spawn point returned lies beyond the rightmost starting hero.
            Assert.True(shown.transform.position.x > start.Max());

            run.Do("click Canvas/AutoCollect", "click Canvas/AutoSkill", "click Canvas/ZAxis");
            Assert.True(Util.s_autoCollect && Util.s_autoSkill && Util.s_zAxis);
            Assert.Equal("Z Axis : True", Run.Get<Text>("Canvas/ZAxis/Text").text);
            run.Do("click Canvas/Quit", "frames 1");
            Assert.Equal("EditTeam", run.Do("scene"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheSavedTeamFormsTheSquadAndAFirstTeamIsSavedWhenThereIsNone()
        {
            Battle("3:0,1:1");
            Assert.Equal(new[] { "YoungWoman", "MidageWoman" }, GameBattle.Instance.GetPlayerAliveList().Select(p => p.modelName));
            // This call clears the key, so the scene writes the default team 0:0,1:1,2:2,3:3 back.
            Battle();
            Assert.Equal("0:0,1:1,2:2,3:3", PlayerPrefs.GetString("TeamData"));
        }

        [Fact]
        public void AFoeStopsTheSquadAndTheTargetQueriesAnswerFromTheOtherSide()
        {
            var run = Battle("0:0,1:1");
            GameBattle battle = GameBattle.Instance;
            Assert.Empty(battle.GetTargetList(OMH2ActiveObject.Clique.Player));
            // Before any foe exists, the players' side has no targets, while the computer's side
            // targets the living players.
            Assert.Equal(battle.GetPlayerAliveList(), battle.GetTargetList(OMH2ActiveObject.Clique.Computer));
            // Team 0:0,1:1 has two heroes, and each is counted under either melee or line attack.
            Assert.Equal(2, battle.GetPlayerListByAttackType(Defined.AttackType.Melee).Length + battle.GetPlayerListByAttackType(Defined.AttackType.Line).Length);

            Player foe = new Player();
            // A foe is built by hand at x = 20 and added to the computer list. The enemy count is
            // raised with it, and that is what idles the squad.
            foe.Initialize(Resources.Load<GameObject>("Models/Heroes/Rogue"), "Foe");
            foe.GetTransform().position = new Vector3(20, 0, 0);
            battle.AddObjToComputerList(foe);
            GameBattle.s_enemyCount++;
            run.Do("frames 2");
            Assert.Equal(SquadController.SquadControllerStateType.SquadControllerStateIdle, battle.GetSquadController().State);
            Assert.Equal(new OMH2ActiveObject[] { foe }, battle.GetTargetList(OMH2ActiveObject.Clique.Player));
            Assert.Same(foe, battle.GetNearestObjFromTargetList(Vector3.zero, OMH2ActiveObject.Clique.Player));
            Assert.Same(foe, battle.GetTheFrontObjFromTargetList(OMH2ActiveObject.Clique.Player));
            // The front object is the living player with the largest x; the test expects it also
            // to be the one nearest the foe.
            OMH2ActiveObject front = battle.GetPlayerAliveList().OrderBy(p => p.GetTransform().position.x).Last();
            Assert.Same(front, battle.GetTheFrontObjFromTargetList(OMH2ActiveObject.Clique.Computer));
            Assert.Same(front, battle.GetNearestObjFromTargetList(foe.GetTransform().position, OMH2ActiveObject.Clique.Computer));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TheBattleIsFailedWhenNoPlayerIsAlive()
        {
            var run = Battle("0:0,1:1");
            GameBattle battle = GameBattle.Instance;
            // With one of two players dead the game keeps running; the second death, seen a frame
            // later, sets Failed with two entries in the dead list.
            battle.AddObjToPlayerDeadList(battle.GetPlayerByIndex(0));
            run.Do("frames 1");
            Assert.Equal(GameBattle.State.Game, battle.GameState);
            battle.AddObjToPlayerDeadList(battle.GetPlayerByIndex(1));
            run.Do("frames 1");
            Assert.Equal(GameBattle.State.Failed, battle.GameState);
            Assert.Equal(2, battle.GetPlayerDeadList().Length);
        }
    }
}
