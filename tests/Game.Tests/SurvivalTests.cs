using TALTATOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Survival's items and weapons (J20), buffs and ground volumes (J21) and HUD (J23), offline
	/// in TestSurvival, and the rules they rest on: swap and ammo merge, slot choice, buff stacking
	/// and expiry, volume enter and exit.
	/// </summary>
	public class SurvivalTests
	{
		static Run Survival()
		{
			var run = new Run("--scene", "TestSelectHero");
			run.Do("click 4", "click Red", "click TestSurvival", "click Offline", "wait 1");
			return run;
		}

		static Player Player { get { return GameLogic.Instance.player; } }
		static WeaponManager Weapons { get { return Player.m_weaponManager; } }
		static string Text(string path) { return Run.Get<Text>(path).text; }

		/// <summary>Puts a new test item at the player's feet; the next frames' trigger sees it.</summary>
		static GameItem Drop(Defined.ItemType type, int id)
		{
			GameLogic.Instance.GameItemManager.CreateItem(type, id, Player.GetTransform().position, false);
			return GameLogic.Instance.GameItemManager.GetItem(id);
		}

		/// <summary>Takes the player away from the mate that spawns on the same spot (it picks up too).</summary>
		static void Away(Run run)
		{
			Player.GetTransform().position = new Vector3(-8, 0, 5);
			run.Do("frames 2");
		}

		[Fact]
		public void J20_PickUpSwapUseAndDropItems()
		{
			var run = Survival();
			// Walking onto the rifle takes it: no ranged weapon is held yet.
			run.Do("stick MoveJoystick -1 0", "wait 0.9", "stick MoveJoystick 0 0", "wait 0.2");
			Weapon rifle = Weapons.CurrentRangedWeapon;
			Assert.Equal(Defined.ItemType.AutomaticRifle, rifle.type);
			Assert.Equal("15/30", Text("clipText"));
			// The next ranged weapon is offered; the pickup button swaps it, the rifle lies there.
			run.Do("stick MoveJoystick -1 0", "wait 1.4", "stick MoveJoystick 0 0", "wait 0.2");
			Assert.True(Run.Find("shootPickup").activeInHierarchy);
			run.Do("click shootPickup");
			Assert.NotSame(rifle, Weapons.CurrentRangedWeapon);
			Assert.True(rifle.GetGameObject.activeSelf);

			// A bandage into a slot; a tap uses it and heals over its ticks.
			Drop(Defined.ItemType.Bandage, -900);
			run.Do("frames 2");
			int slot = Player.currentItem[0] != null && Player.currentItem[0].Id == -900 ? 0 : 1;
			Player.hp = 50;
			run.Do("click itemButton" + slot, "wait 2");
			Assert.True(Player.hp > 50);
			Assert.Null(Player.currentItem[slot]);

			// Dragging an item out of its slot drops it on the ground again.
			GameItem shoes = Drop(Defined.ItemType.SpeedShoes, -901);
			run.Do("frames 2");
			slot = Player.currentItem[0] == shoes ? 0 : 1;
			run.Do("down itemButton" + slot, "drag itemButton" + slot + " 300 0", "exit itemButton" + slot, "up itemButton" + slot);
			Assert.Null(Player.currentItem[slot]);
			Assert.True(shoes.GetGameObject.activeSelf);

			// A box south of the spawn breaks under a shot (its clip plays, then it goes).
			Player.GetTransform().position = new Vector3(-3, 0, -10);
			Assert.Contains(Object.FindObjectsOfType<OMH2BindObject>(), b => b.GetObject() is Box && b.transform.position.z == -10);
			run.Do("stick ShootJoystick 1 0", "wait 0.3", "stick ShootJoystick 0 0", "wait 2");
			Assert.DoesNotContain(Object.FindObjectsOfType<OMH2BindObject>(), b => b.GetObject() is Box && b.transform.position.z == -10);

			// The heal point charges while the player stands in it (3 s), then is used up.
			Player.GetTransform().position = new Vector3(0, 0, -30);
			run.Do("wait 1.5");
			Assert.InRange(Run.Get<Slider>("healPointSlider").value, 0.4f, 0.6f);
			run.Do("wait 2");
			Assert.Null(GameLogic.Instance.GameItemManager.GetItem(-802));
			Assert.Null(Run.Find("healPointSlider"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J19_RifleBurstHurtsOnlyTheAimedMateAndPassesItemsAndPoison()
		{
			var run = Survival();
			// With the rifle, a burst east at the mates (x = 0, 2, 4): only the nearest shows damage.
			run.Do("stick MoveJoystick -1 0", "wait 0.9", "stick MoveJoystick 0 0", "wait 0.2");
			run.Do("stick ShootJoystick 1 0", "wait 0.5", "stick ShootJoystick 0 0");
			EffectNumber[] numbers = Object.FindObjectsOfType<EffectNumber>();
			Assert.NotEmpty(numbers);
			Assert.All(numbers, n => Assert.Equal(0f, n.transform.position.x, 2));
			// Bursts across the weapons lying west and across the poison are only seen.
			run.Do("stick ShootJoystick -1 0", "wait 1", "stick ShootJoystick 0 0");
			Player.GetTransform().position = new Vector3(-6, 0, -4);
			run.Do("stick ShootJoystick 0 -1", "wait 1", "stick ShootJoystick 0 0", "wait 1");
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void SameRangedWeaponMergesAmmoAndLeavesTheRest()
		{
			var run = Survival();
			run.Do("stick MoveJoystick -1 0", "wait 0.9", "stick MoveJoystick 0 0", "wait 0.2");
			Weapons.CurrentRangedWeapon.m_remainingAmmunition = 25;
			Weapon more = (Weapon)Drop(Defined.ItemType.AutomaticRifle, -902);
			run.Do("frames 2");
			Assert.Equal(30, Weapons.CurrentRangedWeapon.m_remainingAmmunition);
			Assert.Equal(10, more.m_remainingAmmunition);
			Assert.True(more.GetGameObject.activeSelf);
		}

		[Fact]
		public void ItemsFillTheFreeSlotThenThePromptChoosesOne()
		{
			var run = Survival();
			Away(run);
			GameItem a = Drop(Defined.ItemType.Bandage, -903);
			run.Do("frames 2");
			GameItem b = Drop(Defined.ItemType.SpeedShoes, -904);
			run.Do("frames 2");
			Assert.Same(a, Player.currentItem[0]);
			Assert.Same(b, Player.currentItem[1]);
			// Both full: the prompt's second button swaps slot 2, the old item lies there.
			GameItem c = Drop(Defined.ItemType.Silencer, -905);
			run.Do("frames 2", "click iconItemPickup1");
			Assert.Same(c, Player.currentItem[1]);
			Assert.True(b.GetGameObject.activeSelf);
		}
	
		[Fact]
		public void J21_VolumesAndItemBuffsTickAndEndWithIcons()
		{
			var run = Survival();
			IBuffManager buffs = Player.GetBuffManager();
			// Poison: the flame buff burns while the player stands in it and ends on leaving.
			Player.GetTransform().position = new Vector3(-6, 0, -10);
			run.Do("frames 2");
			int hp = Player.hp;
			Assert.True(buffs.HasBuff(Defined.BuffType.Flame));
			run.Do("wait 2.1");
			Assert.Equal(hp - 10, Player.hp);
			Away(run);
			Assert.False(buffs.HasBuff(Defined.BuffType.Flame));
			hp = Player.hp;
			run.Do("wait 1.1");
			Assert.Equal(hp, Player.hp);

			// A bandage's heal buff shows its icon and countdown, then ends and takes it away.
			Drop(Defined.ItemType.Bandage, -910);
			run.Do("frames 2", "click itemButton0", "wait 1");
			Transform icons = Run.Find("BuffIcons").transform;
			Assert.Equal(3, icons.childCount);
			Slider bar = icons.GetChild(2).GetComponentInChildren<Slider>();
			Assert.InRange(bar.value, 0.7f, 0.9f);
			run.Do("wait 5.5");
			Assert.False(buffs.HasBuff(Defined.BuffType.Heal));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void SandSlowsUntilLeftAndWaterWashesTheMark()
		{
			var run = Survival();
			float speed = Player.MoveSpeed;
			Player.GetTransform().position = new Vector3(-12, 0, -10);
			run.Do("frames 2");
			Assert.Equal(speed / 2, Player.MoveSpeed, 3);
			Assert.True(Player.isInSand);
			Away(run);
			Assert.Equal(speed, Player.MoveSpeed, 3);

			Player.GetBuffManager().AddBuff(new Buff(Defined.BuffType.Mark, 1, 0, 30, true));
			Player.GetTransform().position = new Vector3(-18, 0, -10);
			run.Do("frames 2");
			Assert.True(Player.isInWater);
			Assert.False(Player.GetBuffManager().HasBuff(Defined.BuffType.Mark));
		}

		[Fact]
		public void SlowStacksToItsCapAndEndsAtItsDuration()
		{
			var run = Survival();
			IBuffManager buffs = Player.GetBuffManager();
			float speed = Player.MoveSpeed;
			for (int i = 0; i < 3; i++) buffs.AddBuff(new Buff(Defined.BuffType.SlowDown, 0.5f, 0, 1, true), 2);
			// Two stacks: half, then half again; the third only restarts the clock.
			Assert.Equal(speed / 4, Player.MoveSpeed, 3);
			run.Do("wait 1.1");
			Assert.False(buffs.HasBuff(Defined.BuffType.SlowDown));
			Assert.Equal(speed, Player.MoveSpeed, 3);
		}

		[Fact]
		public void J23_HudClockLogBubbleEmojiAndSoundToggle()
		{
			var run = Survival();
			string clock = Text("timeText");
			run.Do("wait 2");
			Assert.NotEqual(clock, Text("timeText"));
			// The minimap marks the heal point, and the dummy decoy once it is used.
			Assert.Single(Run.Find("Minimap").GetComponentsInChildren<MinimapIndicate>());
			Away(run);
			Drop(Defined.ItemType.Dummy, -920);
			run.Do("frames 2", "click itemButton0", "wait 0.5");
			Assert.Contains(Run.Find("Minimap").GetComponentsInChildren<RectTransform>(), t => t.name == "enemy");
			Player.GetTransform().position = Vector3.zero;

			// The last shot of a clip: the ammo shows it and the player's bubble complains.
			run.Do("stick MoveJoystick -1 0", "wait 0.9", "stick MoveJoystick 0 0", "wait 0.2");
			Weapons.CurrentRangedWeapon.m_remainingAmmunition = 1;
			run.Do("stick ShootJoystick 0 1", "wait 1", "stick ShootJoystick 0 0", "wait 0.5");
			Assert.Equal(0, Weapons.CurrentRangedWeapon.m_remainingAmmunition);
			Assert.Equal("0/30", Text("clipText"));
			Assert.True(Player.dialogManager.GameObject.activeInHierarchy);

			// The emoji grid opens from its button and a tap plays the emoji over the player; it ends
			// on its own, so a later one plays too.
			GameObject emoji = Player.GetTransform().Find("Emoji").gameObject;
			run.Do("click EmojiButton", "click 0");
			Assert.True(emoji.activeSelf);
			run.Do("wait 3.5");
			Assert.False(emoji.activeSelf);
			run.Do("click 1");
			Assert.True(emoji.activeSelf);

			// The settings menu's sound toggle turns the saved sound switch off.
			run.Do("click SetButton", "click Sound");
			Assert.False(DataCenter.Save().PlaySound);
			run.Do("click Sound");
			Assert.True(DataCenter.Save().PlaySound);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J23_SoundToggleOffMutesTheMeleeSwing()
		{
			var run = new Run("--scene", "TestSelectHero");
			// Youngman walks onto the sword north of the spawn; its swing plays the weapon's sound.
			run.Do("click 2", "click Red", "click TestSurvival", "click Offline", "wait 1", "stick MoveJoystick 0 1", "wait 0.75", "stick MoveJoystick 0 0");
			Assert.Equal(Defined.ItemType.Sword, Weapons.CurrentMeleeWeapon.type);
			AudioSource[] sounds = Run.Find("SoundRoot").GetComponentsInChildren<AudioSource>();
			run.Do("click SetButton", "click Sound", "stick MeleeJoystick 1 0", "wait 0.5", "stick MeleeJoystick 0 0", "wait 0.5");
			Assert.DoesNotContain(sounds, s => s.isPlaying);
			run.Do("click Sound", "stick MeleeJoystick 1 0", "wait 0.5", "stick MeleeJoystick 0 0");
			Assert.Contains(sounds, s => s.isPlaying);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
