using UnityEngine;
using UnityEngine.UI;

public class POLGiftButton : MonoBehaviour
{
	public int rootIndex;
	public int state = -1;
	public int concurencyNum;
	public int energyNum;
	public float rewardScalor = 1;

	void Start()
	{
		Button button = GetComponent<Button>();
		Navigation nav = button.navigation;
		nav.mode = Navigation.Mode.None;
		button.navigation = nav;
		button.onClick.AddListener(ButtonTapped);
	}

	public void ButtonTapped()
	{
		if (state == 0)
		{
			POLMapUIController.Instance.OpenGift(this);
		}
		else if (state == -1)
		{
			POLMapUIController.Instance.OpenLockedPopout(this);
		}
	}

	public void RefreshState()
	{
		GetComponent<Button>().enabled = state != 1;
	}
}
