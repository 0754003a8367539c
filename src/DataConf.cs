/*
 * Loads the game's XML configuration from resource text when the object is built, then answers
 * lookups from the parsed results. The constructor runs LoadConf, which calls one loader per area:
 * heroes, skills, animations, buffs, effects, bullets, weapons, items, avatars, emojis, dialogs
 * and test values. Each loader parses its text with XmlDocument, turns each matching element's
 * attributes into a nested data class, and stores the results in its own field. The getters read
 * those fields. Most of them use array or list position, which is the element's order in the file;
 * some first subtract a base number such as 1000 or 2000, or remap a range. A missing or malformed
 * numeric attribute makes int.Parse or float.Parse throw, and that exception leaves the
 * constructor.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using static Defined;
using TALTATOR;
using System;

public class DataConf {

	#region 变量区域
	/// <summary>
	/// Indexed by position, which is the order of Hero elements in Configs/Heroes, not by their
	/// index attribute.
	/// </summary>
	private Conf_RoleData[] m_heroesData;
	private Conf_RoleData[] m_enemiesData;
	/// <summary>
	/// Read by GetConfSummonObjData after 1000 is subtracted from the requested number.
	/// </summary>
	private Conf_RoleData[] m_summonObjesData;
	/// <summary>
	/// The three skill arrays are filled by loadSkillConfig in element order. Before using the
	/// caller's number as a slot, the lookups subtract 0, 1000 and 2000 respectively.
	/// </summary>
	private Conf_ActiveSkillData[] m_activeSkills;
	private Conf_UniqueSkillData[] m_uniqueSkills;
	private Conf_PassiveSkillData[] m_passiveSkills;
	private Conf_AvatarData[] m_avatars;
	/// <summary>
	/// The outer key is the typeName of a Weapon element in Configs/Animation, and the inner key is
	/// the typeName of each Anim inside it. GetAnimationData uses the "Normal" outer entry as its
	/// fallback.
	/// </summary>
	private Dictionary<String, Dictionary<String, Conf_AnimationData>> m_animations;
	/// <summary>
	/// Keyed by each Buff's index attribute, so lookups here use the number written in the file
	/// rather than element order.
	/// </summary>
	private Dictionary<int, Conf_BuffBaseData> m_buffs;

	/// <summary>
	/// Each load builds a new List and replaces the old one. Position in the list is the element
	/// order in the file.
	/// </summary>
	private List<EffectData> m_effectData;
	private List<BulletData> m_bulletData;
	private List<WeaponData> m_weaponsData;
	private List<ItemData> m_itemsData;
	private List<DialogData> m_dialogsData;
	private List<EmojiData> m_emojisData;

	/// <summary>
	/// Set by loadTestConfig from the first Team element of Configs/TestConfig. The hero and enemy
	/// fields below are filled the same way from the Hero01, Hero02, Slime and SlimeKing elements.
	/// </summary>
	public float squadMoveSpeed;
	public float squadGuardRange;

	public float heroMoveSpeed01;
	public int heroHp01;
	public float heroDamage01;
	public float heroAttackFrequency01;
	public float heroGuardRange01;
	public float heroChaseRange01;
	public float heroReturnMoveSpeed01;
	//----------------------------------
	public float heroMoveSpeed02;
	public int heroHp02;
	public float heroDamage02;
	/// <summary>
	/// Only the Hero02 group carries an attack range. Hero01 has no matching field or attribute.
	/// </summary>
	public float heroAttackRange02;
	public float heroAttackFrequency02;
	public float heroGuardRange02;
	public float heroChaseRange02;
	public float heroReturnMoveSpeed02;

	//-------slime-----------
	public int enemyHpNormal;
	public float enemyDamageNormal;
	public float enemyMoveSpeedNormal;
	public float enemyGuardRangeNormal;
	public float enemyChaseRangeNormal;
	public float enemyReturnMoveSpeedNormal;
	public float enemyAttakFrequencyNormal;

	//------king----------
	public int enemyHpBoss;
	public float enemyDamageBoss;
	public float enemyMoveSpeedBoss;
	public float enemyGuardRangeBoss;
	public float enemyChaseRangeBoss;
	public float enemyReturnMoveSpeedBoss;
	public float enemyAttakFrequencyBoss;

	public enum ConfigType
	{
		Enemy,
		Hero,
		None
	}
	#endregion

	#region method
	/// <summary>
	/// All configuration is read eagerly here, so building the object performs every file load and
	/// parse. A bad file makes construction throw.
	/// </summary>
	public DataConf()
	{
		LoadConf();
	}

	/// <summary>
	/// Each loader reads its own resource and fills only its own fields, so no loader relies on
	/// another having run first.
	/// </summary>
	private void LoadConf()
	{
		loadHeroConfig();
		loadSkillConfig();
		loadAnimationConfig();
		loadBuffsData();
		LoadEffectDataFromDisk();
		LoadBulletsDataFromDisk();
		LoadWeaponsData();
		LoadItemsData();
		loadAvatarConfig();
		LoadEmojisData();
		LoadDialogsData();
		loadTestConfig();
	}

	//*******************************************************************
	// Heroes
	//*******************************************************************
	public class Conf_RoleData {
		/// <summary>
		/// One hero or summon entry from Configs/Heroes. index holds the file's index attribute,
		/// but lookups use array position instead.
		/// </summary>
		public int index;
		public string name;
		public string modelFileName;
		public string calssName; //职业
		public int hp;//体力
		public float hpRes;//体力恢复
		public int mp;//魔力
		public float mpRes;//魔力恢复
		public Defined.AttackType attackType;//攻击类型
		public float moveSpeed;//移动速度
		public float atk;//攻击力
		public float attackRange;
		public float attackFrequency;//攻击频率
		public Defined.Natrue attackNature;//攻击属性
		public float spurtRange; //爆发范围
		public Defined.Natrue spurtNature;//爆发属性
		public float spurtAtk;
		public float defPHY;//物理防御
		public float defSpell;//法术防御
		public int critPro;//暴击率
		public float critAtk;//暴击倍率
		public float guardRange;//警戒范围
		public float lockTargetRange;//索敌范围
		public float animInterruptTime;//动画打断时间
		public int hitEffectType;//被击效果
		public int[] activeSkills;//技能
		public int passiveSkill;//被动技能
		/// <summary>
		/// Defaults to -1, but loadHeroConfig always overwrites it from the uniqueSkill attribute.
		/// </summary>
		public int uniqueSkill = -1;//必杀技能
		public float viewRange;//视野
		public float def;
		public float defMax;
		/// <summary>
		/// A bulletType attribute of -1 becomes BulletType.None; other numbers are cast directly.
		/// </summary>
		public BulletType bulletType;
	}

	/// <summary>
	/// Numbers of 1000 and above go to the summon table, so 1002 reads summon slot 2. Smaller
	/// numbers index the hero array directly with no range check, so a negative index or one past
	/// the end throws IndexOutOfRangeException.
	/// </summary>
	public Conf_RoleData GetConfHeroData(int index)
	{
		if (index >= 1000) {
			return GetConfSummonObjData (index);
		}
		return m_heroesData [index];
	}

	public Conf_RoleData GetConfSummonObjData(int index)
	{
		// Expects a number of at least 1000, with 1000 mapping to slot 0. A smaller number turns
		// negative and throws on the array access.
		index -= 1000;
		return m_summonObjesData [index];
	}

	public Conf_RoleData GetConfEnemyData(int index)
	{
		// Indexes m_enemiesData directly, without a range check.
		return m_enemiesData [index];
	}

	/// <summary>
	/// Searches linearly on modelFileName, not on name. The first match in file order wins, and no
	/// match logs and returns null.
	/// </summary>
	public Conf_RoleData GetConfHeroDataByName(string name)
	{
		for (int i = 0, iMax = m_heroesData.Length; i < iMax; ++i) {
			if (m_heroesData [i].modelFileName == name) {
				return m_heroesData [i];
			}
		}

		Debug.Log("------GetConfHeroDataByName error!!  name : " + name);
		return null;
	}
	private void loadHeroConfig()
	{
		// The whole file text is logged before parsing.
		string text = OMH2FileUtil.LoadResourcesFile("Configs/Heroes");
		Debug.Log ("---------loadHeroConfig --- text: " + text);
		XmlDocument xmlDoc = new XmlDocument();
		// A null resolver stops XmlDocument from resolving external DTDs or entities referenced by
		// the text.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(text);
		XmlElement xmlRoot = xmlDoc.DocumentElement;

		// heroes
		m_heroesData = null;
		int temp;
		string strTemp;
		
		// The array is sized from the element count first, then filled in document order through
		// num. Each array slot therefore equals the Hero element's position, not its index
		// attribute.
		int lengthNum = xmlRoot.GetElementsByTagName("Hero").Count;
		m_heroesData = new Conf_RoleData[lengthNum];
		int num = 0;
		foreach (XmlElement XE1 in xmlRoot.GetElementsByTagName("Hero"))
		{
			Conf_RoleData confHero = new Conf_RoleData();
			confHero.index = int.Parse(XE1.GetAttribute("index"));
			confHero.name = XE1.GetAttribute("name");
			confHero.modelFileName = XE1.GetAttribute("modelFileName");
			
			confHero.calssName = XE1.GetAttribute("class");
			confHero.attackType = (AttackType)int.Parse(XE1.GetAttribute("attackType"));
			confHero.hp = int.Parse(XE1.GetAttribute("hp"));
			// float.Parse here follows the current culture's number format, so the decimal
			// separator expected in the file depends on the running device's settings.
			confHero.hpRes = float.Parse(XE1.GetAttribute("hpRes"));
			confHero.moveSpeed = float.Parse(XE1.GetAttribute("moveSpeed"));
			confHero.atk = float.Parse(XE1.GetAttribute("atk"));
			
			// A range written with a dash keeps only the second piece, so "1.5-3" gives 3. Because
			// Split is used, a leading minus as in "-3" also yields 3, and any third piece is
			// ignored.
			string attackRangeTemp = XE1.GetAttribute("attackRange");
			if(attackRangeTemp.Contains("-"))
			{
				string[] args = attackRangeTemp.Split(new char[]{'-'});
				confHero.attackRange = float.Parse(args[1]);
			}else
			{
				confHero.attackRange = float.Parse(XE1.GetAttribute("attackRange"));
			}
			
			confHero.attackFrequency = float.Parse(XE1.GetAttribute("attackFrequency"));
			confHero.viewRange = float.Parse(XE1.GetAttribute("viewRange"));
			confHero.def = float.Parse(XE1.GetAttribute("def"));
			confHero.defMax = float.Parse(XE1.GetAttribute("defMax"));
			confHero.guardRange = float.Parse(XE1.GetAttribute("guardRange"));
			confHero.lockTargetRange = float.Parse(XE1.GetAttribute("lockTargetRange"));
			confHero.animInterruptTime = float.Parse(XE1.GetAttribute("animInterruptTime"));
			confHero.hitEffectType = int.Parse(XE1.GetAttribute("hitEffectType"));
			// activeSkill is either "-1" for none, which gives an empty array, or a comma list.
			// For example, "3,7" gives {3, 7}. An empty attribute still goes through Split and
			// fails in int.Parse.
			strTemp = XE1.GetAttribute ("activeSkill");
			if (strTemp != "-1")
			{
				string[] activeSkillsTemp = strTemp.Split(new char[]{','});
				confHero.activeSkills = new int[activeSkillsTemp.Length];
				for(int i = 0; i < activeSkillsTemp.Length; ++i)
				{
					confHero.activeSkills[i] = int.Parse(activeSkillsTemp[i]);
				}
			}else
			{
				confHero.activeSkills = new int[0];
			} 
			confHero.passiveSkill = int.Parse(XE1.GetAttribute ("passiveSkill"));
			confHero.uniqueSkill = int.Parse(XE1.GetAttribute ("uniqueSkill"));
			confHero.mp = int.Parse(XE1.GetAttribute("mp"));
			confHero.mpRes = float.Parse(XE1.GetAttribute("mpRes"));
			confHero.critPro = int.Parse(XE1.GetAttribute("critPro"));
			confHero.critAtk = float.Parse(XE1.GetAttribute("critAtk"));
			confHero.defPHY = float.Parse(XE1.GetAttribute("defPHY"));
			confHero.defSpell = float.Parse(XE1.GetAttribute("defSpell"));
			temp = int.Parse(XE1.GetAttribute("bulletType"));
			if (temp == -1)
				confHero.bulletType = BulletType.None;
			else
				confHero.bulletType = (BulletType)temp;
			
			m_heroesData [num] = confHero;
			++num;
		}
	}

	private void loadEnemyConfig()
	{
	}

	//*******************************************************************
	// Skills
	//*******************************************************************

	#region Skills
	public class Conf_SkillData{
		/// <summary>
		/// Shared by active and unique skills. loadSkillConfig fills the same attributes for both,
		/// plus the extra fields of each subclass.
		/// </summary>
		public int index;
		public string name;
		public string iconFileName;
		public TargetType targetType;

		public float readyTime;
		public float readyBreak;
		public float releaseTime;
		public float releaseBreak;
		public float value;
		public float interval;
		public float duration;
		public float range;
		/// <summary>
		/// Comes from targetArea. "WxH" such as "2x3" gives (2, 3); a single number such as "4"
		/// gives (4, 4).
		/// </summary>
		public Vector2 targetArea;
		public float speed;
		public float repelDistance;
		//被打断的值
		public float animInterruptTime;			
		public EFFECT_TYPE hitEffectType;		//击中英雄后的特效类型

		public string animNameCharge;	//吟唱动作
		public string animNameReady;	//准备动作
		public string animNameRelease;	//释放动作
		public string animNameEnd;	//结束动作

		/// <summary>
		/// Holds one entry per Buff element under the skill, in file order, and is empty when there
		/// are none.
		/// </summary>
		public List<Conf_BuffGameData> buffList;
	}

	//主动技能
	public class Conf_ActiveSkillData : Conf_SkillData{
		public int mpCost;
		/// <summary>
		/// Parsed from a comma list, so "5,4,3" gives three entries and a single number gives one.
		/// </summary>
		public float[] cd;
	}

	//必杀技能
	public class Conf_UniqueSkillData : Conf_SkillData{
		public float chargeTime;
		public float chargeOnePointNeedDamage;
	}

	//被动技能
	public class Conf_PassiveSkillData{
		public int index;
		public string name;
		public SkillType type;
		public string description;

		/// <summary>
		/// Built from Data children, with typeName as the key and value parsed as a float. A
		/// repeated typeName makes Dictionary.Add throw during loading.
		/// </summary>
		public Dictionary<string, float> datas;

		public List<Conf_BuffGameData> buffList;
	}
	#endregion

	/// <summary>
	/// Unique skills are looked up with 1000 subtracted, and active skills by slot directly. Both
	/// log an error and return null when out of range.
	/// </summary>
	public Conf_SkillData GetSkillData(bool isUniqueSkill, int index)
	{
		if(isUniqueSkill)
			return GetUniqueSkillData(index);
		return GetActiveSkillData(index);
	}

	public Conf_SkillData GetSkillData(bool isUniqueSkill, SkillType type)
	{
		// The enum value is used as the raw number. With isUniqueSkill true, it must already lie
		// in the 1000 range to reach a slot.
		return GetSkillData (isUniqueSkill, (int)type);
	}

	public Conf_ActiveSkillData GetActiveSkillData(int index)
	{
		if (index < 0 || index >= m_activeSkills.Length) {
			Debug.LogError("WRONG INDEX!!!");
			return null;
		}
		
		return m_activeSkills [index];
	}

	public Conf_UniqueSkillData GetUniqueSkillData(int index)
	{
		// Unique skill numbers start at 1000, so 1003 becomes slot 3, while 999 becomes -1 and is
		// rejected.
		int iIndex = index - 1000;
		if (iIndex < 0 || iIndex >= m_uniqueSkills.Length) {
			Debug.LogError("WRONG INDEX!!!");
			return null;
		}
		
		return m_uniqueSkills [iIndex];
	}

	public Conf_PassiveSkillData GetPassiveSkillData(int index)
	{
		// Passive numbers start at 2000, so 2001 reads slot 1 and anything below 2000 is rejected.
		int iIndex = index - 2000;
		if(iIndex < 0 || iIndex >= m_passiveSkills.Length){
			Debug.LogError("WRONG INDEX!!!");
			return null;
		}
		
		return m_passiveSkills [iIndex];
	}

	private void loadSkillConfig()
	{
		string text = OMH2FileUtil.LoadResourcesFile("Configs/Skills");
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(text);
		XmlElement xmlRoot = xmlDoc.DocumentElement;

		// 主动技能
		string cdTemp;
		int num = 0;

		// Each of the three sections sizes its array from the tag count and fills it in element
		// order through num.
		int lengthNum = xmlRoot.GetElementsByTagName("ActiveSkill").Count;
		m_activeSkills = new Conf_ActiveSkillData[lengthNum];
		foreach (XmlElement XE1 in xmlRoot.GetElementsByTagName("ActiveSkill"))
		{
			Conf_ActiveSkillData skill = new Conf_ActiveSkillData();
			skill.index = int.Parse(XE1.GetAttribute("index"));
			skill.name = XE1.GetAttribute("name");
			skill.iconFileName = XE1.GetAttribute("iconFileName");
			skill.targetType = (Defined.TargetType)int.Parse(XE1.GetAttribute("targetType"));
			
			skill.mpCost = int.Parse(XE1.GetAttribute("mpCost"));
			
			cdTemp = XE1.GetAttribute("cd");
			string[] cds = cdTemp.Split (new char[]{ ',' });
			skill.cd = new float[cds.Length];
			for(int i = 0; i < cds.Length; ++i)
				skill.cd[i] = float.Parse(cds[i]);
			
			skill.readyTime = float.Parse(XE1.GetAttribute("readyTime"));
			skill.readyBreak = float.Parse(XE1.GetAttribute("readyBreak"));
			skill.releaseTime = float.Parse(XE1.GetAttribute("releaseTime"));
			skill.releaseBreak = float.Parse(XE1.GetAttribute("releaseBreak"));
			skill.value = float.Parse(XE1.GetAttribute("value"));
			skill.interval = float.Parse(XE1.GetAttribute("interval"));
			skill.duration = float.Parse(XE1.GetAttribute("duration"));
			skill.value = float.Parse(XE1.GetAttribute("value"));
			skill.speed = float.Parse (XE1.GetAttribute ("speed"));
			skill.repelDistance = float.Parse (XE1.GetAttribute ("repelDistance"));
			skill.range = float.Parse(XE1.GetAttribute ("range"));
			
			cdTemp = XE1.GetAttribute("targetArea");
			if(cdTemp.Contains("x"))
			{
				string[] cds2 = cdTemp.Split (new char[]{ 'x' });
				skill.targetArea = new Vector2(float.Parse(cds2[0]), float.Parse(cds2[1]));
			}else
			{
				skill.targetArea = new Vector2(float.Parse(cdTemp), float.Parse(cdTemp));
			}
			
			skill.animInterruptTime = float.Parse(XE1.GetAttribute ("animInterruptTime"));
			skill.hitEffectType = (EFFECT_TYPE)int.Parse(XE1.GetAttribute ("hitEffectType"));
			skill.animNameCharge = XE1.GetAttribute ("animNameCharge");
			skill.animNameReady = XE1.GetAttribute ("animNameReady");
			skill.animNameRelease = XE1.GetAttribute ("animNameRelease");
			skill.animNameEnd = XE1.GetAttribute ("animNameEnd");
			skill.buffList = new List<Conf_BuffGameData> ();
			// GetElementsByTagName searches all descendants of this ActiveSkill element, so every
			// Buff below it at any depth is collected.
			foreach (XmlElement XE9 in XE1.GetElementsByTagName("Buff"))
			{
				Conf_BuffGameData buffTemp = new Conf_BuffGameData();
				buffTemp.type = (Defined.BuffType)int.Parse (XE9.GetAttribute ("type"));
				buffTemp.value = float.Parse (XE9.GetAttribute ("value"));
				buffTemp.calcType = int.Parse (XE9.GetAttribute ("calcType"));
				buffTemp.interval = float.Parse (XE9.GetAttribute ("interval"));
				buffTemp.duration = float.Parse (XE9.GetAttribute ("duration"));
				// isDebuff is kept as the raw integer here, whereas Conf_BuffBaseData turns it
				// into a bool.
				buffTemp.isDebuff = int.Parse (XE9.GetAttribute ("isDebuff"));
				skill.buffList.Add(buffTemp);
			}
			
			m_activeSkills [num] = skill;
			++num;
		}

		// 必杀技能
		lengthNum = xmlRoot.GetElementsByTagName("UniqueSkill").Count;
		m_uniqueSkills = new Conf_UniqueSkillData[lengthNum];
		num = 0;
		foreach (XmlElement XE2 in xmlRoot.GetElementsByTagName("UniqueSkill"))
		{
			Conf_UniqueSkillData skill = new Conf_UniqueSkillData();
			skill.index = int.Parse(XE2.GetAttribute("index"));
			skill.name = XE2.GetAttribute("name");
			skill.iconFileName = XE2.GetAttribute("iconFileName");
			skill.targetType = (Defined.TargetType)int.Parse(XE2.GetAttribute("targetType"));
			
			skill.readyTime = float.Parse(XE2.GetAttribute("readyTime"));
			skill.chargeTime = float.Parse(XE2.GetAttribute("chargeTime"));
			skill.chargeOnePointNeedDamage = float.Parse(XE2.GetAttribute("chargeOnePointNeedDamage"));
			skill.readyBreak = float.Parse(XE2.GetAttribute("readyBreak"));
			skill.releaseTime = float.Parse(XE2.GetAttribute("releaseTime"));
			skill.releaseBreak = float.Parse(XE2.GetAttribute("releaseBreak"));
			skill.value = float.Parse(XE2.GetAttribute("value"));
			skill.interval = float.Parse(XE2.GetAttribute("interval"));
			skill.duration = float.Parse(XE2.GetAttribute("duration"));
			skill.value = float.Parse(XE2.GetAttribute("value"));
			skill.speed = float.Parse (XE2.GetAttribute ("speed"));
			skill.repelDistance = float.Parse (XE2.GetAttribute ("repelDistance"));
			skill.range = float.Parse(XE2.GetAttribute ("range"));
			
			cdTemp = XE2.GetAttribute("targetArea");
			if(cdTemp.Contains("x"))
			{
				string[] cds2 = cdTemp.Split (new char[]{ 'x' });
				skill.targetArea = new Vector2(float.Parse(cds2[0]), float.Parse(cds2[1]));
			}else
			{
				skill.targetArea = new Vector2(float.Parse(cdTemp), float.Parse(cdTemp));
			}
			
			skill.animInterruptTime = float.Parse(XE2.GetAttribute ("animInterruptTime"));
			skill.hitEffectType = (EFFECT_TYPE)int.Parse(XE2.GetAttribute ("hitEffectType"));
			skill.animNameCharge = XE2.GetAttribute ("animNameCharge");
			skill.animNameReady = XE2.GetAttribute ("animNameReady");
			skill.animNameRelease = XE2.GetAttribute ("animNameRelease");
			skill.animNameEnd = XE2.GetAttribute ("animNameEnd");
			skill.buffList = new List<Conf_BuffGameData> ();
			foreach (XmlElement XE9 in XE2.GetElementsByTagName("Buff"))
			{
				Conf_BuffGameData buffTemp = new Conf_BuffGameData();
				buffTemp.type = (Defined.BuffType)int.Parse (XE9.GetAttribute ("type"));
				buffTemp.value = float.Parse (XE9.GetAttribute ("value"));
				buffTemp.calcType = int.Parse (XE9.GetAttribute ("calcType"));
				buffTemp.interval = float.Parse (XE9.GetAttribute ("interval"));
				buffTemp.duration = float.Parse (XE9.GetAttribute ("duration"));
				buffTemp.isDebuff = int.Parse (XE9.GetAttribute ("isDebuff"));
				skill.buffList.Add(buffTemp);
			}

			m_uniqueSkills [num] = skill;
			++num;
		}

		// pssive
		num = 0;
		lengthNum = xmlRoot.GetElementsByTagName("PassiveSkill").Count;
		m_passiveSkills = new Conf_PassiveSkillData[lengthNum];
		foreach (XmlElement XE3 in xmlRoot.GetElementsByTagName("PassiveSkill"))
		{
			Conf_PassiveSkillData skill = new Conf_PassiveSkillData();
			skill.index = int.Parse(XE3.GetAttribute("index"));
			skill.name = XE3.GetAttribute("name");
			skill.name = XE3.GetAttribute("name");
			skill.datas = new Dictionary<string, float>();

			foreach(XmlElement XE4 in XE3.GetElementsByTagName("Data"))
			{
				string strTypeName = XE4.GetAttribute ("typeName");
				float value = float.Parse(XE4.GetAttribute ("value"));
				skill.datas.Add(strTypeName, value);
			}

			skill.buffList = new List<Conf_BuffGameData> ();
			foreach (XmlElement XE9 in XE3.GetElementsByTagName("Buff"))
			{
				Conf_BuffGameData buffTemp = new Conf_BuffGameData();
				buffTemp.type = (Defined.BuffType)int.Parse (XE9.GetAttribute ("type"));
				buffTemp.value = float.Parse (XE9.GetAttribute ("value"));
				buffTemp.calcType = int.Parse (XE9.GetAttribute ("calcType"));
				buffTemp.interval = float.Parse (XE9.GetAttribute ("interval"));
				buffTemp.duration = float.Parse (XE9.GetAttribute ("duration"));
				buffTemp.isDebuff = int.Parse (XE9.GetAttribute ("isDebuff"));
				skill.buffList.Add(buffTemp);
			}

			m_passiveSkills [num] = skill;
			++num;
		}
	}

	//*******************************************************************
	// Avatar
	//*******************************************************************

	#region Actor
	public class Conf_AvatarData{
		/// <summary>
		/// Cast from the Avatar element's index attribute, while GetAvatarData selects by element
		/// position.
		/// </summary>
		public AvatarType type;
		public string name;
		public string fileName;
		public string iconFileName;
		public string skinName;
		/// <summary>
		/// Both costs are kept as the raw attribute strings; nothing here parses them as numbers.
		/// </summary>
		public string costGold;
		public string costChicken;
		public float value;
		public float interval;	//作用间隔
		public float duration;	//效果持续时间
		public string description;	//说明
	}
	#endregion

	/// <summary>
	/// Looks up by element position in Configs/Avatars, and out-of-range values log and return
	/// null. GetAvatarDataSize gives the upper bound for loops.
	/// </summary>
	public Conf_AvatarData GetAvatarData(int inddex)
	{
		if (inddex < 0 || inddex >= m_avatars.Length) {
			Debug.Log("-----GetAvatarData error!! index : " + inddex);
			return null;
		}

		return m_avatars [inddex];
	}

	public int GetAvatarDataSize()
	{
		return m_avatars.Length;
	}

	private void loadAvatarConfig(){
		string text = OMH2FileUtil.LoadResourcesFile("Configs/Avatars");
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(text);
		XmlElement xmlRoot = xmlDoc.DocumentElement;

		int lengthNum = xmlRoot.GetElementsByTagName("Avatar").Count;
		m_avatars = new Conf_AvatarData[lengthNum];
		int num = 0;
		foreach (XmlElement XE1 in xmlRoot.GetElementsByTagName("Avatar"))
		{
			Conf_AvatarData skill = new Conf_AvatarData();
			skill.type = (AvatarType)int.Parse(XE1.GetAttribute("index"));
			skill.name = XE1.GetAttribute("name");
			skill.iconFileName = XE1.GetAttribute("iconFileName");
			skill.skinName = XE1.GetAttribute("skinName");
			skill.costGold = XE1.GetAttribute("costGold");
			skill.costChicken = XE1.GetAttribute("costChicken");
			skill.value = float.Parse(XE1.GetAttribute("value"));
			skill.interval = float.Parse(XE1.GetAttribute("interval"));
			skill.duration = float.Parse(XE1.GetAttribute("duration"));
			skill.description = XE1.GetAttribute("description");
			
			m_avatars [num] = skill;
			++num;
		}
	}

	#region Animation Data
	/// <summary>
	/// One Anim entry. animName and count come from the Anim element, and the entry is stored under
	/// that element's typeName.
	/// </summary>
	public class Conf_AnimationData{
		public string animName;
		public int count;
		public int index;
	}
	#endregion

	/// <summary>
	/// If characterModelName has an entry, only that entry is searched, and a missing animTypeName
	/// returns null without trying "Normal". If the model has no entry, the "Normal" entry is
	/// searched instead, and that lookup throws KeyNotFoundException when the file defines no
	/// "Normal" Weapon. For example, model "A" holding only "Run", asked for "Idle", gives null.
	/// </summary>
	public Conf_AnimationData GetAnimationData(string characterModelName, string animTypeName)
	{
		if (m_animations.ContainsKey (characterModelName)) {
			if(m_animations[characterModelName].ContainsKey(animTypeName))
				return m_animations[characterModelName] [animTypeName];
		}else if(m_animations["Normal"].ContainsKey(animTypeName))
			return m_animations["Normal"] [animTypeName];
		return null;
	}

	private void loadAnimationConfig(){
		string text = OMH2FileUtil.LoadResourcesFile("Configs/Animation");
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(text);
		XmlElement xmlRoot = xmlDoc.DocumentElement;

		m_animations = null;
		m_animations = new Dictionary<string, Dictionary<string, Conf_AnimationData>>();
		// Configs/Animation groups Anim elements under Weapon elements keyed by typeName. A
		// repeated typeName at either level makes Dictionary.Add throw.
		foreach (XmlElement XE1 in xmlRoot.GetElementsByTagName("Weapon"))
		{
			string actorModelName = XE1.GetAttribute("typeName");
			Dictionary<string, Conf_AnimationData> subAnimationData = new Dictionary<string, Conf_AnimationData>();

			foreach(XmlElement XE2 in XE1.GetElementsByTagName("Anim"))
			{
				Conf_AnimationData animInfo = new Conf_AnimationData();
				animInfo.animName = XE2.GetAttribute("animName");
				animInfo.count = int.Parse(XE2.GetAttribute("count"));
				string animTypeName = XE2.GetAttribute("typeName");
				subAnimationData.Add(animTypeName, animInfo);
			}

			m_animations.Add(actorModelName, subAnimationData);
		}

	}

	#region Buffs

	/// <summary>
	/// Static description of one buff kind from Configs/Buffs, looked up by its index attribute.
	/// </summary>
	public class Conf_BuffBaseData{

		public string name;
		public int index;//表示Buff类型(属性类型)。
		public bool isDebuff;//1表示Debuff ； 0 Buff。
		public string iconFileName;
		public string description;
	}

	/// <summary>
	/// Per-use buff parameters attached to skills and weapons. Each Buff child element becomes one
	/// instance.
	/// </summary>
	public class Conf_BuffGameData{
		public BuffType type;
		public float value;
		public int calcType;
		public float interval;
		public float duration;
		public int isDebuff;
	}

	/// <summary>
	/// Returns the entry whose index attribute equals the argument. Unknown values log and return
	/// null.
	/// </summary>
	public Conf_BuffBaseData GetBuffBaeData(int index)
	{
		if (m_buffs.ContainsKey (index)) {
			return m_buffs[index];
		}

		Debug.Log ("---------GET BUFF ERRO!! ---- WRONG INDEX : " + index);

		return null;
	}
	private void loadBuffsData(){

		string text = OMH2FileUtil.LoadResourcesFile ("Configs/Buffs");
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(text);
		XmlElement xmlRoot = xmlDoc.DocumentElement;

		m_buffs = null;
		m_buffs = new Dictionary<int, Conf_BuffBaseData>();
		foreach (XmlElement XE1 in xmlRoot.GetElementsByTagName("Buff"))
		{
			Conf_BuffBaseData buffData = new Conf_BuffBaseData();

			buffData.index = int.Parse (XE1.GetAttribute ("index"));
			// Only the exact value 1 counts as a debuff; 0, 2 and -1 all give false.
			buffData.isDebuff = int.Parse (XE1.GetAttribute ("isDebuff")) == 1;
			buffData.name = XE1.GetAttribute ("name");
			buffData.iconFileName = XE1.GetAttribute ("iconFileName");
			buffData.description = XE1.GetAttribute ("description");

			m_buffs.Add(buffData.index, buffData);
		}

	}

	#endregion

	//特效数据
	public List<EffectData> GetEffectsData()
	{
		// Returns the stored list itself rather than a copy, as the other list getters do except
		// GetEmojisData.
		return m_effectData;
	}

	/// <summary>
	/// The value -1 returns null without logging, so callers can pass it to mean no effect; other
	/// out-of-range values log first. Position, not the index attribute, selects the entry.
	/// </summary>
	public EffectData GetEffectDataByIndex(int index)
	{
		if (index < 0 || index >= m_effectData.Count) {
			if(index != -1){
				Debug.Log("------------Error GetEffectDataByIndex------- index  " + index + ", m_effectData.Count " + m_effectData.Count);
			}
			return null;
		}

		return m_effectData [index];
	}
	
	public class EffectData
	{
		public int index;
		public string fileName;
		public EffectSourceType sourceType;
		public float playTime;
		public int bufferNum;
	}
	
	/// <summary>
	/// This variant only fetches Configs/Effect. LoadEffectData accepts any text and replaces the
	/// list with a new one, so a list obtained earlier from GetEffectsData keeps its old contents.
	/// </summary>
	public void LoadEffectDataFromDisk()
	{
		string text = OMH2FileUtil.LoadResourcesFile("Configs/Effect");
		LoadEffectData(text);
	}
	
	public void LoadEffectData(string text)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(text);
		
		XmlElement nRoot = xmlDoc.DocumentElement;
		m_effectData = new List<EffectData> ();
		
		foreach (XmlElement nb in nRoot.GetElementsByTagName("Effect"))
		{
			EffectData effectData = new EffectData();
			effectData.index = int.Parse (nb.GetAttribute("index"));
			effectData.fileName = nb.GetAttribute("fileName");
			effectData.sourceType = (EffectSourceType)int.Parse(nb.GetAttribute("sourceType"));
			effectData.playTime = float.Parse(nb.GetAttribute("playTime"));
			effectData.bufferNum = int.Parse(nb.GetAttribute("bufferNum"));
			
			m_effectData.Add(effectData);
		}
	}

	public List<BulletData> GetBulletsData()
	{
		return m_bulletData;
	}
	
	/// <summary>
	/// Unlike GetEffectDataByIndex, this method logs -1 like any other out-of-range value.
	/// </summary>
	public BulletData GetBulletDataByIndex(int index)
	{
		if (index < 0 || index >= m_bulletData.Count) {
			Debug.Log("------------Error GetBulletDataByIndex------- index  " + index + ", m_bulletData.Count " + m_bulletData.Count);
			return null;
		}
		
		return m_bulletData [index];
	}
	
	public class BulletData
	{
		public int index;
		public string fileName;
		public EffectSourceType sourceType;
		public Bullet.TRAJECTORY_TYPE trajectoryType;
		public float speed;
		public int bufferNum;
	}
	
	public void LoadBulletsDataFromDisk()
	{
		string text = OMH2FileUtil.LoadResourcesFile("Configs/Bullets");
		LoadBulletsData(text);
	}
	
	/// <summary>
	/// Same shape as LoadEffectData: a new list is filled in Bullet element order and replaces any
	/// earlier one.
	/// </summary>
	public void LoadBulletsData(string text)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(text);
		
		XmlElement nRoot = xmlDoc.DocumentElement;
		m_bulletData = new List<BulletData> ();
		
		foreach (XmlElement nb in nRoot.GetElementsByTagName("Bullet"))
		{
			BulletData bulletData = new BulletData();
			bulletData.index = int.Parse (nb.GetAttribute("index"));
			bulletData.fileName = nb.GetAttribute("fileName");
			bulletData.sourceType = (EffectSourceType)int.Parse(nb.GetAttribute("sourceType"));
			bulletData.trajectoryType = (Bullet.TRAJECTORY_TYPE)int.Parse(nb.GetAttribute ("trajectoryType"));
			bulletData.speed = float.Parse(nb.GetAttribute("speed"));
			bulletData.bufferNum = int.Parse(nb.GetAttribute("bufferNum"));
			
			m_bulletData.Add(bulletData);
		}
	}

	#region Weapons
	/// <summary>
	/// One weapon from Configs/Weapons. m_weaponType is assigned from the element's position, not
	/// read from the file.
	/// </summary>
	public class WeaponData{

		public WeaponType m_weaponType;
		public string m_weaponName;
		public string m_weaponNameKey;
		public string m_sourceFileName;
		public string m_iconFileName;
		public int m_continueFire;//是否连射（0：单发，1：连射）
		public float m_firingDelay;
		public float m_firingTime;
		public float m_firingCoolDown;
		public WeaponOperationType m_operationType;
		public TargetType m_targetType;
		public int m_maxAmmunition;
		public float m_attackRange;
		public float m_attackWidth;
		public float m_damage;
		public float m_endurance;
		public int bulletType;
		public int fireEffect;
		public int hitEffect;
		public string fireSound;
		public float soundRange;		//声音范围 0为无限
		public float muzzleRange;
		public string m_description;

		public List<Conf_BuffGameData> buffs;
	}

	public List<WeaponData> GetWeaponsData()
	{
		return m_weaponsData;
	}
	
	public WeaponData GetWeaponData(int index)
	{
		// Equipped-weapon numbers 100..109 map to slots 0..9. Secondary-weapon numbers 200..207
		// map to slots 10..17, so 203 reads slot 13. Other values are used as a direct slot.
		if (index >= 100 && index <= 109) {	//装备武器编号
			index -= 100;
		}else if(index >= 200 && index <= 207)	//副武器编号
		{
			index = 10 + (index - 200);
		}else if (index < 0 || index >= m_weaponsData.Count) {
			Debug.Log("------------Error GetWeaponDataByIndex------- index  " + index + ", m_weaponsData.Count " + m_weaponsData.Count);
			return null;
		}
		
		return m_weaponsData [index];
	}
	
	public void LoadWeaponsData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		string text = OMH2FileUtil.LoadResourcesFile("Configs/Weapons");
		xmlDoc.LoadXml(text);
		
		XmlElement nRoot = xmlDoc.DocumentElement;
		m_weaponsData = new List<WeaponData> ();
		
		int i = 0;
		foreach (XmlElement nb in nRoot.GetElementsByTagName("Weapon"))
		{
			WeaponData weapon = new WeaponData();
			
			// The third Weapon element gets (WeaponType)2, so reordering Weapon elements changes
			// which WeaponType each entry gets.
			weapon.m_weaponType = (Defined.WeaponType)i;
			weapon.m_weaponName = nb.GetAttribute("name");
			weapon.m_weaponNameKey = nb.GetAttribute("nameKey");
			weapon.m_continueFire = int.Parse (nb.GetAttribute("continueFire"));
			weapon.m_sourceFileName = nb.GetAttribute("sourceFileName");
			weapon.m_iconFileName = nb.GetAttribute("iconFileName");
			weapon.m_firingDelay = float.Parse (nb.GetAttribute ("firingDelay"));
			weapon.m_firingTime = float.Parse (nb.GetAttribute ("firingTime"));
			weapon.m_firingCoolDown = float.Parse (nb.GetAttribute ("firingCoolDown"));
			weapon.m_operationType = (WeaponOperationType) int.Parse (nb.GetAttribute ("operationType"));
			weapon.m_maxAmmunition = int.Parse (nb.GetAttribute ("maxAmmunition"));
			weapon.m_attackRange = float.Parse (nb.GetAttribute ("attackRange"));
			weapon.m_attackWidth = float.Parse (nb.GetAttribute ("attackWidth"));
			weapon.m_damage = float.Parse (nb.GetAttribute ("damage"));
			weapon.m_endurance = float.Parse (nb.GetAttribute ("endurance"));
			weapon.bulletType = int.Parse (nb.GetAttribute ("bulletType"));
			weapon.fireEffect = int.Parse (nb.GetAttribute ("fireEffect"));
			weapon.hitEffect = int.Parse (nb.GetAttribute ("hitEffect"));
			weapon.fireSound = nb.GetAttribute ("fireSound");
			weapon.soundRange = float.Parse(nb.GetAttribute("soundRange"));
			weapon.muzzleRange = float.Parse(nb.GetAttribute ("muzzleRange"));
			weapon.m_description = nb.GetAttribute ("description");
			weapon.buffs = new List<Conf_BuffGameData> ();
			// Buff elements at any depth under this Weapon become the weapon's buff list, in
			// document order.
			foreach (XmlElement XE9 in nb.GetElementsByTagName("Buff"))
			{
				Conf_BuffGameData buffTemp = new Conf_BuffGameData();
				buffTemp.type = (Defined.BuffType)int.Parse (XE9.GetAttribute ("type"));
				buffTemp.value = float.Parse (XE9.GetAttribute ("value"));
				buffTemp.calcType = int.Parse (XE9.GetAttribute ("calcType"));
				buffTemp.interval = float.Parse (XE9.GetAttribute ("interval"));
				buffTemp.duration = float.Parse (XE9.GetAttribute ("duration"));
				buffTemp.isDebuff = int.Parse (XE9.GetAttribute ("isDebuff"));
				weapon.buffs.Add(buffTemp);
			}

			m_weaponsData.Add(weapon);
			++i;
		}
	}
	#endregion

	#region Items
	public class ItemData{
		public ItemType type;
		public string name;
		public string fileName;
		public string nameKey;
		public string description;
		public float value;
		public float duration;
		public int weight;
	}

	public List<ItemData> GetItemsData()
	{
		return m_itemsData;
	}
	
	public ItemData GetItemData(int index){
		if (index < 0 || index >= m_itemsData.Count) {
			Debug.Log("------------Error GetItemDataByIndex------- index  " + index + ", m_itemsData.Count " + m_itemsData.Count);
			return null;
		}
		
		return m_itemsData [index];
	}

	public void LoadItemsData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		string text = OMH2FileUtil.LoadResourcesFile("Configs/Items");
		xmlDoc.LoadXml(text);
		XmlElement nRoot = xmlDoc.DocumentElement;
		m_itemsData = new List<ItemData> ();

		foreach (XmlElement nb in nRoot.GetElementsByTagName("Item"))
		{
			ItemData item = new ItemData();
			// The index attribute is cast to ItemType, while GetItemData selects by list position.
			// The two agree only when Item elements are listed in index order from 0.
			item.type = (ItemType)int.Parse(nb.GetAttribute("index"));
			item.name = nb.GetAttribute("name");
			item.nameKey = nb.GetAttribute("nameKey");
			item.fileName = nb.GetAttribute("fileName");
			item.description = nb.GetAttribute("description");
			
			item.value = float.Parse(nb.GetAttribute ("value"));
			item.duration = float.Parse(nb.GetAttribute ("duration"));

			m_itemsData.Add(item);
		}
	}
	#endregion

	#region Dialogs
	/// <summary>
	/// One dialog. skins is the parsed skin list, times comes from the times attribute, and items
	/// holds one entry per Item child, in order.
	/// </summary>
	public class DialogData{
		public List<int> skins;
		public int times;
		public List<DialogItemData> items;
	}

	public List<DialogData> GetDislogsData()
	{
		return m_dialogsData;
	}
	
	public DialogData GetDialogData(int index){
		if (index < 0 || index >= m_dialogsData.Count) {
			Debug.Log("------------Error GetDialogData------- index  " + index + ", m_dialogsData.Count " + m_dialogsData.Count);
			return null;
		}
		
		return m_dialogsData [index];
	}

	/// <summary>
	/// A struct, so entries read from items are copies, and changing one does not change the stored
	/// list.
	/// </summary>
	public struct DialogItemData{
		public DialogFrameType frameType;
		public string content;
	}

	public void LoadDialogsData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		string text = OMH2FileUtil.LoadResourcesFile("Configs/Dialogs");
		xmlDoc.LoadXml(text);
		string strTemp = string.Empty;
		string[] args;

		XmlElement nRoot = xmlDoc.DocumentElement;
		m_dialogsData = new List<DialogData> ();
		
		foreach (XmlElement nb in nRoot.GetElementsByTagName("Dialog"))
		{
			DialogData dialog = new DialogData();
			dialog.skins = new List<int>();
			// A missing or empty skin attribute leaves skins empty; "1,4" gives [1, 4].
			strTemp = nb.GetAttribute ("skin");
			if(!string.IsNullOrEmpty(strTemp)){
				args = strTemp.Split(new char[]{','});
				for(int i = 0; i < args.Length; ++i){
					dialog.skins.Add(int.Parse(args[i]));
				}
			}
			// times must be an integer, and a missing attribute throws FormatException.
			dialog.times = int.Parse (nb.GetAttribute ("times"));
			dialog.items = new List<DialogItemData>();
			// Only Item elements under this Dialog are collected, in document order.
			foreach(XmlElement XE1 in nb.GetElementsByTagName("Item"))
			{
				DialogItemData item = new DialogItemData();
				item.frameType = (DialogFrameType)int.Parse(XE1.GetAttribute("frame"));
				item.content = XE1.GetAttribute("content");
				dialog.items.Add (item);
			}
			
			m_dialogsData.Add(dialog);
		}
	}
	#endregion

	#region Emoji
	public class EmojiData{
		public string iconName;
		public string actionName;
	}

	public EmojiData[] GetEmojisData()
	{
		// ToArray builds a new array on each call, so callers can reorder it without touching
		// m_emojisData. The EmojiData objects inside are still shared.
		return m_emojisData.ToArray();
	}

	public EmojiData GetEmojiData(int index){
		if (index < 0 || index >= m_emojisData.Count) {
			Debug.Log("------------Error GetEmojiData------- index  " + index + ", m_emojisData.Count " + m_emojisData.Count);
			return null;
		}
		
		return m_emojisData [index];
	}

	public void LoadEmojisData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		string text = OMH2FileUtil.LoadResourcesFile("Configs/Emojis");
		xmlDoc.LoadXml(text);
		
		XmlElement nRoot = xmlDoc.DocumentElement;
		m_emojisData = new List<EmojiData> ();
		
		foreach (XmlElement nb in nRoot.GetElementsByTagName("Emoji"))
		{
			EmojiData dialog = new EmojiData();
			dialog.iconName = nb.GetAttribute("iconName");
			dialog.actionName = nb.GetAttribute("actionName");
			m_emojisData.Add(dialog);
		}
	}
	#endregion

	/// <summary>
	/// Each section takes the first element with its tag name anywhere in the file. If a tag is
	/// absent, Item(0) yields null and the following GetAttribute throws NullReferenceException.
	/// </summary>
	private void loadTestConfig()
	{
		string text = OMH2FileUtil.LoadResourcesFile ("Configs/TestConfig");
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(text);
		XmlElement xmlRoot = xmlDoc.DocumentElement;


		// squad
		XmlElement XE = xmlRoot.GetElementsByTagName("Team").Item(0) as XmlElement;
		squadMoveSpeed = float.Parse(XE.GetAttribute("squadMoveSpeed"));
		squadGuardRange = float.Parse(XE.GetAttribute("squadGuardRange"));

		// hero 1
		XmlElement XE2 = xmlRoot.GetElementsByTagName("Hero01").Item(0) as XmlElement;
		heroMoveSpeed01  = float.Parse(XE2.GetAttribute("heroMoveSpeed01"));
		heroHp01         =   int.Parse(XE2.GetAttribute("heroHp01"));
		heroDamage01     = float.Parse(XE2.GetAttribute("heroDamage01"));
		heroAttackFrequency01  = float.Parse(XE2.GetAttribute("heroAttackFrequency01"));
		heroGuardRange01 = float.Parse(XE2.GetAttribute("heroGuardRange01"));
		heroChaseRange01 = float.Parse(XE2.GetAttribute("heroChaseRange01"));
		heroReturnMoveSpeed01 = float.Parse(XE2.GetAttribute("heroReturnMoveSpeed01"));
		
		// hero 2
		XmlElement XE3 = xmlRoot.GetElementsByTagName("Hero02").Item(0) as XmlElement;
		heroMoveSpeed02  = float.Parse(XE3.GetAttribute("heroMoveSpeed02"));
		heroHp02         =   int.Parse(XE3.GetAttribute("heroHp02"));
		heroDamage02     = float.Parse(XE3.GetAttribute("heroDamage02"));
		heroAttackRange02 = float.Parse(XE3.GetAttribute("heroAttackRange02"));
		heroAttackFrequency02= float.Parse(XE3.GetAttribute("heroAttackFrequency02"));
		heroGuardRange02 = float.Parse(XE3.GetAttribute("heroGuardRange02"));
		heroChaseRange02 = float.Parse(XE3.GetAttribute("heroChaseRange02"));
		heroReturnMoveSpeed02 = float.Parse(XE3.GetAttribute("heroReturnMoveSpeed02"));
		
		// slime 
		XmlElement XE4 = xmlRoot.GetElementsByTagName("Slime").Item(0) as XmlElement;
		enemyMoveSpeedNormal  = float.Parse(XE4.GetAttribute("enemyMoveSpeedNormal"));
		enemyReturnMoveSpeedNormal = float.Parse(XE4.GetAttribute("enemyReturnMoveSpeedNormal"));
		enemyGuardRangeNormal = float.Parse(XE4.GetAttribute("enemyGuardRangeNormal"));
		enemyChaseRangeNormal = float.Parse(XE4.GetAttribute("enemyChaseRangeNormal"));
		enemyHpNormal         =   int.Parse(XE4.GetAttribute("enemyHpNormal"));
		enemyAttakFrequencyNormal = float.Parse(XE4.GetAttribute("enemyAttakFrequencyNormal"));
		enemyDamageNormal     = float.Parse(XE4.GetAttribute("enemyDamageNormal"));

		// slimeking/dragon
		XmlElement XE5 = xmlRoot.GetElementsByTagName("SlimeKing").Item(0) as XmlElement;
		enemyMoveSpeedBoss  = float.Parse(XE5.GetAttribute("enemyMoveSpeedBoss"));
		enemyGuardRangeBoss = float.Parse(XE5.GetAttribute("enemyGuardRangeBoss"));
		enemyChaseRangeBoss = float.Parse(XE5.GetAttribute("enemyChaseRangeBoss"));
		enemyReturnMoveSpeedBoss = float.Parse(XE5.GetAttribute("enemyReturnMoveSpeedBoss"));
		enemyHpBoss         =   int.Parse(XE5.GetAttribute("enemyHpBoss"));
		enemyAttakFrequencyBoss = float.Parse(XE5.GetAttribute("enemyAttakFrequencyBoss"));
		enemyDamageBoss     = float.Parse(XE5.GetAttribute("enemyDamageBoss"));

	}
	#endregion
}
