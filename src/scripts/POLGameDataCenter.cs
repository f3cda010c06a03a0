/*
 * Gathers the game's tuning tables and lookups as static methods: tree-level formulas for light
 * costs, fruit capacity and timing, win-reward ranges, skin rewards, skill prices, fixed level and
 * leaderboard identifiers, and resource paths for character sprites. Most methods depend only on
 * their argument. Two read outside state: the fruit interval asks the POLGameManager singleton
 * about the monthly subscription, and the subscription flag lives in PlayerPrefs.
 * ParseCharacterData copies one string-keyed row into a character skin record. Every shown member
 * is static or a nested type, even though the class is a persistent singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class POLGameDataCenter : PersistentSingleton<POLGameDataCenter>
{
    
    /// <summary>
    /// Ad placement identifiers, one per rewarded feature; they are static and not readonly, so
    /// other code can reassign them at runtime.
    /// </summary>
    public static string ledouAdId_GoddessBless = "YOUR_AD_ID_GODDESS_BLESS";
    public static string ledouAdId_DoubleCoins = "YOUR_AD_ID_DOUBLE_COINS";
    public static string ledouAdId_Store = "YOUR_AD_ID_STORE";
    public static string ledouAdId_TreeGrowFillEmpty = "YOUR_AD_ID_TREE_GROW_FILL_EMPTY";
    public static string ledouAdId_TreeGrowLessTime = "YOUR_AD_ID_TREE_GROW_LESS_TIME";
    public static string ledouAdId_GameEndRewardLights = "YOUR_AD_ID_GAME_END_REWARD_LIGHTS";
    public static string ledouAdId_EnergyNotEnough = "YOUR_AD_ID_ENERGY_NOT_ENOUGH";
    public static string ledouAdId_MapCrossPathPass = "YOUR_AD_ID_MAP_CROSS_PATH_PASS";    

    // the corresponding light number to grow one fruit
    public static int GetLightUseToGrowFruitWithTreeLV(int treeLV)
    {
        // Linear in level: level 0 needs 10 and level 2 needs 30.
        return treeLV * 10 + 10;
    }

    // the corresponding light number to grow next level(LV+1) tree
    public static int GetLightUseToGrowTreeLV(int treeLV)
    {
        int needToUse = 30;
        // The base cost is 20·LV²+30, so LV 3 gives 210 and LV 4 gives 350.
        needToUse = treeLV * 20 * treeLV + 30;
        if (treeLV > 4)
        {
            // Above level 4 the base is multiplied by LV-3, so LV 5 gives 530×2 = 1060 and LV 6
            // gives 750×3 = 2250.
            needToUse *= (treeLV - 3);
        }
        return needToUse;
    }

    // the container number for fruit per tree
    public static int GetMaxFruitNum(int treeLV)
    {
        int maxFruitNum = 3;
        // Levels 0 and 1 hold one and two fruits; level 2, every higher level and any negative
        // level get three.
        switch (treeLV)
        {
            case 0:
                maxFruitNum = 1;
                break;
            case 1:
                maxFruitNum = 2;
                break;
            case 2:
                maxFruitNum = 3;
                break;
            default:
                maxFruitNum = 3;
                break;
        }
        return maxFruitNum;
    }

    //  fruit grow interval
    public static int GetFruitGenIntervalInSeconds(int treeLV)
    {
        int intVal = 3600;
        // Every branch yields 3600 seconds, one hour, so the level does not change the base
        // interval.
        switch (treeLV)
        {
            case 0:
                intVal = 3600;
                break;
            case 1:
                intVal = 3600;
                break;
            case 2:
                intVal = 3600;
                break;
            default:
                intVal = 3600;
                break;
        }

        // 会员时， 果子时间缩短!
        if (PersistentSingleton<POLGameManager>.Instance.IsSubscribedMonthlyReward())
        {
            // The value replaces the level result rather than scaling it, so it is the same at
            // every level.
            intVal = 2800;
        }

        return intVal;
    }

    // lights reward when game ended with winning
    public static Vector2 GetRangeOfLightsRewardWithTreeLV(int treeLV)
    {
        // Min and max are returned as floats in a Vector2; LV 2 gives (30, 40), and the span is
        // always 10.
        return new Vector2(treeLV * 10 + 10, treeLV * 10 + 20);
    }

    // energy reward when game ended with winning
    public static Vector2 GetRangeOfEnergyRewardWithTreeLV(int treeLV)
    {
        // LV 2 gives (3, 5); the span is always 2.
        return new Vector2(1+treeLV, 3+treeLV);
    }
    // currency2 reward when game ended with winning
    public static Vector2 GetRangeOfCurrency2RewardWithTreeLV(int treeLV)
    {
        if (treeLV > 3)
        {
            // Integer division happens before conversion to float: LV 4 to 7 give a max of 1, and
            // LV 8 to 11 give a max of 2.
            return new Vector2(0, treeLV / 4);
        }

        // Levels up to 3, including negative ones, earn no currency2.
        return new Vector2(0, 0);
    }

    // get characters from trees
    public static Dictionary<int, int> GetSkinIndexRewardWithTreeAllLV(int treeLV)
    {
        // Entries accumulate: each threshold the level meets adds that skin index as a key with
        // its paired value. LV 4 yields keys 10 to 14, LV 9 or higher yields keys 10 to 21, and a
        // negative level returns an empty dictionary.
        Dictionary<int, int> allSkin = new Dictionary<int, int>();
        if (treeLV >= 0)
        {
            allSkin.Add(10, 5);
        }
        if (treeLV >= 1)
        {
            allSkin.Add(11, 5);
        }
        if (treeLV >= 2)
        {
            allSkin.Add(12, 5);
        }
        if (treeLV >= 3)
        {
            allSkin.Add(13, 5);
        }
        if (treeLV >= 4)
        {
            allSkin.Add(14, 2);
        }
        if (treeLV >= 5)
        {
            allSkin.Add(15, 5);
        }
        if (treeLV >= 6)
        {
            allSkin.Add(16, 5);
        }
        if (treeLV >= 7)
        {
            allSkin.Add(17, 5);
        }
        if (treeLV >= 8)
        {
            allSkin.Add(18, 5);
        }
        if (treeLV >= 9)
        {
            allSkin.Add(19, 2);
            allSkin.Add(20, 2);
            allSkin.Add(21, 2);
        }
        return allSkin;
    }

    // get characters from trees
    public static Dictionary<int, int> GetSkinIndexRewardWithTreeSingleLV(int treeLV)
    {
        // Only the entries for exactly this level are added, the same per-level slices the
        // cumulative version builds; levels outside 0 to 9 return an empty dictionary.
        Dictionary<int, int> allSkin = new Dictionary<int, int>();
        if (treeLV == 0)
        {
            allSkin.Add(10, 5);
        }
        if (treeLV == 1)
        {
            allSkin.Add(11, 5);
        }
        if (treeLV == 2)
        {
            allSkin.Add(12, 5);
        }
        if (treeLV == 3)
        {
            allSkin.Add(13, 5);
        }
        if (treeLV == 4)
        {
            allSkin.Add(14, 2);
        }
        if (treeLV == 5)
        {
            allSkin.Add(15, 5);
        }
        if (treeLV == 6)
        {
            allSkin.Add(16, 5);
        }
        if (treeLV == 7)
        {
            allSkin.Add(17, 5);
        }
        if (treeLV == 8)
        {
            allSkin.Add(18, 5);
        }
        if (treeLV == 9)
        {
            allSkin.Add(19, 2);
            allSkin.Add(20, 2);
            allSkin.Add(21, 2);
        }
        return allSkin;
    }

    // get skin imagePath
    public static string GetSkinImageLocationByIndex(int index)
    {
        // Index 12 gives "C12", with no zero padding, unlike the sprite paths below.
        return "C"+index;
    }

    // get skin from trees LV
    public static int SkinGetFromTreeLevel(int index)
    {
        return 3;
    }

    // the price of buying skills
    public static List<int> GetSkillPrices(string type)
    {
        // A new list is built on every call, so callers may change its entries without affecting
        // later calls; an unrecognised type falls back to the HP prices.
        List<int> priceList = new List<int>{10,20,40};
        if (type == "HP")
        {
            priceList = new List<int>{10,20,40};
        }
        else if (type == "STARS")
        {
            // STARS has only one price entry.
            priceList = new List<int>{40};
        }
        else if (type == "REMOVE")
        {
            priceList = new List<int>{30,50,100};
        }
        return priceList;
    }

    // max number to keep in the item pool
    public static int GetMaxItemNum()
    {
        return 30;
    }

    // crowns container node index, use to show end game UI
    public static int GetLevelRootIndexToShowEndGame()
    {
        return 314;
    }

    public static int GetLevelRootIndexToShowChrisEndGame()
    {
        // 当前剧情关的ID
        return 914;
    }

    // lvevel index to show skill panel
    public static int GetLevelIndexToShowGameSkillAndOtherUI()
    {
        return 3;
    }

    // lvevel index to show lights tree
    public static int GetLevelIndexToShowLightTree()
    {
        return 5;
    }        

    // >0, max times to grow tree with video ads
    public static int GetMaxFreeToGrowWithVideoAds()
    {
        return 1;
    }

    // >0, the time reduced per video ad watched    
    public static int GetReducedTimePerWatchAdToGrowFruit()
    {
        return 10 * 60;
    }

    // the leaderboard id for high star rank
    public static string GetLeaderboardID_HighStar()
    {
        return "pol2.stars";
    }

    // the leaderboard id for levels rank
    public static string GetLeaderboardID_Levels()
    {
        return "pol2.levels";
    }

    // the leaderboard id for endless rank
    public static string GetLeaderboardID_EndlessMode(int index)
    {
        // Indexes 0 to 3 map to the four endless-scene boards; any other index returns an empty
        // string.
        string leaderBoardID = string.Empty;
        switch (index)
        {
            case 0:
                leaderBoardID = "pol2.bestscene1";
                break;
            case 1:
                leaderBoardID = "pol2.bestscene2";
                break;
            case 2:
                leaderBoardID = "pol2.bestscene3";
                break;
            case 3:
                leaderBoardID = "pol2.bestscene4";
                break;
            default:
                break;
        }
        return leaderBoardID;
    }

    // for TVos features
    public static int GetNumOfCharacterForTVOS()
    {
        return 9;
    }
        
    /// <summary>
    /// Currency kinds passed to not-enough-currency alerts; the explicit values fix the underlying
    /// ints.
    /// </summary>
    public enum POLCurrencyType
    {
        POLCurrencyType_Light = 0,
        POLCurrencyType_Currency2 = 1,
        POLCurrencyType_RealMoney = 2,
        POLCurrencyType_AD = 3
    }

    // local datas
    //local data: is subscribed?
    public static bool GetLocalDataIsSubscribed()
    {
        string keyName = "IsSubscribedMonthlyRewardStr";
        // A missing key defaults to 0, so a fresh install reads as not subscribed; only a stored 1
        // counts as true.
        int val = PlayerPrefs.GetInt(keyName,0);
        if(val==1)
        {
            return true;
        }

        return false;
    }

    public static void SetLocalDataIsSubscribed(bool isSub)
    {
        // This must be the same key the getter reads; the flag is stored as 1 or 0 because
        // PlayerPrefs has no bool type.
        string keyName = "IsSubscribedMonthlyRewardStr";
        if(isSub)
        {
            PlayerPrefs.SetInt(keyName,1);
        }
        else
        {
            PlayerPrefs.SetInt(keyName,0);
        }
    }

    public static void ParseCharacterData(Dictionary<string, string> dict, GameDataEditor.GDECharacterSkinData skin)
    {
        // Each indexer lookup throws KeyNotFoundException if the row lacks that key, so all nine
        // columns must be present before anything after the first is assigned.
        skin.name = dict["name"];
        string subscribeReward = dict["isRewardBySubscribe"];
        string price = dict["price"];
        string currency2 = dict["currency2"];
        string realMoney = dict["realMoney"];
        string des = dict["des"];
        string imagePath = dict["imagePath"];
        string iapID = dict["iapID"];
        string strType = dict["skillType"];
        // Only an exact, case-sensitive "y" marks the skin as a subscription reward; any other
        // text clears the flag.
        if(subscribeReward.Equals("y"))
        {
            skin.isRewardBySubscribe = true;
        }
        else
        {
            skin.isRewardBySubscribe = false;
        }
        skin.des = des;
        skin.price = ROHelper.ParseInt(price);
        skin.realMoney = ROHelper.ParseInt(realMoney);
        skin.currency2 = ROHelper.ParseInt(currency2);
        skin.imagePath = imagePath;
        skin.iapID = iapID;
        List<string> listSkill = new List<string>();
        // skillType is scanned for single letters: "e" adds energy and "h" adds addHP. So "eh"
        // yields both, energy first, and a string with neither leaves the list empty.
        if(strType.Contains("e"))
        {
            listSkill.Add("energy");
        }
        if(strType.Contains("h"))
        {
            listSkill.Add("addHP");
        }
        skin.skillType = listSkill;
        skin.Set_skillType();
    }

    /*************************
        * Characters and Stages
        * ***/
    public static Sprite GetCharacterStandImage(int index)
    {
        // Sprite files are numbered from 1 and zero-padded to two digits: index 0 loads
        // characterPage/pol2_character_01 and index 9 loads pol2_character_10. Resources.Load
        // returns null when no sprite exists at that path.
        int tempIndex = index + 1;
        string szName = "characterPage/pol2_character_";
        if(tempIndex < 10)
        {
            szName += "0";
        }
        szName = szName + string.Empty + tempIndex;
        return Resources.Load<Sprite>(szName);
    }

    // for girl shop
    public static Sprite GetCharacterIconImage(int index)
    {
        // The numbering is the same as for the stand image but in the icon folder, so index 4
        // loads pol2-toux/pol2_character-toux_05.
        int tempIndex = index + 1;
        string szName = "pol2-toux/pol2_character-toux_";
        if(tempIndex < 10)
        {
            szName += "0";
        }
        szName = szName + string.Empty + tempIndex;
        return Resources.Load<Sprite>(szName);
    }
}
