using TALTATOR;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Capture the flag offline (J24) and the in-match controls (J26), then the flag rules: a cast
	/// ends on moving or a knockback hit, only the enemy flag is offered, the own flag is put back,
	/// a capture needs the own flag at home; the back button online.
	/// </summary>
	public class FlagTests : System.IDisposable
	{
		public void Dispose()
		{
			Defined.CAMERA_OFFSET_DIS = 25;
			Defined.CAMERA_OFFSET_ANGLE = 43;
			Defined.CAMERA_FOV = 25;
		}

		/// <summary>The hero select screen, then the given scene offline with hero 0 (team 1, red).</summary>
		static Run Battle(string scene)
		{
			var run = new Run("--scene", "TestSelectHero");
			run.Do("click 0", "click Red", "click " + scene, "click Offline", "wait 1");
			return run;
		}

		static GameLogic Logic { get { return GameLogic.Instance; } }
		static Player Player { get { return Logic.player; } }
		static string Text(string name) { return Run.Get<UnityEngine.UI.Text>(name).text; }

		[Fact]
		public void J24_PickUpCarryHomeAndPutDownTheEnemyFlag()
		{
			var run = Battle("TestFlag");
			Assert.NotNull(Run.Find("TargetArrowEnemyFlag(Clone)"));
			Assert.Null(Run.Find("btPickup"));
			// The blue flag stands at x = 10; the hero walks from x = -3 to beside it.
			run.Do("stick MoveJoystick 1 0", "wait 2.5", "stick MoveJoystick 0 0", "wait 0.2");
			Assert.Null(run.Do("down btPickup", "wait 1"));
			Assert.Equal("Casting", Player.GetCurrentAIState().name);
			Assert.True(Run.Find("sliderCasting").activeSelf);
			run.Do("wait 1.1");
			Assert.Equal("000", Logic.flagBlueOnPlayerId);
			Assert.Same(Player.GetTransform(), Logic.FlagBlueTranform.parent);
			Assert.Equal("MidageMan grab the flag.", Text("UI/MessageBox/Text"));
			Assert.Equal("0", Text("pickupTimesRedText"));
			Assert.Null(Run.Find("sliderCasting"));
			// Put down at once where the hero stands.
			run.Do("stick MoveJoystick -1 0", "wait 1", "stick MoveJoystick 0 0", "wait 0.2");
			Vector3 at = Player.GetTransform().position;
			run.Do("down btPutdown");
			Assert.Equal("", Logic.flagBlueOnPlayerId);
			Assert.False(Logic.isFlagBlueInBase);
			Assert.Equal(at, Logic.FlagBlueTranform.position);
			// Taken again and carried into the own base (x = -10): the flag goes home and scores.
			run.Do("down btPickup", "wait 2.2", "stick MoveJoystick -1 0", "wait 5", "stick MoveJoystick 0 0");
			Assert.True(Logic.isFlagBlueInBase);
			Assert.Equal(new Vector3(10, 0, 0), Logic.FlagBlueTranform.position);
			Assert.Equal("0", Text("scoreRedText"));
			Assert.Equal("we got the flag by MidageMan", Text("UI/MessageBox/Text"));
			// The first message faded out long before; this one shows.
			Assert.True(Run.Get<UnityEngine.UI.Text>("UI/MessageBox/Text").color.a > 0.5f);
			Assert.Equal("09:45", Text("timeText"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J26_CameraSlidersModeLabelAndBackButtons()
		{
			var run = Battle("TestFlag");
			Assert.Equal("mode: Flag", Text("GameMode"));
			Assert.Equal("(25)", Text("yText"));
			run.Do("drag camareY 20 0", "frames 1");
			Assert.Equal(35f, Defined.CAMERA_OFFSET_DIS, 3);
			Assert.Equal("(35)", Text("yText"));
			Vector3 camera = Logic.GetCameraWrap().transform.position;
			Assert.Equal(35f, Vector3.Distance(camera, Player.GetTransform().position), 2);
			run.Do("drag camareZ 52 0", "drag camareFOV 5 0", "frames 1");
			Assert.Equal(90f, Defined.CAMERA_OFFSET_ANGLE, 3);
			Assert.Equal(30.03f, Defined.CAMERA_FOV, 3);
			Assert.Equal(Player.GetTransform().position.z, Logic.GetCameraWrap().transform.position.z, 2);
			run.Do("click OfflineMenuContinue", "click OfflineMenuBack", "frames 1");
			Assert.Equal("TestSelectHero", run.Do("scene"));
			run.Do("click TestRandom", "click Offline", "wait 0.5", "click GameSceneBack", "frames 1");
			Assert.Equal("UIGameOver", run.Do("scene"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void MovingEndsTheCastWithoutTheFlag()
		{
			var run = Battle("TestFlag");
			Player.GetTransform().position = new Vector3(9, 0, 0);
			run.Do("frames 2", "down btPickup", "wait 1", "stick MoveJoystick 0 1", "wait 0.2", "stick MoveJoystick 0 0", "wait 1.5");
			Assert.NotEqual("Casting", Player.GetCurrentAIState().name);
			Assert.Equal("", Logic.flagBlueOnPlayerId);
			Assert.Null(Run.Find("sliderCasting"));
		}

		[Fact]
		public void AKnockbackHitEndsTheCastWithoutTheFlag()
		{
			var run = Battle("TestFlag");
			Player.GetTransform().position = new Vector3(9, 0, 0);
			Player.SetStartGod(false);
			run.Do("frames 2", "down btPickup", "wait 1");
			Character mate = Logic.allPlayer["1110"];
			Player.OnHit(new HitInfo(mate.hitInfo) { damage = 1, repelDistance = 0.5f });
			Assert.Equal("Repel", Player.GetCurrentAIState().name);
			// The knockback ends back in the cast, which starts over.
			run.Do("wait 1.5");
			Assert.Equal("Casting", Player.GetCurrentAIState().name);
			Assert.Equal("", Logic.flagBlueOnPlayerId);
			run.Do("wait 1");
			Assert.Equal("000", Logic.flagBlueOnPlayerId);
		}

		[Fact]
		public void OnlyTheEnemyFlagIsOfferedAndTheOwnIsPutBack()
		{
			var run = Battle("TestFlag");
			// Beside the own (red) flag at home nothing is offered.
			Player.GetTransform().position = new Vector3(-9, 0, 0);
			run.Do("frames 2");
			Assert.Null(Run.Find("btPickup"));
			Assert.Null(Run.Find("btPutback"));
			// An enemy takes the red flag and drops it at x = 0: the hero there may put it back.
			Logic.PickupFlag("1110", 0);
			Assert.Equal("0", Text("pickupTimesBlueText"));
			Logic.allPlayer["1110"].GetTransform().position = Vector3.zero;
			Logic.PutdownFlag("1110");
			Player.GetTransform().position = new Vector3(0, 0, -1);
			run.Do("frames 2");
			Assert.Null(Run.Find("btPickup"));
			run.Do("down btPutback", "wait 2.2");
			Assert.True(Logic.isFlagRedInBase);
			Assert.Equal(new Vector3(-10, 0, 0), Logic.FlagRedTranform.position);
			Assert.Equal("MidageMan put flag in our base", Text("UI/MessageBox/Text"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void NoCaptureWhileTheOwnFlagIsAway()
		{
			var run = Battle("TestFlag");
			Logic.PickupFlag("1110", 0);
			Logic.PickupFlag("000", 0);
			Player.GetTransform().position = new Vector3(-7, 0, 0);
			run.Do("stick MoveJoystick -1 0", "wait 0.5", "stick MoveJoystick 0 0");
			Assert.Equal("000", Logic.flagBlueOnPlayerId);
			Assert.Equal("", Text("scoreRedText"));
		}

		[Fact]
		public void OnlineBackGoesToHeroSelectOnlyWithNoEnemyNear()
		{
			var run = Battle("TestFlag");
			Util.s_offlineMode = false;
			run.Do("click OfflineMenuBack", "frames 1");
			Assert.Equal(GameLogic.State.Game, Logic.GameState);
			foreach (string uid in new[] { "1110", "1111", "1112" }) Logic.allPlayer[uid].GetTransform().position = new Vector3(-60, 0, 60);
			run.Do("click OfflineMenuBack", "frames 1");
			Assert.Equal(GameLogic.State.SelectHero, Logic.GameState);
			Assert.False(Run.Find("UI/EasyTouch").activeSelf);
			run.Do("click OfflineMenuContinue", "frames 1");
			Assert.Equal(GameLogic.State.Game, Logic.GameState);
			Assert.True(Run.Find("UI/EasyTouch").activeSelf);
		}

		[Fact]
		public void SurvivalBackStaysAndOnlineTheConfigPanelHides()
		{
			var run = Battle("TestSurvival");
			run.Do("click OfflineMenuBack", "frames 1");
			Assert.Equal("TestSurvival", run.Do("scene"));
			run = new Run("--scene", "TestRandom", "--no-network");
			run.Do("frames 2");
			Assert.Null(Run.Find("ConfigPanel"));
			Assert.Equal("mode: Random", Text("GameMode"));
		}
	}
}
