/*
 * Loads the game's tuning data from XML into static fields and dictionaries, and offers helpers to
 * split list strings, map direction codes and copy wave data. Awake makes the first instance the
 * shared one and starts loadDataXML. That method parses either the assigned TextAsset or a
 * downloaded document, and falls back to the TextAsset if the download reports an error. parseData
 * then fills the ninja and aggression values, the enemy, bonus and background dictionaries and the
 * wave list. Enemy entries pair the n-th XML enemy node with the n-th prefab in ENEMIES_LIST, so
 * the two orders must match. Code that reads the statics before parsing finishes sees default
 * values or null.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NinjaData : MonoBehaviour
{	
	/// <summary>
	/// These statics are shared by the whole game; parseData assigns them, and each parse
	/// overwrites them.
	/// </summary>
	public static float NINJA_HEALTH;
	public static int NINJA_DAMAGE;
	public static float GAME_COMPLETE_MULTIPLIER;
	public static float NORMAL_MUSIC_PITCH;
	public static float MAX_MUSIC_PITCH;
	public static float DAY_AND_NIGHT_ANIMATION_SPEED;
	
	public static float AGGRESION_MODE_DURATION_TIME;
	public static float AGGRESION_MODE_ENEMY_TARGET;
	public static float AGGRESION_MODE_ENEMY_POINTS_MULTIPLIER;
	public static float AGGRESION_MODE_MUSIC_PITCH;
	public static float AGGRESION_MODE_TIME_SCALE;
	public static float AGGRESION_MODE_NINJA_TIME_SCALE;
	public static float AGGRESION_MODE_MULTIPLIER;
	
	public static float NORMAL_MODE_NINJA_ANIMATIONS_SPEED;
	public static float AGGRESSION_MODE_NINJA_ANIMATIONS_SPEED;
	
	/// <summary>
	/// Parsed when USING_LOCAL_XML is true, and also when the download reports an error.
	/// </summary>
	public TextAsset xmlData;
	/// <summary>
	/// When true, no network request is made; StartCoroutine runs the coroutine up to its first
	/// yield at once, so the local parse is finished before Awake returns.
	/// </summary>
	private bool USING_LOCAL_XML = true;
	private string PUZZLE_DATA_URL = "http://public.ninjagame.example/mobile/ninja/ninjaData.xml";
	
	/// <summary>
	/// Prefabs are matched by position to the children of enemiesSettings: the first child gets
	/// element 0, the second gets element 1, and so on. The list needs at least as many entries as
	/// there are enemy nodes, or parseData throws.
	/// </summary>
	public List<GameObject> ENEMIES_LIST = new List<GameObject>();
	/// <summary>
	/// Keyed by each enemy's type attribute. Each Hashtable holds speed, slowSpeed, startSlowMoving
	/// and endSlowMoving as floats, damage and givePoints as ints, and the matching prefab.
	/// </summary>
	public static Dictionary<string, Hashtable> enemiesDictionary ;
	/// <summary>
	/// Keyed by bonus type; each value holds every other attribute of that bonus element as
	/// unparsed text.
	/// </summary>
	public static Dictionary<string, Hashtable> gameBonusDictionary;
	/// <summary>
	/// Keyed by the background's name attribute; holds dayTimeSpeed as a float and
	/// wavesBeforeBackgroundChange as an int.
	/// </summary>
	public static Dictionary<string, Hashtable> gameBackgroundsDictionary;
	/// <summary>
	/// One Hashtable per wave, in XML order, holding emitTime and subwaves. Each subwave holds
	/// enemyTypes and enemyNumbers as List&lt;string&gt; and enemyDirections as
	/// List&lt;List&lt;string&gt;&gt;; numbers and directions are cut to the length of enemyTypes.
	/// </summary>
	public static List<Hashtable> enemyWavesList;
	
	public static NinjaData instance;
	
	public void Awake()
	{
		// A second NinjaData loads nothing and leaves the statics alone, so the first instance
		// stays the shared one.
		if (instance)
		{
			print("Only one instance of the NinjaData script is allowed");
			return;
		}
		instance = this;
		StartCoroutine(loadDataXML());
	}
	
	public IEnumerator loadDataXML()
	{
		if(USING_LOCAL_XML)
		{
			loadLocalXml();
		}
	   else
		{
			WWW www = new WWW(PUZZLE_DATA_URL);
			yield return www;
		
			// On any download error the local asset is parsed instead, so the statics are still
			// filled.
			if (www.error == null)
			{
			   XmlDocument xmlDoc = new XmlDocument ();
			   xmlDoc.LoadXml(www.text);
			   parseData(xmlDoc);
			}
			else
			{
	        	Debug.Log("ERROR: " + www.error);
				loadLocalXml();			
			}   
		}
	}
	
	private void loadLocalXml()
	{
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc.LoadXml(xmlData.text);
		parseData(xmlDoc);
	}
	
	/// <summary>
	/// Settings are read from fixed paths. A missing node or attribute throws a null reference at
	/// that point, and every field after it keeps its previous value.
	/// </summary>
	private void parseData(XmlDocument xmlDoc)
	{	
		int i;
		
		//read ninja settings
		//-------------------
		XmlNode xmlNinjaHealthList = xmlDoc.SelectSingleNode ("ninjaData/ninjaSettings//health");
		// The XML writes decimals with a point, whatever the device's number format.
		NINJA_HEALTH = float.Parse(xmlNinjaHealthList.Attributes["value"].Value, CultureInfo.InvariantCulture);
		
		XmlNode xmlNinjaDamageList = xmlDoc.SelectSingleNode ("ninjaData/ninjaSettings/damage");
		// int.Parse accepts whole numbers only, so a value such as 1.5 throws here.
		NINJA_DAMAGE = int.Parse(xmlNinjaDamageList.Attributes["value"].Value);
		
		XmlNode xmlGameCompleteMultiplierList = xmlDoc.SelectSingleNode ("ninjaData/ninjaSettings/gameCompleteMultiplier");
		GAME_COMPLETE_MULTIPLIER = float.Parse(xmlGameCompleteMultiplierList.Attributes["value"].Value, CultureInfo.InvariantCulture);
	
		XmlNode xmlNormalMusicPitchList = xmlDoc.SelectSingleNode ("ninjaData/ninjaSettings/normalMusicPitch");
		NORMAL_MUSIC_PITCH = float.Parse(xmlNormalMusicPitchList.Attributes["value"].Value, CultureInfo.InvariantCulture);
		
		XmlNode xmlMaxMusicPitchList = xmlDoc.SelectSingleNode ("ninjaData/ninjaSettings/maxMusicPitch");
		MAX_MUSIC_PITCH = float.Parse(xmlMaxMusicPitchList.Attributes["value"].Value, CultureInfo.InvariantCulture);
		
		XmlNode xmlNormalModeNinjaAnimationsSpeed = xmlDoc.SelectSingleNode ("ninjaData/ninjaSettings/normalModeNinjaAnimationSpeed");
		NORMAL_MODE_NINJA_ANIMATIONS_SPEED = float.Parse(xmlNormalModeNinjaAnimationsSpeed.Attributes["value"].Value, CultureInfo.InvariantCulture);		
		
		XmlNode xmlDAYNIGHT_ANIMATION_SPEEDList = xmlDoc.SelectSingleNode ("ninjaData/ninjaSettings/dayAndNightAnimationSpeed");
		DAY_AND_NIGHT_ANIMATION_SPEED = float.Parse(xmlDAYNIGHT_ANIMATION_SPEEDList.Attributes["value"].Value, CultureInfo.InvariantCulture);
		
		
		//read aggresion settings
		//------------------------
		XmlNode xmlAGGRESION_MODE_DURATION_TIMEList = xmlDoc.SelectSingleNode ("ninjaData/ninjaSettings/aggressionModeSettings/aggresionModeDurationTime");
		AGGRESION_MODE_DURATION_TIME = float.Parse(xmlAGGRESION_MODE_DURATION_TIMEList.Attributes["value"].Value, CultureInfo.InvariantCulture);
		
		XmlNode xmlAGGRESION_MODE_ENEMY_TARGETList = xmlDoc.SelectSingleNode ("ninjaData/ninjaSettings/aggressionModeSettings/aggressionModeEnemyTarget");
		AGGRESION_MODE_ENEMY_TARGET = float.Parse(xmlAGGRESION_MODE_ENEMY_TARGETList.Attributes["value"].Value, CultureInfo.InvariantCulture);
		
		XmlNode xmlAGGRESION_MODE_ENEMY_POINTS_MULTIPLIERList = xmlDoc.SelectSingleNode ("ninjaData/ninjaSettings/aggressionModeSettings/aggressionModeEnemyPointsMultiplier");
		AGGRESION_MODE_ENEMY_POINTS_MULTIPLIER = float.Parse(xmlAGGRESION_MODE_ENEMY_POINTS_MULTIPLIERList.Attributes["value"].Value, CultureInfo.InvariantCulture);

		XmlNode xmlAGGRESION_MODE_MUSIC_PITCHList = xmlDoc.SelectSingleNode ("ninjaData/ninjaSettings/aggressionModeSettings/aggressionModeMusicPitch");
		AGGRESION_MODE_MUSIC_PITCH = float.Parse(xmlAGGRESION_MODE_MUSIC_PITCHList.Attributes["value"].Value, CultureInfo.InvariantCulture);
		
		XmlNode xmlAGGRESION_MODE_TIME_SCALEList = xmlDoc.SelectSingleNode ("ninjaData/ninjaSettings/aggressionModeSettings/aggressionModeTimeScale");
		AGGRESION_MODE_TIME_SCALE = float.Parse(xmlAGGRESION_MODE_TIME_SCALEList.Attributes["value"].Value, CultureInfo.InvariantCulture);
		
		XmlNode xmlAGGRESIONMODE_NINJA_ANIMATIONS_SPEED = xmlDoc.SelectSingleNode ("ninjaData/ninjaSettings/aggressionModeSettings/aggressionModeNinjaAnimationSpeed");
		AGGRESSION_MODE_NINJA_ANIMATIONS_SPEED = float.Parse(xmlAGGRESIONMODE_NINJA_ANIMATIONS_SPEED.Attributes["value"].Value, CultureInfo.InvariantCulture);
		
		XmlNode xmlAGGRESIONMODE_MULTIPLIER = xmlDoc.SelectSingleNode ("ninjaData/ninjaSettings/aggressionModeSettings/aggressionModeMultiplier");
		AGGRESION_MODE_MULTIPLIER = float.Parse(xmlAGGRESIONMODE_MULTIPLIER.Attributes["value"].Value, CultureInfo.InvariantCulture);
		
		
		
		//read enemies settings
		//---------------------
		XmlNode xmlEnemiesSettingsList = xmlDoc.SelectSingleNode ("ninjaData/enemiesSettings");
		
		// Rebuilt on each parse. Add throws if two enemy nodes share a type.
		enemiesDictionary = new Dictionary<string, Hashtable>();
		
		i=0;
	 	// Each child node is read as an enemy element with all six attributes, so this section
	 	// should hold only such elements.
	 	foreach (XmlNode node in xmlEnemiesSettingsList)
		{	
			// Worked case: with three enemy nodes and two prefabs, the third node has i = 2, which
			// equals Count, so the exception is thrown before anything is added for that node.
			if(i>=ENEMIES_LIST.Count)
			{
				throw(new Exception("You have more enemy types in ninjaData.xml than in ENEMIES_LIST... are you forget to add reference to their prefabs ?"));
			}
			string enemyType = node.Attributes["type"].Value;
			float enemySpeed = float.Parse(node.Attributes["speed"].Value, CultureInfo.InvariantCulture);
			float enemySlowSpeed = float.Parse(node.Attributes["slowSpeed"].Value, CultureInfo.InvariantCulture);
			float enemyStartSlowMoving = float.Parse(node.Attributes["startSlowMoving"].Value, CultureInfo.InvariantCulture);
			float enemyEndSlowMoving = float.Parse(node.Attributes["endSlowMoving"].Value, CultureInfo.InvariantCulture);
			
			int enemyDamage = int.Parse(node.Attributes["damage"].Value);
			int enemyGivePoints = int.Parse(node.Attributes["givePoints"].Value);
			
			Hashtable data = new Hashtable();
			data["slowSpeed"] = enemySlowSpeed;
			data["startSlowMoving"] = enemyStartSlowMoving;
			data["endSlowMoving"] = enemyEndSlowMoving;
			data["speed"] = enemySpeed;
			data["damage"] = enemyDamage;
			data["givePoints"] = enemyGivePoints;
			data["prefab"] = ENEMIES_LIST[i];
			
			enemiesDictionary.Add(enemyType, data);
			i++;
        }
		
		
	
		
		
		//read bonus settings
		//---------------------
		XmlNode xmlGameBonusListData = xmlDoc.SelectSingleNode ("ninjaData/bonusSettings");
		
		gameBonusDictionary = new Dictionary<string, Hashtable>();
		
		i=0;
		// Each attribute is stored as text; code that uses a bonus value must parse it itself.
		foreach (XmlNode node in xmlGameBonusListData)
		{			
			Hashtable data = new Hashtable();
				
			XmlAttributeCollection attr = node.Attributes;
			
			string bonusType = node.Attributes["type"].Value;
			// An element with type plus two other attributes yields a Hashtable with just those
			// two keys. This loop reuses i, the counter declared for the whole method.
			for (i = 0; i < attr.Count; i++)
			{
				if(attr.Item(i).Name != "type")
				{
					data[attr.Item(i).Name] = attr.Item(i).Value;
				}
			}	
			
			gameBonusDictionary.Add(bonusType, data);
        }
		


		//read background settings
		//---------------------
		XmlNode xmlGameBackgroundListData = xmlDoc.SelectSingleNode ("ninjaData/backgroundSettings");
		
		gameBackgroundsDictionary = new Dictionary<string, Hashtable>();
		
	 	foreach (XmlNode node in xmlGameBackgroundListData)
		{			
			string cameraName = node.Attributes["name"].Value;
			float dayTimeSpeed = float.Parse(node.Attributes["dayTimeSpeed"].Value, CultureInfo.InvariantCulture);
			int wavesBeforeBackgroundChange = int.Parse(node.Attributes["wavesBeforeBackgroundChange"].Value);
			
			Hashtable data = new Hashtable();
			data["dayTimeSpeed"] = dayTimeSpeed;
			data["wavesBeforeBackgroundChange"] = wavesBeforeBackgroundChange;
			
			// Add throws if two backgrounds share a name.
			gameBackgroundsDictionary.Add(cameraName, data);
        }



		//read waves settings
		//---------------------
		enemyWavesList = new List<Hashtable>();
		
		XmlNode xmlWavesListData = xmlDoc.SelectSingleNode ("ninjaData/wavesList");
	 	
		i = 0;
		// The child elements of each wave element are its subwaves; emitTime belongs to the wave
		// as a whole.
		foreach (XmlNode node in xmlWavesListData)
		{
			float emitTime = float.Parse(node.Attributes["emitTime"].Value, CultureInfo.InvariantCulture);
			
			List<Hashtable> subwaves = new List<Hashtable>();
			
			foreach (XmlNode subWaveNode in node)
			{
				// type and number are comma lists. directions is a comma list of digit groups,
				// each split into single characters: "12,3" gives [["1","2"],["3"]].
				List<string> strEnemyTypes = stringToArrayList(subWaveNode.Attributes["type"].Value);
				List<string> strEnemyNumbers = stringToArrayList(subWaveNode.Attributes["number"].Value);
				List<List<string>> directions = stringTo2DArrayList(subWaveNode.Attributes["directions"].Value);
				
				//fix emit number if there is less number assigned to emit different enemies
				Hashtable subWaveHastable = new Hashtable();
				List<string> numbers = new List<string>();
				List<List<string>> dirs = new List<List<string>>();
				
				// Missing counts repeat the last one given: types "a,b,c" with number "2" give
				// numbers 2, 2, 2.
				if(strEnemyNumbers.Count < strEnemyTypes.Count)
				{
					for(i = strEnemyNumbers.Count; i < strEnemyTypes.Count; i++)
					{
						strEnemyNumbers.Add(strEnemyNumbers[strEnemyNumbers.Count-1]);
					}
				}
				
				//fix directions list
				if(directions.Count < strEnemyTypes.Count)
				{
					for(i = 0; i < strEnemyTypes.Count; i++)
					{
						directions.Add(directions[directions.Count-1]);
					}
				}
				
				//populate arrays
				for(i=0; i<strEnemyTypes.Count; i++)
				{
					numbers.Add(strEnemyNumbers[i]);
					dirs.Add(directions[i]);
				}
				
				subWaveHastable.Add("enemyTypes", strEnemyTypes);
				subWaveHastable.Add("enemyNumbers", numbers);
				
				
				subWaveHastable.Add("enemyDirections", dirs);

				subwaves.Add(subWaveHastable);
			}
			
			
			// emitTime stays a float here; deepCopyEnemyWaveHashtable turns it into a string.
			Hashtable waveHashtable = new Hashtable(){{"emitTime", emitTime},{"subwaves", subwaves}};			
			enemyWavesList.Add(waveHashtable);
		}
		
	}
	
	/// <summary>
	/// An unknown id throws KeyNotFoundException. The shared Hashtable is returned, not a copy, so
	/// changing it affects every later caller.
	/// </summary>
	public Hashtable getEnemy(string id)
	{
		return enemiesDictionary[id];
	}
	
	//functions------------------
	public List<string> stringToArrayList(string stringArray)
	{
		// All spaces are removed before splitting on commas, so "a, b" gives ["a","b"]. Empty
		// items are kept: "a,,b" gives three items, the middle one empty.
		List<string> res = new List<string>();
		string stringArrayJustNumbers = stringArray.Replace(" ",String.Empty);

		string[] arr =  stringArrayJustNumbers.Split(',');
		foreach (string item in arr)
		{
			res.Add(item);
		}
		return res;
	}
	
	/// <summary>
	/// Every comma item becomes a list of its single characters, so a multi-digit item such as "12"
	/// means two directions, 1 and 2.
	/// </summary>
	public List<List<string>> stringTo2DArrayList(string stringArray)
	{
		List<List<string>> res = new List<List<string>>();
		string stringArrayJustNumbers = stringArray.Replace(" ",String.Empty);

		string[] arr =  stringArrayJustNumbers.Split(',');
		foreach (string item in arr)
		{
			char[] subArray = item.ToCharArray();
			
			List<string> res2 = new List<string>();
			foreach (char subItem in subArray)
			{
				res2.Add(subItem.ToString());
			}
			
			res.Add(res2);
		}
		return res;
	}
	
	
	/// <summary>
	/// "1" maps to TOP_LEFT, "2" to TOP_RIGHT and "3" to DOWN_LEFT; any other string, "4" included,
	/// maps to DOWN_RIGHT.
	/// </summary>
	public List<ENEMY_DIRECTIONS> convertListStrToDirections(List<string> strList)
	{
		List<ENEMY_DIRECTIONS> res = new List<ENEMY_DIRECTIONS>();
		
		int i=0;
		var len = strList.Count;
		
		string str = String.Empty;
		
		for(i=0; i<len; i++)
		{
			str = strList[i];
			if(str == "1")
			{
				res.Add(ENEMY_DIRECTIONS.TOP_LEFT);
			}
			else if(str == "2")
			{
				res.Add(ENEMY_DIRECTIONS.TOP_RIGHT);
			}
			else if(str == "3")
			{
				res.Add(ENEMY_DIRECTIONS.DOWN_LEFT);
			}
			else
			{
				res.Add(ENEMY_DIRECTIONS.DOWN_RIGHT);
			}
		}
		
		return res;
	}
	
	/// <summary>
	/// 1 to 4 map as in convertListStrToDirections, but any other value gives TOP_RIGHT rather than
	/// DOWN_RIGHT.
	/// </summary>
	public ENEMY_DIRECTIONS convertIntToDirection(int intDirection)
	{	
		switch (intDirection)
		{
			case 1:
				return ENEMY_DIRECTIONS.TOP_LEFT;
			case 2:
				return ENEMY_DIRECTIONS.TOP_RIGHT;
			case 3:
				return ENEMY_DIRECTIONS.DOWN_LEFT;
			case 4:
				return ENEMY_DIRECTIONS.DOWN_RIGHT;
			default:
				return ENEMY_DIRECTIONS.TOP_RIGHT;
		}
	}
	
	/// <summary>
	/// Builds new lists for a wave, so callers can change the copy without touching enemyWavesList.
	/// emitTime comes back as its string form, so readers must parse it. Subwave values are kept
	/// only if they are List&lt;string&gt; or List&lt;List&lt;string&gt;&gt;; the string elements
	/// themselves are shared.
	/// </summary>
	public Hashtable deepCopyEnemyWaveHashtable(Hashtable enemyWave)
	{
		Hashtable resultHashtable = new Hashtable();
		resultHashtable["emitTime"] = enemyWave["emitTime"].ToString();
		
		List<Hashtable> subwaves = enemyWave["subwaves"] as List<Hashtable>;
		List<Hashtable> resultSubwaves = new List<Hashtable>();
		int i = 0;
		int j = 0;
		int k = 0;
		for(i=0; i<subwaves.Count; i++)
		{
			Hashtable subWaveData = new Hashtable();
			 foreach (DictionaryEntry dataValue in subwaves[i])
			 {	
				// Matches enemyTypes and enemyNumbers; enemyDirections is a List<List<string>>, so
				// it falls to the next branch.
				if(dataValue.Value is List<string>)
				{
					List<string> arr = dataValue.Value as List<string>;
					
					List<string> resultArr = new List<string>();
					
					for(j=0; j<arr.Count; j++)
					{
						resultArr.Add(arr[j]);		
					}
					
					subWaveData[dataValue.Key] = resultArr;				
				}
				else if(dataValue.Value is List<List<string>>)
				{
					List<List<string>> list2d = dataValue.Value as List<List<string>>;	
					List<string> arr = null;
					List<List<string>> result2DArr = new List<List<string>>();
					
					for(j=0; j<list2d.Count; j++)
					{
						arr = list2d[j];
						List<string> resultArr = new List<string>();
						
						for(k=0; k<arr.Count; k++)
						{
							resultArr.Add(arr[k]);
						}
						
						result2DArr.Add(resultArr);
					}
					
					subWaveData[dataValue.Key] = result2DArr;				
				}
			}
			
			resultSubwaves.Add(subWaveData);
		}
		
		resultHashtable["subwaves"] = resultSubwaves;
		
		return resultHashtable;
	}
}
