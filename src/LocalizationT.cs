/*
 * Loads per-language text tables from JSON resources and serves lookups for the current language
 * through a lazily created singleton. The first read of Instance creates the object, picks Chinese
 * or English from the system language and calls Init. Init clears the tables, loads every
 * configured language into m_all_language_text, then points m_cur_language_text at the chosen
 * language's table. Get and GetText read only that current table, so ModifyLanguageConfig can
 * switch languages without reloading. Each JSON row becomes a TextInfo whose fields are filled by
 * reflection, matching field names to the JSON header.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Collections.Generic;
using LitJson;

public class LocalizationT
{
	/// <summary>
	/// The single shared instance, created on the first read of Instance.
	/// </summary>
	private static LocalizationT   m_instance;
	/// <summary>
	/// The integer value of each language doubles as its index into LanguageConfigsName and
	/// LanguageType: zhCN is 0 and eng is 1. GameLanguages_number is the count of real languages
	/// and serves as the loop bound when loading.
	/// </summary>
	public enum GameLanguages
	{
        GameLanguages_zhCN,      // 简体中文
		GameLanguages_eng,
		GameLanguages_number,
	}
	
	//语言配置文件名 包含后缀.xml
	public string[] LanguageConfigsName=new string[]{"zhCN","eng"};
	
	//对应游戏语言类型(CN,EN等)
	public string[] LanguageType=new string[]{"CN","EN"};
	
	private GameLanguages   m_cur_language;
	
    //下面两个字典并没有销毁
	private Dictionary<GameLanguages, Dictionary<string, TextInfo>> m_all_language_text = new Dictionary<GameLanguages, Dictionary<string, TextInfo>>();
	/// <summary>
	/// Refers to one of the tables inside m_all_language_text rather than holding a copy; it is
	/// null before Init and whenever the selected language has no table.
	/// </summary>
	private Dictionary<string, TextInfo>        m_cur_language_text;
	
	public LocalizationT()
	{
	}
	
	/// <summary>
	/// SetLanguage calls Init through m_instance, so it has to run after m_instance is assigned;
	/// later reads return the same object without reloading.
	/// </summary>
	public static LocalizationT Instance
	{
		get{
			if(null==m_instance){
				m_instance=new LocalizationT();
                SetLanguage();
			}
			return m_instance;
		}
	}
    /// <summary>
    /// Every Chinese system language maps to zhCN; any other system language falls back to English.
    /// </summary>
    private static void SetLanguage()
    {
        LocalizationT.GameLanguages language = LocalizationT.GameLanguages.GameLanguages_eng;
        SystemLanguage systemLanguage = Application.systemLanguage;
        switch (systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                language = LocalizationT.GameLanguages.GameLanguages_zhCN;
                break;
            default:
                language = LocalizationT.GameLanguages.GameLanguages_eng;
                break;
        }
        m_instance.Init(language, true);

    }

	//当前语言
	public GameLanguages CurrentLanguage{
		get {
			return m_cur_language;
		}
	}
	
	//当前语言类型
	public string GetLanguageType()
	{
		// Uses the enum value as an array index, e.g. GameLanguages_eng (1) returns "EN".
		return LanguageType[(int)m_cur_language];
	}
	
	/// <summary>
	/// Same loop as ReadLanguageConfigs, but it loads the "_small" resource of each language, e.g.
	/// Configs/Language/eng_small.
	/// </summary>
	private void ReadBaseLanguageConfigs()
	{
        for (int i = 0; i < (int)GameLanguages.GameLanguages_number; ++i)
        {
			// A language without a configured name is only logged. Its table stays absent, so
			// selecting it later leaves the current table null.
			if(LanguageConfigsName.Length>i){
				string configName=LanguageConfigsName[i];
				TextAsset textAsset = null;
			
				textAsset =  Resources.Load("Configs/Language/" + configName +"_small") as TextAsset;
					
				LoadConfig(textAsset, (GameLanguages)i);
			}else{
				Debug.LogError("无法找到语言："+((GameLanguages)i)+"对应的配置表名");
			}
        }
	}
	
    private void ReadLanguageConfigs()
    {
        for (int i = 0; i < (int)GameLanguages.GameLanguages_number; ++i)
        {
			if(LanguageConfigsName.Length>i){
				string configName=LanguageConfigsName[i];
				TextAsset textAsset = null;
				Debug.Log("11111111111 "+configName);
			
				// The resource path is Configs/Language/<name>, e.g. Configs/Language/zhCN. If no
				// TextAsset is found, the cast gives null and LoadConfig throws when it reads
				// .text.
				textAsset =  Resources.Load("Configs/Language/" + configName) as TextAsset;
					
				LoadConfig(textAsset, (GameLanguages)i);
			}else{
				Debug.LogError("无法找到语言："+((GameLanguages)i)+"对应的配置表名");
			}
        }
    }
	

    /// <summary>
    /// Expects JSON with a "header" array of column names and a "data" array of rows, each row an
    /// array of strings in header order. Rows are appended to the language's existing table when
    /// one exists, which is why Init resets the tables before loading.
    /// </summary>
    private void LoadConfig(TextAsset textAsset, GameLanguages language)
    {
		//放到字典中
		Dictionary<string, TextInfo> textInfoDictionary = null;
        if (m_all_language_text.ContainsKey(language))
        {
			textInfoDictionary = m_all_language_text[language];
        }
        else
        {
			textInfoDictionary = new Dictionary<string, TextInfo>();
			m_all_language_text.Add(language, textInfoDictionary);
        }
		
		JsonData jd = JsonMapper.ToObject(textAsset.text);
    	
		JsonData jdHeaderArray = jd["header"];
		// Maps each column name to its position; a repeated header name makes Dictionary.Add
		// throw.
		Dictionary<string, int> headerIndex = new Dictionary<string, int>();
		for(int i=0; i<jdHeaderArray.Count; ++i)
		{
			headerIndex.Add((string)jdHeaderArray[i], i);
		}
		
    	JsonData jdDataArray = jd["data"];
    	
        for (int i = 0; i < jdDataArray.Count; ++i)
        {
            TextInfo info = new TextInfo();
    		JsonData jdItem = jdDataArray[i];
			List<string> strItem = new List<string>();
			for(int j=0; j<jdItem.Count; ++j)
			{
				strItem.Add((string)jdItem[j]);
			}

			Type type = info.GetType();
            // Every instance field of TextInfo, public or not, receives a string. The field name
            // must equal a header column, e.g. a field named Text takes the cell under the header
            // "Text". A field with no matching column is logged and set to string.Empty, and a row
            // shorter than the header leaves its trailing fields empty.
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (FieldInfo field in fields)
            {
				string key = field.Name;
				
				string value = string.Empty;
				if(headerIndex.ContainsKey(key))
				{
					int index = headerIndex[key];
					if(strItem.Count > index)
					{
						value = strItem[index];
					}
				}
				else
				{
					Debug.LogError("Get error, key:" + key);
				}
				
				field.SetValue(info, value);//给当前对象的字段赋值
            }
			
			//最后
			if(textInfoDictionary.ContainsKey(info.Key))
			{
				Debug.LogError(info.Key);
			}
			textInfoDictionary.Add(info.Key, info);
        }
    }

	//一对多,资源共享
    public void ModifyLanguageConfig(GameLanguages target_language)
    {
		// The stored table is shared, not copied, so the switch is immediate. A language with no
		// table makes Get fall back to the key and GetText return an empty string.
		m_cur_language = target_language;
		if(m_all_language_text.ContainsKey(target_language))
		{
			m_cur_language_text = m_all_language_text[target_language];
		}
		else{
			m_cur_language_text = null;
		}
    }
	
	//没有找到返回以key为文本的信息
    public TextInfo Get(string key)
    {
		//m_cur_language_text可能为空,还没Init
		TextInfo info = new TextInfo();
		// A fresh TextInfo is returned on every call, so callers such as StringFormat can
		// overwrite Text without changing the stored entry. On a miss, Key and Text both hold the
		// key, e.g. Get("btn_ok") displays "btn_ok"; on a hit, the stored entry is applied through
		// CopyFrom.
		info.Text = info.Key = key;
        if (null!=m_cur_language_text && m_cur_language_text.ContainsKey(key))
        {
			info.CopyFrom(m_cur_language_text[key]);
		}
        return info;
    }

	//没有找到返回 空
    public string GetText(string key)
    {
		// Unlike Get, a miss here returns string.Empty rather than the key.
		string text = string.Empty;
        if (null!=m_cur_language_text && m_cur_language_text.ContainsKey(key))
        {
            text = m_cur_language_text[key].Text;
        }
        return text;
    }
    
    //多语言层的清空
	private void ResetLanguages()
	{
		//则释放目前的语言
		m_cur_language_text = null;
		//这个只进行清空
		m_all_language_text.Clear();
	}

    /// <summary>
    /// The order matters: reset, load every language, then select. Selecting before the reset would
    /// leave m_cur_language_text pointing at a table that the reset drops.
    /// </summary>
    public void Init(GameLanguages language, bool load_base=false)
    {
		//清空
		ResetLanguages();

        ReadLanguageConfigs();
        	
        //生命周期早于s_instance对象
        ModifyLanguageConfig(language);
    }
}
