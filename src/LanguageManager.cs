/*
 * Loads localized strings from the datas/LanguageData JSON resource and returns the Chinese or
 * English text for an id. Init indexes every entry by its ID field and must run before
 * GetStringForId.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class LanguageManager
{
	private static LanguageManager instance;
	//存放语言Json文件的数据
	private JsonData languageData;
	//ArrayList 
	public ArrayList languageArr;
	//字典
	public Dictionary<string,JsonData> languageDic = new Dictionary<string, JsonData> ();
	//单例
	public static LanguageManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LanguageManager();
			}
			return instance;
		}
		set
		{

		}
	}

	//读取Json文件的数据
	public void Init(){
		TextAsset textAsset = Resources.Load("datas/LanguageData") as TextAsset;
		this.languageData = JsonMapper.ToObject (textAsset.text);
		this.languageArr =new ArrayList();
		this.languageDic = new Dictionary<string, JsonData> ();
		
		foreach (var item in this.languageData) {
			this.languageArr.Add (item);
			JsonData itemJsonData=(JsonData)item;
			// Dictionary.Add throws on a repeated ID, so every ID in the JSON must be unique.
			this.languageDic.Add(itemJsonData["ID"].ToString(),itemJsonData);
		}
	}
	//判断选择的是什么语言
	public string GetStringForId(string id){
		// LanguageSelect 0 reads CnName and any other value reads EnName; an unknown id throws
		// KeyNotFoundException.
		string language = (GameDataManager.Instance.LanguageSelect == 0)?"CnName":"EnName";
		return this.languageDic [id] [language].ToString();
		
	}
}
