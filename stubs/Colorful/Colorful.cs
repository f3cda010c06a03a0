// Stand-in for Colorful FX (Thomas Hourdel camera effects): the effect components hold the values the game sets; nothing is drawn.
using UnityEngine;

namespace Colorful
{
	public class Vintage : MonoBehaviour
	{
		public enum InstragramFilter { None, Brannan, Willow }
	}

	public class VintageFast : MonoBehaviour
	{
		public Vintage.InstragramFilter Filter = Vintage.InstragramFilter.None;
		public float Amount = 1f;
	}

	public class Glitch : MonoBehaviour { }

	public class Wiggle : MonoBehaviour
	{
		public float Amplitude = 0.01f;
	}
}
