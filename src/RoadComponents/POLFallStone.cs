/*
 * A stone waits startYDis above its placed spot and fades in when its step trigger fires. It then
 * drops to that spot and crashes with a sound, a camera shake and a pooled effect before
 * destroying itself. While it falls, it hurts the player through a distance check each frame
 * rather than through a collider. Init records the placed position as the landing point, so it
 * must run before the object is moved.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class POLFallStone : MonoBehaviour
{
	public float startYDis = 3f;
	public float damageValue = 10;
	public float crashingCollisionDis = 1f;
	public float delay = 1f;

	public Vector3 startPos;
	public Vector3 endPos;
	public SpriteRenderer body;

	public bool canHurt;
	public bool autoFindTriggerStep;


	// Use this for initialization
	void Start()
	{
		Init();
	}

	public void Init()
	{
		endPos = transform.position;

		startPos = endPos;
		startPos.y += startYDis;
		transform.position = startPos;
		body.color = new Color(1, 1, 1, 0);

		if (autoFindTriggerStep)
		{
			// With autoFindTriggerStep set, the stone registers with a step within 3 units so that
			// the step can trigger it.
			var step = POLGameController.Instance.road.FindStepAt(transform.position, 3f);
			if (step)
			{
				step.triggerObjects.Add(transform);
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (canHurt)
		{
			var playerPos = POLGameController.Instance.player.transform.position;
			float distance = Vector3.Distance(transform.position, playerPos);

			// With crashingCollisionDis of 1, a player 0.8 units away is hit, and the hit repeats
			// on every frame the player stays in range and can be hurt.
			if (distance <= crashingCollisionDis)
			{
				if (POLGameController.Instance.player.canBeHurt)
				POLGameController.Instance.player.Damage(damageValue, POLPlayer.PlayerDamagedType.TRICK);
			}
		}
	}

	// trigger
	public void ExcuteOnEnterStepTrigger()
	{
		StartFall(delay);
	}

	public void StartFall(float delay)
	{
		StartCoroutine(IEFall(delay));
	}

	//IE
	public IEnumerator IEFall(float delay)
	{
		yield return new WaitForSeconds(delay);

		body.DOFade(1, 0.1f).SetEase(Ease.InSine);

		yield return new WaitForSeconds(0.3f);
		canHurt = true;
		transform.DOMove(endPos, 0.2f).SetEase(Ease.InSine);

		yield return new WaitForSeconds(0.2f);
		POLAudioManager.PlayInGameEffect(POLAudioManager.Instance.effect_fallStone, 1f);

		POLGameController.Instance.ShakeCamera(1);
		POLGameObjectPool.Instance.Instantiate(POLGameController.Instance.fallingStonePrefab, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
}
