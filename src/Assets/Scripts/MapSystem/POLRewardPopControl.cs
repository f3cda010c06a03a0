using UnityEngine;
using UnityEngine.UI;

public class POLRewardPopControl : MonoBehaviour
{
	public Transform noCharTransform;
	public Transform charTransform;

	public Text noChar_currency2Text;
	public Text noChar_energyText;
	public Text noChar_lightText;

	public Text char_currency2Text;
	public Text char_energyText;
	public Text char_lightText;
	public Image char_spriteRenenderer;
}
