using System;
using TALTATOR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The hero skills (J22): the skill prefabs HeroSkillManager loads by path that BattleScenes
    /// does not (effects, the hook and its chain, the skills' bullets, the lightning segment), and
    /// the skill buttons on the battle HUD, each with its SkillCDText: "Skill" (the role's skill)
    /// in Survival, else one "Skill&lt;index&gt;" per active skill of the chosen hero and "UniqueSkill",
    /// and outside Survival the buff icons and SkillCancel.
    /// </summary>
    public static class SkillScenes
    {
        public static void Register()
        {
            // Effects: an EffectBase, shown when the skill emits it.
            foreach (string effect in new[] { "Skill/sm_skill_01_01", "Skill/he_skill_hit", "Skill/sm_skill02_01", "Skill/th_skill_01", "Skill/th_skill_02", "SFX/ma_skill_02" })
            {
                Engine.RegisterPrefab(effect, go => go.AddComponent<EffectBase>());
            }
            // The laser beam hits through its own box, which the skill parents to the hero.
            Engine.RegisterPrefab("Skill/sm_skill_03", go =>
            {
                go.AddComponent<EffectBase>();
                Add<BoxCollider>(go, c => { c.isTrigger = true; c.size = new Vector3(1, 1.6f, 8); c.center = new Vector3(0, 0.8f, 4); });
                Add<Rigidbody>(go, r => { r.useGravity = false; r.isKinematic = true; });
                go.AddComponent<HeroSkillAttackCollider>();
            });
            // The hook's head (its trigger grabs the first enemy) and the chain it hangs on ("point").
            Engine.RegisterPrefab("Skill/bm_skill_02_01", go =>
            {
                Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 0.4f; });
                Add<Rigidbody>(go, r => { r.useGravity = false; r.isKinematic = true; });
                go.AddComponent<HeroSkillHookCollider>();
            });
            Engine.RegisterPrefab("Skill/bm_skill_02_02", go => Obj("point", go.transform).transform.localPosition = new Vector3(0, 0, 1));
            // The skills' bullets, as the heroes' bullets are.
            foreach (string bullet in new[] { "ElementAxe", "bm_skill_01", "bw_bullet", "he_skill_01", "he_skill_02", "ca_skill_01", "im_skill_01", "im_skill_02", "he_skill_03_01", "im_skill_03_01" })
            {
                Engine.RegisterPrefab("Models/Objects/" + bullet, go =>
                {
                    Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 0.2f; });
                    Add<Rigidbody>(go, r => { r.useGravity = false; r.isKinematic = true; });
                    Obj("model", go.transform);
                });
            }
            // One segment of the shaman's lightning (it gets its Lightning component in code).
            Engine.RegisterPrefab("SFX/H004_skill03_01", go => Obj("model", go.transform));

            BattleScenes.extra += BuildSkillButtons;
        }

        /// <summary>The skill buttons beside the sticks: a press goes to CharacterInput2Joystick.DoButtonDown, the release to DoButtonHandler.</summary>
        static void BuildSkillButtons(Defined.GameMode mode, Transform ui)
        {
            // The buff icons (UIBuffIcons: item, itemDebuff) that the hero's buffs come and go on;
            // SurvivalScenes builds them in Survival.
            if (mode != Defined.GameMode.Survival) SurvivalScenes.BuffIcons(ui);

            Transform easyTouch = ui.Find("EasyTouch");
            CharacterInput2Joystick input = easyTouch.GetComponent<CharacterInput2Joystick>();
            if (mode == Defined.GameMode.Survival)
            {
                SkillButton(input, easyTouch, "Skill", 0);
                return;
            }
            int count = DataCenter.Conf().GetConfHeroData(DataCenter.State().selectHeroIndex).activeSkills.Length;
            for (int i = 0; i < count; i++)
            {
                SkillButton(input, easyTouch, "Skill" + i, i);
            }
            Pointer(Button("UniqueSkill", easyTouch, "Unique").gameObject, input, "UniqueSkill");
            Add<PointerCalls>(Button("SkillCancel", easyTouch, "Cancel").gameObject, p => p.down = () => input.DoButtonDown("SkillCancel"));
        }

        static void SkillButton(CharacterInput2Joystick input, Transform parent, string name, int index)
        {
            Button button = Button(name, parent, name);
            Pointer(button.gameObject, input, name);
            Text cd = Label("SkillCDText", button.transform);
            Add<SkillCDText>(cd.gameObject, t => t.skillIndex = index);
        }

        static void Pointer(GameObject button, CharacterInput2Joystick input, string name)
        {
            Add<PointerCalls>(button, p => { p.down = () => input.DoButtonDown(name); p.up = () => input.DoButtonHandler(name); });
        }
    }

    /// <summary>A button's pointer-down and pointer-up calls, as an EventTrigger set in the scene makes them.</summary>
    public class PointerCalls : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public Action down, up;
        public void OnPointerDown(PointerEventData eventData) { down?.Invoke(); }
        public void OnPointerUp(PointerEventData eventData) { up?.Invoke(); }
    }
}
