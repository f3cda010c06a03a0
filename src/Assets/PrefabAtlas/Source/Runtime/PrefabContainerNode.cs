using UnityEngine;

namespace PrefabAtlasElements
{
	/// <summary>
	/// Added to each instance of a PrefabContainer: links the instance to its pool and to its neighbours.
	/// </summary>
	public class PrefabContainerNode : MonoBehaviour
	{
		public GameObject Target;
		public PrefabContainer Parent;
		public int PrintID;
		public Component CachedComponent;
		public PrefabContainerNode Next;
		public PrefabContainerNode Previous;
		public bool InRecycleStack;
	}
}
