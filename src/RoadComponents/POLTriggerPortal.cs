using UnityEngine;

public class POLTriggerPortal : MonoBehaviour {
}
