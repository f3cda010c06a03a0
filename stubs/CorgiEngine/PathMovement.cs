// Stand-in for Corgi Engine's PathMovement (More Mountains): moves its object through points relative to its start and tells the object (PathChangedIndex) each point it reaches.
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	public class PathMovement : MonoBehaviour
	{
		public enum CycleOptions { BackAndForth, OnlyOnce }

		public CycleOptions CycleOption;
		public List<Vector3> Path = new List<Vector3>();
		public float Speed = 1;
		public float MinDistanceToGoal = 0.1f;
		Vector3 _origin;
		int _index, _direction = 1;
		bool _ended;

		void Start() { _origin = transform.position; }

		void Update()
		{
			if (_ended || Path.Count == 0) return;
			Vector3 goal = _origin + Path[_index], pos = transform.position, diff = goal - pos;
			float step = Speed * Time.deltaTime, dist = diff.magnitude;
			transform.position = dist <= step ? goal : pos + diff * (step / dist);
			if ((goal - transform.position).magnitude >= MinDistanceToGoal) return;
			int reached = _index;
			if (_index + _direction >= Path.Count || _index + _direction < 0)
			{
				if (CycleOption == CycleOptions.OnlyOnce || Path.Count == 1) _ended = true;
				else _direction = -_direction;
			}
			if (!_ended) _index += _direction;
			SendMessage("PathChangedIndex", reached, SendMessageOptions.DontRequireReceiver);
		}
	}
}
