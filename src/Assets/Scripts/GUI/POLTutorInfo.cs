using UnityEngine;

public class POLTutorInfo : MonoBehaviour {
}
