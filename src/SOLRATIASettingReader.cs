/*
 * Loads key=value settings from encrypted text resources and caches them, with one resource for
 * each settings enum type. The resource name is the project name stored in the
 * SOLRATIA/ProjectName resource plus the enum type's name. Its bytes are decoded as UTF-8, passed
 * through RC4 and split into lines. All lookups go through the lazily created Instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class SOLRATIASettingReader { 

	private static SOLRATIASettingReader _instance;
	/// <summary>
	/// Maps each enum type to its key/value pairs, and each type's entry is filled on the first
	/// lookup of that type.
	/// </summary>
	private Dictionary<Type,Dictionary<string, string>> _instanceDic;

    /// <summary>
    /// The key RC4 uses, so the resources must be encrypted with this same key to decode.
    /// </summary>
    public static string ITSGRC4_KEY = "RC4_KEY_PLACEHOLDER";

    public static string assetPathRootDirFormat = "Assets/Resources/";
    public static string assetPathFormat = "SOLRATIA/";
    public static string assetNameExtension = ".txt";
    public static string assetNameFormat = "{0}_{1}";

    public static string configFileNameExtension = ".txt";
    public static string configFileName = "ProjectName";

    public enum SOLRATIASettings_Account
    {
        DeveloperIdGooglePlay,
        DeveloperIdWindowsPhone,
        DeveloperIdAppleStore,
        AppIdAppleStore,
        GooglePlayInAppLincenceKey,
        GooglePlayRemoveAdsSku,
        AnalyticsTrackerId
    }

    public enum SOLRATIASettings_Ads
    {
        AdMobAppId,
        GooglePlayAdMobBannerId,
        GooglePlayAdMobInterstitialId,
        GooglePlayAdMobRewardedId,

        GooglePlayStartappDevId,
        GooglePlayStartappAppId,

        GooglePlayCrossPromotion,

        WindowPhoneAdMobBannerId,
        WindowPhoneAdMobInterstitialId,

        WindowPhoneCrossPromotion,

        IOSAdMobBannerId,
        IOSAdMobInterstitialId,

        IOSCrossPromotion
    }

    public static SOLRATIASettingReader Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SOLRATIASettingReader();
                
            }
            return _instance;
        }
    }

    /// <summary>
    /// Works on the shared _instance rather than on this, so Instance must have been created first.
    /// </summary>
    public string GetSOLRATIASetting(Enum key)
    {
		if(_instance._instanceDic == null)	
		{
			
			_instance._instanceDic = new Dictionary<Type, Dictionary<string, string>>();
		}
		if(_instance._instanceDic.ContainsKey(key.GetType()) == false)
		{
			Debug.Log(GetAssetName(key.GetType()));
			TextAsset txtAsset = Resources.Load(GetAssetName(key.GetType())) as TextAsset;
            if (txtAsset != null)
            {
                Debug.Log(txtAsset.text);
                // Each line splits at '=' and only the first two parts are kept. A value
                // containing '=' is cut short, and a line without '=' throws, including an empty
                // trailing line. A repeated key throws from Add, and a '\r' before '\n' stays in
                // the value.
                _instance._instanceDic[key.GetType()] = new Dictionary<string, string>();
                string[] linesToWrite = RC4(Encoding.UTF8.GetString(txtAsset.bytes)).Split('\n');
                foreach (string line in linesToWrite)
                {
                    string[] parts = line.Split('=');
                    _instance._instanceDic[key.GetType()].Add(parts[0], parts[1]);
                }
            }            

		}
		// If the resource was missing, nothing was cached for this type and this line throws
		// KeyNotFoundException, as it also does for a key that is absent from the file.
		return _instance._instanceDic[key.GetType()][key.ToString()];
    }


    public string GetProjectName()
    {
        // In the editor dataPath ends in the Assets folder, so the second-to-last segment is the
        // folder that holds it. For example, "/work/MyGame/Assets" gives "MyGame".
        string[] lines = Application.dataPath.Split('/');
        string projectName = lines[lines.Length - 2];
        return projectName;
    }

    private string GetAssetName(Type enumType)
    {
        TextAsset txtAsset = Resources.Load(assetPathFormat + configFileName) as TextAsset;
        // If the SOLRATIA/ProjectName resource holds "Game", SOLRATIASettings_Ads resolves to
        // "SOLRATIA/Game_SOLRATIASettings_Ads".
        string assetName = string.Format(assetPathFormat + assetNameFormat,
            txtAsset.text, enumType.Name);
        return assetName;
    }
    
    /// <summary>
    /// Builds a 256-entry permutation from the key, then XORs each character with a byte taken from
    /// the changing permutation. The keystream depends only on the key and the position, so calling
    /// this again on the output restores the input. Characters above 255 keep their high bits.
    /// </summary>
    public static string RC4(string input)
    {
        string key = ITSGRC4_KEY;
        StringBuilder result = new StringBuilder();        
        int x, y, j = 0;
        int[] box = new int[256];
        for (int i = 0; i < 256; i++)
        {
            box[i] = i;
        }
        for (int i = 0; i < 256; i++)
        {
            j = (key[i % key.Length] + box[i] + j) % 256;
            x = box[i];
            box[i] = box[j];
            box[j] = x;
        }
        for (int i = 0; i < input.Length; i++)
        {
            y = i % 256;
            j = (box[y] + j) % 256;
            x = box[y];
            box[y] = box[j];
            box[j] = x;
            result.Append((char)(input[i] ^ box[(box[y] + box[j]) % 256]));
        }
        return result.ToString();
    }

 
}
