using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class POLMapRoadData
{
	public List<POLMapButton> mapLocations = new List<POLMapButton>();
}

public class POLMap : MonoBehaviour
{
	public List<POLMapRoadData> mapRoadData = new List<POLMapRoadData>();

	public void FixButtonPositions()
	{
		for (int i = 0; i < mapRoadData.Count; i++)
		{
			foreach (POLMapButton button in mapRoadData[i].mapLocations)
			{
				Vector3 pos = button.transform.localPosition;
				button.transform.localPosition = new Vector3(pos.x, pos.y, 0);
				button.transform.localScale = Vector3.one;
			}
		}
	}
}
