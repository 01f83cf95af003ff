/*
 * A test harness driven from the Inspector. Ticking one of the bool fields makes the next Update
 * clear it and run one action. Three actions load a JSON resource into a language singleton; each
 * loader clears its store, refills it and logs every entry. PrintLog resolves a symbol to a
 * language ID and logs one text lookup, reading the IDs that ParseLanguageIDJson stores, so that
 * toggle is set first.
 */
using UnityEngine;
using FenroLix.Extension.MiniJSON;
using System.Collections.Generic;
using FenroLix.Common.Singleton;
using FenroLix.Common.Util;

public class TestMiniJson : MonoBehaviour {

	public bool parseLanguageContentJsonToggle = false;
	public bool parseLanguageTypeJsonToggle = false;
	public bool parseLanguageIDJsonToggle = false;

	public bool printLog = false;

	[SerializeField]
	public int languageID = 0;

	public string symbolStr = "zh";
	[SerializeField]
	public string filterResult = string.Empty;

	public string keyStr = "newversion";	


	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Each flag is reset before its action runs, so the action fires once. If several flags
		// are set, all of them run in the same frame, in the order written here.
		if(parseLanguageContentJsonToggle)
		{
			parseLanguageContentJsonToggle = false;
			ParseLanguageContentJson();
		}

		if(parseLanguageTypeJsonToggle)
		{
			parseLanguageTypeJsonToggle = false;
			ParseLanguageTypeJson();
		}

		if(parseLanguageIDJsonToggle)
		{
			parseLanguageIDJsonToggle = false;
			ParseLanguageIDJson();
		}

		if(printLog)
		{
			printLog = false;
			PrintLog();
		}
	}

	private void ParseLanguageContentJson()
	{
		// If the resource is missing, txtAsset is null and the next line throws
		// NullReferenceException.
		TextAsset txtAsset = Resources.Load("Json/cfg_language_content_config") as TextAsset;
		// The expected shape is an object of system names, each holding key-to-text pairs. For
		// example {"sysA":{"k1":"hi"}} gives system sysA with item k1 = hi.
		Dictionary<string,object> dict = Json.Deserialize(txtAsset.text) as Dictionary<string,object>;

		LanguageManager languageMgr = TSingleton<LanguageManager>.Instance;
		languageMgr.Clear();

		LanguageSystem langSystem = null;
		LanguageItem langItem = null;

		string key = string.Empty;
		string content = string.Empty;

		foreach (KeyValuePair<string, object> dictItem in dict)
		{
			langSystem = languageMgr.GetLanguageSystem(dictItem.Key);
			if(langSystem == null)
			{
				langSystem = new LanguageSystem(dictItem.Key);
				languageMgr.PutData(langSystem);
			}
			// A value that is not an object makes subDict null, and the inner foreach then throws.
			Dictionary<string,object> subDict = dictItem.Value as Dictionary<string,object>;
			foreach (KeyValuePair<string, object> subDictItem in subDict)
			{
				key = subDictItem.Key;
				// ToString also turns numbers into text, but a JSON null value throws here.
				content = subDictItem.Value.ToString();
				langSystem.PutData(new LanguageItem(key, content));
			}
		}

		//print
		foreach(KeyValuePair<string,LanguageSystem> kvp in TSingleton<LanguageManager>.Instance.GetAll())
		{
			foreach(KeyValuePair<string, LanguageItem> subKvp in kvp.Value.GetAll())
			{
				Debug.Log(subKvp.Value.GetMessage());
			}
		}
	}

	private void ParseLanguageTypeJson()
	{
		TextAsset txtAsset = Resources.Load("Json/cfg_language_type") as TextAsset;
		Dictionary<string,object> dict = Json.Deserialize(txtAsset.text) as Dictionary<string,object>;

		LanguageTypeSystem langTypeSystem = TSingleton<LanguageTypeSystem>.Instance;
		langTypeSystem.Clear();

		int id = 0;
		string content = string.Empty;

		// Expects a top-level RECORDS array of objects. For example
		// {"RECORDS":[{"id":1,"type":"x"}]} stores item 1 with content x.
		List<object> list = dict["RECORDS"] as List<object>;
		Dictionary<string,object> subDict = null;
		for(int i = 0; i < list.Count; i++)
		{
			subDict = list[i] as Dictionary<string,object>;
			// A value outside the int range makes Convert.ToInt32 throw OverflowException.
			id = System.Convert.ToInt32(subDict["id"]);
			content = subDict["type"].ToString();
			langTypeSystem.PutData(new LanguageTypeItem(id, content));
		}


		//print
		foreach(KeyValuePair<int,LanguageTypeItem> kvp in TSingleton<LanguageTypeSystem>.Instance.GetAll())
		{
			Debug.Log(kvp.Value.GetMessage());
		}
	}


	private void PrintLog()
	{
		// The lookup uses the filtered symbol, not symbolStr. Both the filtered symbol and the ID
		// are written back to Inspector fields so they can be seen there.
		filterResult = MutilLanguageUtil.GetFilterLanguageSymbol(symbolStr);
		languageID = TSingleton<LanguageIDSystem>.Instance.GetLanguageID(filterResult);
		// The ID is stored before GetText is called for the log line below.
		MutilLanguageUtil.SetLanguageID(languageID);

		Debug.Log(string.Format("languageID:{0},key:{1},content:{2}", 
			languageID, keyStr, MutilLanguageUtil.GetText(keyStr)));
	}


	private void ParseLanguageIDJson()
	{
		TextAsset txtAsset = Resources.Load("Json/cfg_language_constant") as TextAsset;
		Dictionary<string,object> dict = Json.Deserialize(txtAsset.text) as Dictionary<string,object>;

		LanguageIDSystem langIDSystem = TSingleton<LanguageIDSystem>.Instance;
		langIDSystem.Clear();
	
		string name = string.Empty;
		int id = 0;

		List<object> list = dict["RECORDS"] as List<object>;
		Dictionary<string,object> subDict = null;
		for(int i = 0; i < list.Count; i++)
		{
			subDict = list[i] as Dictionary<string,object>;
			name = subDict["name"].ToString();
			// Each record maps a name to a languageID; PrintLog looks names up in this table.
			id = System.Convert.ToInt32(subDict["languageID"]);
			langIDSystem.PutData(new LanguageIDItem(name, id));
		}


		//print
		foreach(KeyValuePair<string,LanguageIDItem> kvp in TSingleton<LanguageIDSystem>.Instance.GetAll())
		{
			Debug.Log(kvp.Value.GetMessage());
		}
	}
}
