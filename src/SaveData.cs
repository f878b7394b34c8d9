/*
 * Saves and loads HippieManager's level data as pretty-printed JSON, XORed character by character
 * with a repeating key, in a file under the persistent data path. Reading falls back to fresh
 * default data when the file is missing or was written for a different device id. One XOR routine
 * both encodes and decodes, since applying it twice with the same key restores the text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class SaveData
{
    string JsonPath()
    {
        return Application.persistentDataPath + "/SaveData7.txt";
    }
    public void SaveJson()
    {
        if (!File.Exists(JsonPath()))
        {
            // Dispose releases the handle opened by File.Create before WriteAllText opens the file
            // again.
            File.Create(JsonPath()).Dispose();//取消文件占用
        }
        Debug.Log(JsonPath());
        string json = JsonUtility.ToJson(HippieManager.Instance.m_tLevelData, true);
        json = StrEncryption(json, strReKey);
        Debug.Log("开始保存" + json);
        File.WriteAllText(JsonPath(), json); //覆盖之前的存储
        Debug.Log("保存成功");
    }

    public LevelData ReadJson()
    {
        //读取之前先判断一下文件是否存在，不存在时缺少操作
        if (!File.Exists(JsonPath()))
        {
            return GetInitUserData();
        }
        string json = File.ReadAllText(JsonPath());       
        json = ReStrEncryption(json, strReKey);
        LevelData userInfo = JsonUtility.FromJson<LevelData>(json);
        // Data saved on another device is discarded and replaced with defaults, not merged.
        if(userInfo.strUId != SystemInfo.deviceUniqueIdentifier)
        {
            return GetInitUserData();
        }
        return userInfo;
    }
    /// <summary>
    /// vEFFECTLV gets one level per entry of the config's m_vShuXing list, in the same order.
    /// Attack, HP and the four combo multipliers start at 5, the four skills at 1 and everything
    /// else at 0, and the first hero skill is S1.
    /// </summary>
    public LevelData GetInitUserData()
    {
        LevelData tLevelData = new LevelData();
        tLevelData.strUId = SystemInfo.deviceUniqueIdentifier;
        tLevelData.bNew = true;
        tLevelData.nKillCout = 0;
        tLevelData.nNeedCout = 10000;
        tLevelData.nGold = 100;
        tLevelData.nCurCout = 0;
        tLevelData.nHeroSkillID1 = (int)EFFECT_TYEP.S1;
        tLevelData.nHeroSkillID2 = 2;
        tLevelData.nUpgradeCount = 0;
        tLevelData.vEFFECTLV = new List<int>();
        for (int i = 0; i < HippieManager.Instance.m_pConfigManage.m_vShuXing.Count; i++)
        {
            var item = HippieManager.Instance.m_pConfigManage.m_vShuXing[i];
            switch(item)
            {
                case (int)EFFECT_TYEP.Attack
                : case (int)EFFECT_TYEP.HP
                : case (int)EFFECT_TYEP.A1_p
                : case (int)EFFECT_TYEP.A2_p
                : case (int)EFFECT_TYEP.A3_p
                : case (int)EFFECT_TYEP.A4_p:
                    tLevelData.vEFFECTLV.Add(5);                
                    break;
                default:
                    if (item == (int)EFFECT_TYEP.S1
                    || item == (int)EFFECT_TYEP.S2
                    || item == (int)EFFECT_TYEP.S3
                    || item == (int)EFFECT_TYEP.S4)
                    {
                        tLevelData.vEFFECTLV.Add(1);
                    }
                    else
                    {
                        tLevelData.vEFFECTLV.Add(0);
                    }
                    break;
            }                
        }       
        return tLevelData;
    }
    private string strReKey = "623073470";
    /// <summary>
    /// Each character is XORed with key character i modulo the key length, so a 9-character key
    /// reuses its first character at positions 0, 9, 18 and so on. Output length always equals
    /// input length.
    /// </summary>
    public string StrEncryption(string conten, string ckey)
    {
        char[] arr1 = conten.ToCharArray();
        char[] arr2 = ckey.ToCharArray();
        for (int i = 0; i < arr1.Length; i++)
        {
            arr1[i] ^= arr2[i % arr2.Length];
        }
        return new string(arr1);
    }
    public string ReStrEncryption(string conten, string ckey)
    {
        char[] arr1 = conten.ToCharArray();
        char[] arr2 = ckey.ToCharArray();
        for (int i = 0; i < arr1.Length; i++)
        {
            arr1[i] ^= arr2[i % arr2.Length];
        }
        return new string(arr1);
    }

}
