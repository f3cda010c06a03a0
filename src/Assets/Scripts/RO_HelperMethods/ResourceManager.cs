using UnityEngine;

public class ResourceManager : MonoBehaviour {
}
