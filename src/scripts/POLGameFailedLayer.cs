using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Holds UI references for a failure screen: a number label and two revive buttons.
/// </summary>
public class POLGameFailedLayer : MonoBehaviour
{
    public Text numberLabel;
    public Button reviveForAdButton;
    public Button reviveForMoneyButton;
}
