using UnityEngine;

public class POLCrashingStone : MonoBehaviour {
}
