using System.Collections.Generic;
using UnityEngine;

public class POLTree : MonoBehaviour
{
	public List<POLFruit> fruits = new List<POLFruit>();
}
