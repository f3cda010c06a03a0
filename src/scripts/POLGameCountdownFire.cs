/*
 * An empty MonoBehaviour: Start and Update run but do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class POLGameCountdownFire : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
