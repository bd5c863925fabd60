/*
 * Persistent singleton in front of the GameDataEditor data. Sington lazily creates a
 * DontDestroyOnLoad object carrying this component, and its Awake loads the data file. It exposes
 * the raw data dictionary, keys by schema, level records by index and a cached user record. The
 * static money helpers all go through AdjustMoney, which refuses a spend larger than the balance
 * and can play a purchase sound. Unlock items keep a remaining sale quota that SellUnlockItems
 * reduces, following a first-purchase link to a further item.
 */
using GameDataEditor;

using UnityEngine;
using System;
using System.Collections.Generic;
using Debug = milaTor.Console.Console;
using DarkTonic.MasterAudio;

public class Main : MonoBehaviour
{
    [SerializeField] private GDEUserDataData data;
    void Awake()
    {
        // Unity runs Awake inside AddComponent in Sington, so the data file loads before
        // InitGDEDataManager is called there.
        GDEDataManager.Init("gde_data");
    }

    public Dictionary<string, object> GetGameDate()
    {
        return GDEDataManager.DataDictionary;
    }

    public List<string> GetKeysBySchema(string schemaName)
    {
        List<string> keys;
        GDEDataManager.GetAllDataKeysBySchema(schemaName, out keys);
        return keys;
    }

    public GDELevelDataData GetNowLevelData(int levelIndex)
    {
        GDELevelDataData lvData;
        // The lookup key is built by GetLevelDataKey, so index 3 reads the record "level3".
        GetLevelDataKey(levelIndex).TryGetCustom<GDELevelDataData>(out lvData);
        return lvData;
    }

    public string GetLevelDataKey(int levelIndex)
    {
        return "level" + levelIndex;
    }

    public GDEUserDataData GetUserData()
    {
        // The user record is looked up under the key "UserData" only while the serialized field is
        // empty, and is reused after that.
        if (data.IsNullOrEmpty())
        {
            "UserData".TryGetCustom<GDEUserDataData>(out data);
        }
        return data;
    }

    /// <summary>
    /// The setter writes the money value directly, with no balance check and no sound.
    /// </summary>
    public int nowCoins
    {
        get
        {
            return GetUserData().money;
        }
        set
        {
            GetUserData().money = value;
        }
    }

    public static bool CheckEnoughtMoney(GDEUnLockItemData item)
    {
        var result = CheckEnoughtMoney(item.coin);
        return result;
    }

    public static bool CheckEnoughtMoney(int count)
    {
        return Sington().GetUserData().money >= count;
    }

    public static void EarnMoney(int count, bool playSoundEffect = true)
    {
        AdjustMoney(count, playSoundEffect);
    }

    public static bool PayMoeny(GDEUnLockItemData item, bool playSoundEffect = true)
    {
        var result = PayMoeny(item.coin, playSoundEffect);
        return result;
    }

    public static bool PayMoeny(int count, bool playSoundEffect = true)
    {
        return AdjustMoney(-count, playSoundEffect);
    }

    /// <param name="countOffset">对推数值偏移量，负数相减，正数相加</param>
    /// <param name="playSoundEffect">是否播放音频</param>
    public static bool AdjustMoney(int countOffset, bool playSoundEffect)
    {
        // Example: with a balance of 100, an offset of -150 fails the check and returns false with
        // nothing changed. An offset of -30 leaves 70 and returns true. Positive offsets always
        // succeed.
        if (countOffset < 0)
        {
            if (!CheckEnoughtMoney(-countOffset))
            {
                return false;
            }
        }
        Sington().GetUserData().money += countOffset;
        if (playSoundEffect)
        {
            MasterAudio.PlaySound("Buy");
        }
        return true;
    }

    /// <summary>
    /// Only a quota of exactly zero counts as unavailable. The value -1 and any positive count both
    /// pass.
    /// </summary>
    public static bool CheckUnlockItemsAvailable(GDEUnLockItemData item)
    {
        // 示例：检查是否购买过，未购买过，配额数量为零不可用
        if (item.goodCount == 0)
        {
            return false;
        }
        return true;
    }

    public static void SellUnlockItems<T>(T item) where T : IGDEPropertyUnLockItem
    {
        var unlockItem = item.unLockItem;
        SellUnlockItems(unlockItem);
    }

    public static void SellUnlockItems(GDEUnLockItemData item)
    {
        if (item == null)
        {
            UnityEngine.Debug.LogError("GDEUnLockItemData Item is null");
            return;
        }
        // -1 为无限配额，不能销售
        if (item.goodCount == -1)
        {
            return;
        }
        // 是否有剩余配额
        else if (item.goodCount > 0)
        {
            // Each sale uses one unit of quota. A non-empty firstPurchaseUnlock is read as the key
            // of another unlock item, which is then sold by these same rules in the same call.
            item.goodCount--;

            // 是否存在初次购买额外配额的处理设定
            if (!string.IsNullOrEmpty(item.firstPurchaseUnlock))
            {
                GDEUnLockItemData firstPurchaseUnlockConfig;
                item.firstPurchaseUnlock.TryGetCustom(out firstPurchaseUnlockConfig);
                SellUnlockItems(firstPurchaseUnlockConfig);
            }
        }
        else
        {
            UnityEngine.Debug.LogError(item.Key + " --> Good have been sell out. Shouldn't be selled again");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    static Main _Sington;

    public static Main Sington()
    {
        // The first call builds the host object and component. Every later call returns the cached
        // instance.
        if (_Sington == null)
        {
            GameObject go = new GameObject();
            go.name = "Main";
            GameObject.DontDestroyOnLoad(go);
            _Sington = go.AddComponent<Main>();
            GDEDataExtensions.InitGDEDataManager();
            return _Sington;
        }
        else
        {
            return _Sington;
        }
    }
}
