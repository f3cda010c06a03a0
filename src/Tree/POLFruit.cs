/*
 * A fruit on the tree screen is shown only while it is available; showing it pulses a light bubble
 * and pops the body in. Clicking a fruit clears its slot in the player's tree data, plays an
 * opening effect, hides the fruit and starts the reward. SetState adds the click listener and
 * removes any earlier copy first, so repeated calls do not stack handlers.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class POLFruit : MonoBehaviour
{
	public bool isAvailable;

	public Image lightBubble;
	public Image body;

	public void SetState(bool available)
	{
		GetComponentInChildren<Button>().transition = Selectable.Transition.ColorTint;
		GetComponentInChildren<Button>().onClick.RemoveListener(OpenFruit);
		GetComponentInChildren<Button>().onClick.AddListener(OpenFruit);

		isAvailable = available;
		UpdateState();
	}

	public void UpdateState()
	{
		if (isAvailable)
		{
			gameObject.SetActive(true);
			StartCoroutine(ShowFruit());
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public IEnumerator ShowFruit()
	{
		// Child 0 must be the light bubble image and child 1 the body image; these lines overwrite
		// the serialized references.
		lightBubble = transform.GetChild(0).GetComponent<Image>();
		body = transform.GetChild(1).GetComponent<Image>();

		lightBubble.transform.DOKill();
		lightBubble.transform.DOScale(1.1f, 1).SetLoops(-1, LoopType.Yoyo);
		body.transform.localScale = Vector3.zero;

		lightBubble.color = new Color(230/255f, 199/255f, 134/255f, 0);
		lightBubble.DOFade(1, 1);

		yield return new WaitForSeconds(0.5f);
		body.transform.DOScale(1, 0.4f).SetEase(Ease.OutBack);
	}

	public void OpenFruit()
	{
		// When TREE_GetEmptyFruitPos returns -1, the tree's lastRewardTime is reset to
		// ROHelper.MyTime() before the fruit is emptied.
		if (PersistentSingleton<POLGameManager>.Instance.TREE_GetEmptyFruitPos() == -1)
		{
			PersistentSingleton<POLGameManager>.Instance.playerData.tree.lastRewardTime = ROHelper.MyTime();
		}

		// The fruit's index in the current tree's fruit list selects its slot in currentFruits.
		// Only a slot holding 1 is opened, and it is set to 0 first, so a second click during the
		// animation does nothing.
		var fruitPos = POLTreeController.Instance.currentTree.fruits.IndexOf(this);
		if (PersistentSingleton<POLGameManager>.Instance.playerData.tree.currentFruits[fruitPos] == 1)
		{
			PersistentSingleton<POLGameManager>.Instance.playerData.tree.currentFruits[fruitPos] = 0;
			StartCoroutine(IEOpenFruit());
		}
	}

	public IEnumerator IEOpenFruit()
	{
		Transform magic = null;
		if (POLTreeController.Instance.openFruitMagic != null)
		{
			magic = Instantiate(POLTreeController.Instance.openFruitMagic, transform.position, Quaternion.identity);
			magic.gameObject.SetActive(true);
		}
		yield return new WaitForSeconds(0.5f);
		body.enabled = false;

		yield return new WaitForSeconds(0.3f);

		body.enabled = true;
		if (magic != null)
		{
			Destroy(magic.gameObject);
		}

		SetState(false);
		POLTreeController.Instance.StartReward();	
	}


	void Start()
	{
		UpdateState();
	}

	// Update is called once per frame
	void Update()
	{

	}
}
