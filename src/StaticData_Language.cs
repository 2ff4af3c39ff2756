/*
 * Keeps localized text in five dictionaries keyed by text id, one per language, and answers
 * lookups for the user's language. InitGameData loads the built-in InitLanguage resource, and when
 * a downloaded Language.bytes exists it uses that text instead, without merging the two.
 * UpdateLanguage can then add or overwrite single keys. GetLanguage falls back to the key itself
 * when the chosen dictionary lacks it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class StaticData_Language : GameData {
	
	public Dictionary<string,string> zhCNTextDic=new Dictionary<string,string>();
	public Dictionary<string,string> zhTWTextDic=new Dictionary<string,string>();
	public Dictionary<string,string> enTextDic=new Dictionary<string,string>();
    public Dictionary<string, string> jpnTextDic = new Dictionary<string, string>();
    public Dictionary<string, string> krTextDic = new Dictionary<string, string>();

    public StaticData_Language()
	{
		dataName = "StaticData_LanguageLib";
	}
	
	public override void InitGameData ()
	{
		base.InitGameData ();
		//读取本地文件
        zhCNTextDic.Clear();
		zhTWTextDic.Clear();
		enTextDic.Clear();
        jpnTextDic.Clear();
        krTextDic.Clear();

        //初始化语言表
        TextAsset text = Resources.Load("InitLanguage", typeof(TextAsset)) as TextAsset;
        // The built-in text is always read, even when a download exists and later replaces it.
        string languageText = DataUtils.GetString(text.bytes);
        //获取下载的语言表
        if (File.Exists(Config.PersistentPath + "/StaticDataTXT/Language.bytes"))
        {
            byte[] downloadBytes = File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/Language.bytes");
            languageText = DataUtils.GetString(downloadBytes);
        }
        string[] lineArray = languageText.TrimEnd('\n').Split('\n');
        // Every line is data here, and no header rows are skipped. Column 0 is the id, columns 1
        // and 2 are required, and columns 3 to 5 are optional on each line.
        for (int i = 0; i < lineArray.Length; i++)
		{
			string[] fieldArray = lineArray[i].Split('\t');
			string textID=fieldArray[0];
			string textContent=fieldArray[1];
			// A cell containing "][" is treated as a list, and its parts are joined with "\n", so
			// a cell holding two bracketed parts becomes two lines of text. Cells without that
			// marker are stored as written.
			if(textContent.Contains("]["))
			{
				string[] arr=DataUtils.SplitStringToStringList(textContent);
				textContent=string.Empty;
				for(int j=0;j< arr.Length; j++)
				{
					if(j>0)
					{
						textContent+="\n";
					}
					textContent+=arr[j];
				}
			}
			// A text id repeated on another line throws here, since Add rejects existing keys.
			enTextDic.Add(textID,textContent);
			
			textContent=fieldArray[2];
			if(textContent.Contains("]["))
			{
				string[] arr=DataUtils.SplitStringToStringList(textContent);
				textContent=string.Empty;
				for(int j=0;j< arr.Length; j++)
				{
					if(j>0)
					{
						textContent+="\n";
					}
					textContent+=arr[j];
				}
			}
			zhCNTextDic.Add(textID,textContent);
			
			// A shorter line simply leaves its key out of the later dictionaries, and GetLanguage
			// then returns the key for those languages.
			if(fieldArray.Length>3)
			{
				textContent=fieldArray[3];
				if(textContent.Contains("]["))
				{
					string[] arr=DataUtils.SplitStringToStringList(textContent);
					textContent=string.Empty;
					for(int j=0;j< arr.Length; j++)
					{
						if(j>0)
						{
							textContent+="\n";
						}
						textContent+=arr[j];
					}
				}
				zhTWTextDic.Add(textID,textContent);
			}

            if (fieldArray.Length > 4)
            {
                textContent = fieldArray[4];
                if (textContent.Contains("]["))
                {
                    string[] arr = DataUtils.SplitStringToStringList(textContent);
                    textContent = string.Empty;
                    for (int j = 0; j < arr.Length; j++)
                    {
                        if (j > 0)
                        {
                            textContent += "\n";
                        }
                        textContent += arr[j];
                    }
                }
                jpnTextDic.Add(textID, textContent);
            }

            if (fieldArray.Length > 5)
            {
                textContent = fieldArray[5];
                if (textContent.Contains("]["))
                {
                    string[] arr = DataUtils.SplitStringToStringList(textContent);
                    textContent = string.Empty;
                    for (int j = 0; j < arr.Length; j++)
                    {
                        if (j > 0)
                        {
                            textContent += "\n";
                        }
                        textContent += arr[j];
                    }
                }
                krTextDic.Add(textID, textContent);
            }

        }
	}
	
	public void UpdateLanguage(string key,Dictionary<EnumDefine.ENUM_Lanaguage,string> dic)
	{
		// Each entry sets or replaces the text for one language, and enum values not listed in the
		// switch are ignored. Unlike InitGameData, the values are stored as given, without
		// splitting on "][".
		foreach(KeyValuePair<EnumDefine.ENUM_Lanaguage,string> kvp in dic)
		{
			switch(kvp.Key)
			{
				case EnumDefine.ENUM_Lanaguage.E_EN:
					if(enTextDic.ContainsKey(key))
					{
						enTextDic[key]=kvp.Value;
					}
					else
					{
						enTextDic.Add(key,kvp.Value);
					}
					break;
				case EnumDefine.ENUM_Lanaguage.E_ZHCN:
					if(zhCNTextDic.ContainsKey(key))
					{
						zhCNTextDic[key]=kvp.Value;
					}
					else
					{
						zhCNTextDic.Add(key,kvp.Value);
					}
					break;
				case EnumDefine.ENUM_Lanaguage.E_ZHTW:
					if(zhTWTextDic.ContainsKey(key))
					{
						zhTWTextDic[key]=kvp.Value;
					}
					else
					{
						zhTWTextDic.Add(key,kvp.Value);
					}
					break;
                case EnumDefine.ENUM_Lanaguage.E_JPN:
                    if (jpnTextDic.ContainsKey(key))
                    {
                        jpnTextDic[key] = kvp.Value;
                    }
                    else
                    {
                        jpnTextDic.Add(key, kvp.Value);
                    }
                    break;
                case EnumDefine.ENUM_Lanaguage.E_KR:
                    if (krTextDic.ContainsKey(key))
                    {
                        krTextDic[key] = kvp.Value;
                    }
                    else
                    {
                        krTextDic.Add(key, kvp.Value);
                    }
                    break;
            }
            
        }
		
	}

	public string GetLanaguage(string key)
	{
		// Reads Config.USERLANGUAGE at call time, so changing it changes every later lookup.
		return GetLanguage(key,Config.USERLANGUAGE);
	}

	public string GetLanguage(string key,EnumDefine.ENUM_Lanaguage lanType)
	{
		switch(lanType)
		{
				case EnumDefine.ENUM_Lanaguage.E_EN:
						if(enTextDic.ContainsKey(key))
						{
								return enTextDic[key];
						}
						break;
            case EnumDefine.ENUM_Lanaguage.E_ZHCN:
						if(zhCNTextDic.ContainsKey(key))
						{
								return zhCNTextDic[key];
						}
						break;
            case EnumDefine.ENUM_Lanaguage.E_ZHTW:
						if(zhTWTextDic.ContainsKey(key))
						{
								return zhTWTextDic[key];
						}
						break;
            case EnumDefine.ENUM_Lanaguage.E_JPN:
                        if (jpnTextDic.ContainsKey(key))
                        {
                            return jpnTextDic[key];
                        }
                        break;
            case EnumDefine.ENUM_Lanaguage.E_KR:
                        if (krTextDic.ContainsKey(key))
                        {
                            return krTextDic[key];
                        }
                        break;
        }
		// Reached when the key is missing from the chosen dictionary or the language is not one of
		// the five cases. There is no fallback to another language.
		return key;
	}
}
