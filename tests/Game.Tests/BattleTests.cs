/*
 * Each test drives the game through Run command strings (frames, waits, clicks, stick and axis
 * input) and then reads the result from GameLogic.Instance, DataCenter and scene objects. The
 * J-numbered tests play real input. The later tests call the character API directly
 * (ChangeAIState, OnHit, GetHitDamage and the enemy queries) once Battle has loaded a match.
 * Player and Mate read the live GameLogic singleton, so they only mean something after a battle
 * has loaded. Most tests end by asserting Engine.Exceptions is empty, so any exception collected
 * there during the run fails them.
 */
using System.Linq;
using TALTATOR;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The offline match (J16..J19) from the hero select screen, and the rules the fight rests on:
	/// the FSM's queued changes, knockback, damage with shield and defence, range and sector queries.
	/// </summary>
	public class BattleTests
	{
		/// <summary>Picks a hero, a team and a scene on the select screen, then plays offline.</summary>
		static Run Battle(int hero, string scene)
		{
			var run = new Run("--scene", "TestSelectHero");
			// The commands run in order: one frame for the select screen, then clicks on the hero
			// index, the Red team, the scene and Offline, then one second for the match to load.
			run.Do("frames 1", "click " + hero, "click Red", "click " + scene, "click Offline", "wait 1");
			return run;
		}

		static Player Player { get { return GameLogic.Instance.player; } }
		static Character Mate(string uid) { return GameLogic.Instance.allPlayer[uid]; }

		[Fact]
		public void J16_SelectHeroTeamAndSceneThenOfflineLoadsTheBattle()
		{
			var run = Battle(2, "TestSurvival");
			Assert.Equal("TestSurvival", run.Do("scene"));
			Assert.True(Util.s_offlineMode);
			// The picks made on the select screen must show up in the shared state: Survival mode
			// for TestSurvival and index 2 for the hero clicked.
			Assert.Equal(Defined.GameMode.Survival, DataCenter.State().gameMode);
			Assert.IsType<PlayerYoungman>(Player);
			Assert.Equal(2, DataCenter.State().selectHeroIndex);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J17_PlayerAndMatesSpawnWithBarsArrowsAndFaceIndicator()
		{
			var run = Battle(0, "TestSurvival");
			Assert.Equal("000", Player.uid);
			// The hero is 000 and the three mates are 1110 to 1112; sorting the keys makes the
			// check independent of spawn order.
			Assert.Equal(new[] { "000", "1110", "1111", "1112" }, GameLogic.Instance.allPlayer.Keys.OrderBy(k => k));
			// One hp bar and one mp bar per character: 4 = the hero plus three mates.
			Assert.Equal(4, Run.Find("HpBars").GetComponentsInChildren<UIHpBar>().Length);
			Assert.Equal(4, Run.Find("HpBars").GetComponentsInChildren<UIMpBar>().Length);
			// Cast<Player> throws if any member is not a Player, so this also checks that every
			// spawned character is one.
			foreach (Player p in GameLogic.Instance.allPlayer.Values.Cast<Player>())
			{
				Assert.NotNull(p.targetArrow);
				Assert.NotNull(p.faceIndicate);
			}
			Vector3 camera = GameLogic.Instance.GetCameraWrap().transform.position;
			// The xUnit precision of 1 compares both values rounded to one decimal place, so the
			// camera must track the hero's x.
			Assert.Equal(Player.GetTransform().position.x, camera.x, 1);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J17_OfflineWithNoScenePickedPlaysTheDefaultFreedomMatch()
		{
			var run = new Run("--scene", "TestSelectHero");
			run.Do("frames 1", "click 2", "click Offline", "wait 1");
			Assert.Equal("TestFreedom", run.Do("scene"));
			Assert.Equal(new[] { "000", "1110", "1111", "1112" }, GameLogic.Instance.allPlayer.Keys.OrderBy(k => k));
			Assert.Equal(4, Run.Find("HpBars").GetComponentsInChildren<UIHpBar>().Length);
			run.Do("axis Horizontal 1", "wait 0.5", "axis Horizontal 0", "wait 0.5");
			// With no scene clicked the match is TestFreedom; half a second of Horizontal 1 must
			// leave the hero right of x = -1.
			Assert.True(Player.GetTransform().position.x > -1f);
			Assert.Equal(Player.GetTransform().position.x, GameLogic.Instance.GetCameraWrap().transform.position.x, 1);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J17_RandomModeSpawnsTheAllyDrivenByAi()
		{
			Battle(1, "TestRandom");
			// In TestRandom the uid 222 is an AI-driven ally on the hero's Team1, while the mates
			// are on Team2.
			Character ally = Mate("222");
			Assert.True(ally.aiControl);
			Assert.Equal(Defined.GroupType.Team1, ally.groupType);
			Assert.Equal(Defined.GroupType.Team2, Mate("1110").groupType);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J18_MoveStickMovesTheHeroAndTheCameraFollows()
		{
			var run = Battle(2, "TestSurvival");
			run.Do("stick MoveJoystick 1 0", "wait 1", "stick MoveJoystick 0 0", "wait 0.5");
			float x = Player.GetTransform().position.x;
			// One second of full right stick plus a half-second stop must end between x = 5 and
			// 6.2.
			Assert.InRange(x, 5f, 6.2f);
			Assert.Equal(x, GameLogic.Instance.GetCameraWrap().transform.position.x, 1);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J18_KeyboardAxisMovesTheHero()
		{
			var run = Battle(0, "TestRandom");
			float start = Player.GetTransform().position.z;
			run.Do("axis Vertical 1", "wait 0.5", "axis Vertical 0", "wait 0.2");
			// Half a second of Vertical 1 must move the hero 2 to 3 units along z.
			Assert.InRange(Player.GetTransform().position.z - start, 2f, 3f);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J18_WalkingOffTheLedgeFallsAndLandsOnTheGroundBelow()
		{
			var run = Battle(2, "TestSurvival");
			run.Do("stick MoveJoystick 1 0", "wait 1.95");
			// The walk is split at 1.95 s so the state is read just after the hero passes the
			// ledge, while it is still falling.
			run.Do("wait 0.1");
			Assert.Equal("FallDown", Player.GetCurrentAIState().name);
			run.Do("stick MoveJoystick 0 0", "wait 1");
			// Once landed, the hero stands at y = -2 to two decimals and has left FallDown.
			Assert.Equal(-2f, Player.GetTransform().position.y, 2);
			Assert.NotEqual("FallDown", Player.GetCurrentAIState().name);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J18_GrassHidesAndTeamVisionShowsOthers()
		{
			var run = Battle(0, "TestRandom");
			Player mate = (Player)Mate("1110");
			Assert.True(mate.visableOnMinimap);
			Assert.True(mate.targetArrow.activeSelf);
			// In the grass the mate is hidden from the team outside it, however near.
			mate.GetTransform().position = new Vector3(-1.5f, 0, -4);
			// The position is set directly, so a few frames must pass before the grass and
			// visibility checks see it.
			run.Do("frames 3");
			Assert.True(mate.isInGrass);
			Assert.False(mate.visableOnMinimap);
			Assert.False(mate.targetArrow.activeSelf);
			// The hero walks into the same patch and sees it again.
			run.Do("axis Vertical -1", "wait 0.6", "axis Vertical 0", "frames 3");
			Assert.Equal("grass1", Player.grassID);
			Assert.True(mate.visableOnMinimap);
			// Out of every Team1 member's view the mate is hidden again.
			mate.GetTransform().position = new Vector3(-60, 0, 60);
			run.Do("frames 3");
			Assert.False(mate.visableOnMinimap);
			Assert.False(mate.targetArrow.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J19_MeleeStickHitsTheMateInFrontAndShowsTheDamage()
		{
			var run = Battle(2, "TestSurvival");
			run.Do("stick MoveJoystick 1 0", "wait 1", "stick MoveJoystick 0 0", "wait 0.2");
			// Mate 1112 stands at x = 4, behind the hero at x = 5.5.
			run.Do("stick MeleeJoystick -1 0", "wait 0.3");
			Assert.Contains(Object.FindObjectsOfType<EffectNumber>(), n => n.type == EffectNumber.EffectNumType.Damge);
			run.Do("wait 0.3", "stick MeleeJoystick 0 0");
			// The melee hit costs 1112 exactly 9 hp, and 1110 keeps full hp.
			Assert.Equal(Mate("1112").hpMax - 9, Mate("1112").hp);
			Assert.Equal(Mate("1110").hpMax, Mate("1110").hp);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J19_ShootStickFiresThePickedUpRifleAtTheMates()
		{
			var run = Battle(2, "TestSurvival");
			// The rifle lies 4 units left of the spawn; walking onto it takes it (15 of 30 rounds).
			run.Do("stick MoveJoystick -1 0", "wait 0.75", "stick MoveJoystick 0 0", "wait 0.5");
			Assert.Equal(Defined.WeaponType.AutomaticRifle, Player.m_weaponManager.CurrentRangedWeapon.m_weaponType);
			// The ammunition is read before firing, so a lower count afterwards proves shots were
			// fired.
			int rounds = Player.m_weaponManager.CurrentRangedWeapon.m_remainingAmmunition;
			run.Do("stick ShootJoystick 1 0", "wait 1", "stick ShootJoystick 0 0", "wait 1");
			Assert.True(Player.m_weaponManager.CurrentRangedWeapon.m_remainingAmmunition < rounds);
			Assert.True(Mate("1110").shieldValue < 50);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J19_AllyShootsArrowsThatHitTheNearestMate()
		{
			var run = Battle(1, "TestRandom");
			run.Do("wait 3");
			Assert.Contains(Run.Find("ObjectRoot").GetComponentsInChildren<Transform>(true), t => t.name == "Arrow");
			// The nearest mate takes the arrows on its shield; the others are untouched.
			Assert.True(Mate("1112").shieldValue < 50);
			Assert.Equal(50, Mate("1110").shieldValue);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void FsmChangesAreQueuedUntilTheNextUpdate()
		{
			var run = Battle(0, "TestRandom");
			Character mate = Mate("1110");
			// The change is accepted but only queued: the state stays Idle and NextState holds
			// Move until the next frame runs.
			Assert.True(mate.ChangeAIState("Move", true));
			Assert.Equal("Idle", mate.GetCurrentAIState().name);
			AIState move = mate.GetAIState("Move");
			Assert.Same(move, mate.GetCurrentAIState().NextState());
			run.Do("frames 1");
			Assert.NotEqual("Idle", mate.GetCurrentAIState().name);
			// An unknown name queues the default state.
			mate.ChangeAIState("NoSuchState", true);
			// An unknown name still queues a change, to the default state.
			Assert.Same(mate.GetDefaultAIState(), mate.GetCurrentAIState().NextState());
		}

		[Fact]
		public void KnockbackPushesAwayFromTheSourceThenReturnsToTheLastState()
		{
			var run = Battle(0, "TestRandom");
			Character mate = Mate("1110");
			Vector3 start = mate.GetTransform().position;
			Vector3 away = (start - Player.GetTransform().position).normalized;
			mate.OnHit(new HitInfo(Player.hitInfo) { damage = 1, repelDistance = 2f });
			Assert.Equal("Repel", mate.GetCurrentAIState().name);
			run.Do("wait 0.3");
			Vector3 moved = mate.GetTransform().position - start;
			Assert.Equal(2f, moved.magnitude, 1);
			// A dot product above 0.99 keeps the push within about 8 degrees of the line from the
			// hero to the mate.
			Assert.True(Vector3.Dot(moved.normalized, away) > 0.99f);
			// Repel is enter-only: the mate goes back to the state before it.
			Assert.Equal("Idle", mate.GetCurrentAIState().name);
			Assert.Equal("Idle", mate.GetLastAIState().name);
		}

		[Fact]
		public void ShieldAbsorbsFirstAndOnlyTheOverflowHurts()
		{
			Battle(0, "TestRandom");
			Character mate = Mate("1110");
			HitInfo hit = new HitInfo(Player.hitInfo) { damage = 25, attackNature = Defined.Natrue.Spell };
			mate.shieldValue = 10;
			mate.OnHit(hit);
			// 25 damage against a shield of 10: the shield takes 10 and the remaining 15 comes off
			// hp.
			Assert.Equal(mate.hpMax - 15, mate.hp);
			mate.shieldValue = 40;
			int hp = mate.hp;
			mate.OnHit(hit);
			// 25 damage against a shield of 40 leaves 15 on the shield and hp untouched.
			Assert.Equal(15, mate.shieldValue);
			Assert.Equal(hp, mate.hp);
		}

		[Fact]
		public void PhysicalDefenceIsTakenOffTheDamage()
		{
			Battle(0, "TestRandom");
			Character mate = Mate("1110");
			mate.shieldValue = 0;
			mate.defPHY = 4;
			HitResultInfo result = mate.GetHitDamage(new HitInfo(Player.hitInfo) { damage = 10, attackNature = Defined.Natrue.PHY });
			// With the shield at 0, 10 physical damage less defPHY 4 gives 6.
			Assert.Equal(6f, result.damage, 2);
		}

		[Fact]
		public void RangeAndSectorFindOnlyTheEnemiesTheyCover()
		{
			Battle(0, "TestRandom");
			Vector3 at = Player.GetTransform().position;
			// Nothing in range gives null; a hit list may end in nulls for the skipped entries.
			Assert.Null(Player.GetEnemiesInRange(at, 3f));
			OMH2ActiveObject[] all = Player.GetEnemiesInRange(at, 20f).Where(o => o != null).ToArray();
			// Within 20 units the three mates are found; the AI ally 222 is on the hero's team and
			// is left out.
			Assert.Equal(3, all.Length);
			Assert.DoesNotContain(Mate("222"), all);
			// All three mates lie in the 45-degree sector around +x, and none in the one around
			// -x, which gives an empty array rather than null.
			Assert.Equal(3, Player.GetEnemiesInSector(at, 20f, Vector3.right, 45f).Length);
			Assert.Empty(Player.GetEnemiesInSector(at, 20f, Vector3.left, 45f));
		}
	}
}
