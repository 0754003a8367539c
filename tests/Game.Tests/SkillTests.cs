using System.Collections.Generic;
using TALTATOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Hero skills (J22) cast from the battle HUD's skill buttons, and the rules they rest on:
	/// the condition (silence, cooldown, energy), the phases' order, the targets by area and side.
	/// Heroes.xml: 3 YoungWoman casts HealSimple and HuDun (shield buff), 4 Mechanician LuoLei (area damage).
	/// </summary>
	public class SkillTests
	{
		static Run Battle(int hero, string scene)
		{
			var run = new Run("--scene", "TestSelectHero");
			run.Do("click " + hero, "click Red", "click " + scene, "click Offline", "wait 1");
			return run;
		}

		static Player Player { get { return GameLogic.Instance.player; } }
		static Character Mate(string uid) { return GameLogic.Instance.allPlayer[uid]; }
		static string CdText(string button) { return Run.Find("UI/EasyTouch/" + button + "/SkillCDText").GetComponent<Text>().text; }

		/// <summary>Runs frames until the hero is back in Idle, noting each state it passes through.</summary>
		static List<string> Phases(Run run)
		{
			var seen = new List<string>();
			for (int i = 0; i < 150 && (seen.Count == 0 || seen[seen.Count - 1] != "Idle"); i++)
			{
				string state = Player.GetCurrentAIState().name;
				if (seen.Count == 0 || seen[seen.Count - 1] != state) seen.Add(state);
				run.Do("frames 1");
			}
			return seen;
		}

		[Fact]
		public void J22_SkillButtonCastsTheAreaDamageOnTheMatesAndStartsTheCooldown()
		{
			var run = Battle(4, "TestRandom");
			Assert.Equal("", CdText("Skill0"));
			run.Do("click Skill0");
			Assert.Equal("9", CdText("Skill0"));
			Assert.Equal(new[] { "SkillCharge", "SkillReady", "SkillRelease", "SkillEnd", "Idle" }, Phases(run));
			// 60 damage: the 50 shield takes the first part, hp the rest.
			Assert.Equal(Mate("1110").hpMax - 10, Mate("1110").hp);
			Assert.Equal(Mate("1111").hpMax - 10, Mate("1111").hp);
			Assert.Equal("7", CdText("Skill0"));
			// Cooling down: a second press casts nothing and the count goes on.
			float left = Player.heroSkillManager.GetSkillTimer(0);
			run.Do("click Skill0", "frames 1");
			Assert.Equal("Idle", Player.GetCurrentAIState().name);
			Assert.True(Player.heroSkillManager.GetSkillTimer(0) < left);
			run.Do("wait 7");
			Assert.Equal("", CdText("Skill0"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J22_PressShowsTheIndicatorReleaseCastsAndSkillCancelCastsNothing()
		{
			var run = Battle(4, "TestRandom");
			run.Do("down Skill0");
			GameObject cover = Player.GetTransform().Find("indicateCover").gameObject;
			Assert.True(cover.activeSelf);
			run.Do("up Skill0");
			Assert.False(cover.activeSelf);
			Assert.Equal("SkillCharge", Player.GetCurrentAIState().name);
			Phases(run);
			Player.heroSkillManager.ResetActiveSkillCD();
			run.Do("down Skill0", "down SkillCancel", "up Skill0", "frames 1");
			Assert.False(cover.activeSelf);
			Assert.Equal("Idle", Player.GetCurrentAIState().name);
			Assert.Equal(0f, Player.heroSkillManager.GetSkillTimer(0));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J22_HealSkillRaisesTheWeakestAllyAndTheShieldSkillBuffsIt()
		{
			var run = Battle(3, "TestRandom");
			Character ally = Mate("222");
			ally.aiControl = false;
			ally.hp = 40;
			Mate("1112").hp = 10;
			run.Do("click Skill0");
			Phases(run);
			Assert.Equal(70, ally.hp);
			Assert.Equal(10, Mate("1112").hp);
			// The shield lands as a hit does: once the ally's spawn protection is over.
			((Player)ally).SetStartGod(false);
			run.Do("click Skill1");
			Phases(run);
			Assert.True(ally.GetBuffManager().HasBuff(Defined.BuffType.Shield));
			Assert.Equal(30, ally.shieldValue);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J22_SurvivalRoleSkillWorksOnceThenShowsItsCooldown()
		{
			var run = Battle(2, "TestSurvival");
			Assert.Equal("", CdText("Skill"));
			run.Do("click Skill");
			Assert.Equal(60f, Player.skillCD);
			Assert.Equal("61", CdText("Skill"));
			Assert.Equal("Idle", Player.GetCurrentAIState().name);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void SilenceAndCooldownBlockTheActiveSkill()
		{
			var run = Battle(4, "TestRandom");
			HeroSkillManager skills = Player.heroSkillManager;
			Assert.True(skills.CheckCondition(0));
			Player.GetBuffManager().AddBuff(new Buff(Defined.BuffType.Silence, 1, 0, 5, true));
			Assert.False(skills.CheckCondition(0));
			run.Do("click Skill0", "frames 1");
			Assert.Equal("Idle", Player.GetCurrentAIState().name);
			Assert.Equal(0f, skills.GetSkillTimer(0));
			Player.GetBuffManager().RemoveBuff(Defined.BuffType.Silence);
			skills.UseSkill(0);
			Assert.False(skills.CheckCondition(0));
			skills.ResetActiveSkillCD();
			Assert.True(skills.CheckCondition(0));
		}

		[Fact]
		public void UniqueSkillNeedsFullEnergyAndSpendsIt()
		{
			var run = Battle(0, "TestRandom");
			Player.energy = 99;
			run.Do("click UniqueSkill", "frames 1");
			Assert.Equal("Idle", Player.GetCurrentAIState().name);
			Assert.False(Player.heroSkillManager.isUniqueSKill);
			Player.energy = 100;
			run.Do("click UniqueSkill");
			Assert.StartsWith("Skill", Player.GetCurrentAIState().name);
			Assert.Equal(0f, Player.energy);
			Phases(run);
			// The cast's end clears the flag, so the buttons go back to the active skills.
			Assert.False(Player.heroSkillManager.isUniqueSKill);
		}

		[Fact]
		public void AreaDamageHitsOnlyEnemiesWithinTheAreaAroundTheSkillPosition()
		{
			var run = Battle(4, "TestRandom");
			Character ally = Mate("222");
			ally.aiControl = false;
			((Player)ally).SetStartGod(false);
			// The area (radius 4) is 6 ahead of the hero, at x = 3.
			ally.GetTransform().position = new Vector3(3, 0, 1);
			Mate("1110").GetTransform().position = new Vector3(3, 0, 8);
			run.Do("click Skill0");
			Phases(run);
			Assert.Equal(new Vector3(3, 0, 0), Player.skillPosition);
			Assert.Equal(ally.hpMax, ally.hp);
			Assert.Equal(50, Mate("1110").shieldValue);
			Assert.Equal(-10, Mate("1111").shieldValue);
		}
	}
}
