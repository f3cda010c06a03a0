using UnityEngine;

public class POLUICloudBox : MonoBehaviour
{
	public void UpdateCloudsByX(float x)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform cloud = transform.GetChild(i);
			cloud.localPosition = cloud.localPosition + new Vector3(x, 0, 0);
		}
	}
}
