using UnityEngine;

public class ScrollRectSnap : MonoBehaviour
{
}
