using UnityEngine;

public class POLStab : MonoBehaviour {
}
