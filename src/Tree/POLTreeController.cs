using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class POLTreeController : MonoBehaviour
{
	public static POLTreeController Instance;

	public POLTree currentTree;
	public Transform openFruitMagic;
	public POLRewardTreeInfoPage infoPage;

	public Text treeLevelText;
	public Text lightText;
	public Text growFruitPriceText;
	public Text growTreePriceText;
	public Text nextFruitTimeText;

	void Awake()
	{
		Instance = this;
		infoPage.lv = Tree().level;
	}

	void Start()
	{
		PersistentSingleton<POLGameManager>.Instance.RefreshAddFruit();
		List<int> currentFruits = Tree().currentFruits;
		for (int i = 0; i < currentTree.fruits.Count; i++)
		{
			currentTree.fruits[i].SetState(i < currentFruits.Count && currentFruits[i] == 1);
		}
		RefreshTexts();
		StartCoroutine(IEUpdateFruitTimer());
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && !POLPopoutController.isShowingPopout)
		{
			BackButtonTapped();
		}
	}

	GameDataEditor.GDETreeDataData Tree()
	{
		return PersistentSingleton<POLGameManager>.Instance.playerData.tree;
	}

	public IEnumerator IEUpdateFruitTimer()
	{
		while (true)
		{
			yield return new WaitForSeconds(1);
			if (PersistentSingleton<POLGameManager>.Instance.RefreshAddFruit() > 0)
			{
				ShowNewFruits();
			}
			RefreshTexts();
		}
	}

	void ShowNewFruits()
	{
		List<int> currentFruits = Tree().currentFruits;
		for (int i = 0; i < currentTree.fruits.Count && i < currentFruits.Count; i++)
		{
			POLFruit fruit = currentTree.fruits[i];
			if (currentFruits[i] == 1 && !fruit.isAvailable)
			{
				fruit.isAvailable = true;
				fruit.UpdateState();
			}
		}
	}

	void RefreshTexts()
	{
		POLGameManager manager = PersistentSingleton<POLGameManager>.Instance;
		int level = Tree().level;
		treeLevelText.text = POLGameManager.GetTranslation("LV") + (level + 1);
		lightText.text = manager.playerData.numberOfLightBottle + string.Empty;
		growFruitPriceText.text = POLGameDataCenter.GetLightUseToGrowFruitWithTreeLV(level) + string.Empty;
		growTreePriceText.text = POLGameDataCenter.GetLightUseToGrowTreeLV(level) + string.Empty;

		if (manager.TREE_GetEmptyFruitPos() == -1)
		{
			nextFruitTimeText.text = string.Empty;
		}
		else
		{
			int sec = manager.NextFruitTime();
			nextFruitTimeText.text = string.Format("{0:00}:{1:00}", sec / 60, sec % 60);
		}
	}

	int RandomInRange(Vector2 range)
	{
		return Random.Range((int)range.x, (int)range.y + 1);
	}

	public void StartReward()
	{
		POLGameManager manager = PersistentSingleton<POLGameManager>.Instance;
		GameDataEditor.GDETreeDataData tree = Tree();

		tree.currentGrowNum = 0;
		foreach (int f in tree.currentFruits)
		{
			if (f == 1)
			{
				tree.currentGrowNum++;
			}
		}
		tree.Set_currentFruits();

		int light = RandomInRange(POLGameDataCenter.GetRangeOfLightsRewardWithTreeLV(tree.level));
		int energy = RandomInRange(POLGameDataCenter.GetRangeOfEnergyRewardWithTreeLV(tree.level));
		int currency2 = RandomInRange(POLGameDataCenter.GetRangeOfCurrency2RewardWithTreeLV(tree.level));
		manager.playerData.numberOfLightBottle += light;
		manager.playerData.energy += energy;
		manager.playerData.currency2 += currency2;

		string text = POLGameManager.GetTranslation("YOU GET") + "\n" + light + " " + POLGameManager.GetTranslation("LIGHTS") + "\n" + energy + " " + POLGameManager.GetTranslation("ENERGY");
		if (currency2 > 0)
		{
			text += "\n" + currency2 + " " + POLGameManager.GetTranslation("CRYSTALS");
		}

		foreach (KeyValuePair<int, int> pair in POLGameDataCenter.GetSkinIndexRewardWithTreeAllLV(tree.level))
		{
			if (pair.Key >= manager.playerData.skins.Count)
			{
				continue;
			}
			GameDataEditor.GDECharacterSkinData skin = manager.playerData.skins[pair.Key];
			if (!skin.owned && Random.Range(0, 100) < pair.Value)
			{
				skin.owned = true;
				manager.playerData.Set_skins();
				manager.POLSendMaxEnergyChanged();
				text += "\n" + POLGameManager.GetTranslation(skin.name);
				break;
			}
		}

		manager.POLSendCoinsChanged();
		manager.POLSendEnergyChanged();
		POLPopoutController.CreatePopoutAlert(POLGameManager.GetTranslation("WOW!"), text, POLPopoutController.PopoutWindowAlertType.ConfrimMessage, null, string.Empty);
		RefreshTexts();
	}

	void GrowFruits(int num)
	{
		POLGameManager manager = PersistentSingleton<POLGameManager>.Instance;
		GameDataEditor.GDETreeDataData tree = Tree();
		for (int i = 0; i < num; i++)
		{
			int pos = manager.TREE_GetEmptyFruitPos();
			if (pos == -1)
			{
				break;
			}
			tree.currentFruits[pos] = 1;
			tree.currentGrowNum++;
		}
		tree.Set_currentFruits();
		ShowNewFruits();
		RefreshTexts();
	}

	bool AlertIfTreeIsFull()
	{
		if (PersistentSingleton<POLGameManager>.Instance.TREE_GetEmptyFruitPos() != -1)
		{
			return false;
		}
		POLPopoutController.CreatePopoutAlert(string.Empty, POLGameManager.GetTranslation("ALL FRUITS HAVE GROWN. OPEN THEM FIRST."), POLPopoutController.PopoutWindowAlertType.ConfrimMessage, null, string.Empty);
		return true;
	}

	public void GrowFruitWithLightsTapped()
	{
		if (AlertIfTreeIsFull())
		{
			return;
		}
		int price = POLGameDataCenter.GetLightUseToGrowFruitWithTreeLV(Tree().level);
		PersistentSingleton<POLGameManager>.Instance.BuySomething(POLGameManager.GetTranslation("FRUIT"), price, () =>
			{
				GrowFruits(1);
			});
	}

	public void GrowTreeWithLightsTapped()
	{
		int price = POLGameDataCenter.GetLightUseToGrowTreeLV(Tree().level);
		PersistentSingleton<POLGameManager>.Instance.BuySomething(POLGameManager.GetTranslation("LIFE TREE"), price, () =>
			{
				GameDataEditor.GDETreeDataData tree = Tree();
				tree.level++;
				while (tree.currentFruits.Count < POLGameDataCenter.GetMaxFruitNum(tree.level))
				{
					tree.currentFruits.Add(0);
				}
				tree.Set_currentFruits();
				infoPage.lv = tree.level;
				infoPage.UpdateText();
				RefreshTexts();
			});
	}

	public void GrowFruitsWithVideoAdTapped()
	{
		if (AlertIfTreeIsFull())
		{
			return;
		}
		ShowVideoAd(POLGameDataCenter.ledouAdId_TreeGrowFillEmpty, () =>
			{
				GrowFruits(POLGameDataCenter.GetMaxFruitNum(Tree().level));
			});
	}

	public void LessTimeWithVideoAdTapped()
	{
		if (AlertIfTreeIsFull())
		{
			return;
		}
		ShowVideoAd(POLGameDataCenter.ledouAdId_TreeGrowLessTime, () =>
			{
				Tree().lastRewardTime -= POLGameDataCenter.GetReducedTimePerWatchAdToGrowFruit();
				if (PersistentSingleton<POLGameManager>.Instance.RefreshAddFruit() > 0)
				{
					ShowNewFruits();
				}
				RefreshTexts();
			});
	}

	int VideoAdGrowTimesToday()
	{
		if (PlayerPrefs.GetInt("treeVideoAdDay", 0) != ROHelper.MyTimeWithoutTodaySeconds())
		{
			return 0;
		}
		return PlayerPrefs.GetInt("treeVideoAdTimes", 0);
	}

	void ShowVideoAd(string adId, System.Action reward)
	{
		if (VideoAdGrowTimesToday() >= POLGameDataCenter.GetMaxFreeToGrowWithVideoAds())
		{
			POLPopoutController.CreatePopoutAlert(string.Empty, POLGameManager.GetTranslation("NO MORE VIDEOS TODAY. COME BACK TOMORROW."), POLPopoutController.PopoutWindowAlertType.ConfrimMessage, null, string.Empty);
			return;
		}
		if (!PersistentSingleton<POLGameManager>.Instance.IsAdsAvailable(adId))
		{
			POLPopoutController.CreatePopoutAlert(string.Empty, POLGameManager.GetTranslation("NO VIDEO AVAILABLE RIGHT NOW. TRY AGAIN LATER."), POLPopoutController.PopoutWindowAlertType.ConfrimMessage, null, string.Empty);
			return;
		}
		AggregationAdsSDK.AggregationVideoAd.SetVideoAdListener((msg, blockid) =>
			{
				if (msg == "AggregationVideoAdCanSendReward")
				{
					int times = VideoAdGrowTimesToday() + 1;
					PlayerPrefs.SetInt("treeVideoAdDay", ROHelper.MyTimeWithoutTodaySeconds());
					PlayerPrefs.SetInt("treeVideoAdTimes", times);
					reward();
				}
			});
		AggregationAdsSDK.AggregationVideoAd.Show(adId);
	}

	public void BackButtonTapped()
	{
		POLLoadingSceneController.LoadScene("POLMap");
	}
}
