using UnityEngine;

public class POLDeadCounter : MonoBehaviour {
}
