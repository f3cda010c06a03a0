using UnityEngine;
using System.Collections;
using DG.Tweening;
using Spine.Unity;

public class POLPlayer : MonoBehaviour {
	public enum PlayerDamagedType {
		MONSTER,
		TRICK
	}

	public float hpValue = 30;
	public float maxHpValue = 30;
	public float hpLostPerSecond = 0.5f;
	public int hurtTimes = 0;
	public bool isDead = false;
	public bool canBeHurt = true;
	public bool goddessBlessed = false;

	public POLRoad.POLRoadForwardDirection forwardDir;

	public float jumpAdd = 0;
	public float disXToBigJump = 2.0f;
	public float disYToBigJump = 2.0f;

	public SkeletonAnimation skeleton;
	public Transform bodyRoot;
	public Collider2D bodyCollide;
	public Collider2D bottomCollide;

	public Transform attackBulletPrefab;
	public float attackRadius = 3.0f;

	private float invincibleTime = 0;
	private float stateTime = 0;
	private Tween fadeTween;

	void Update()
	{
		POLGameController gc = POLGameController.Instance;
		// the level's clock starts with the first right tap
		if (!isDead && gc.uiController.energyPanel.firstInputEffected) {
			hpValue = maxHpValue;
		}

		if (invincibleTime > 0) {
			invincibleTime -= Time.deltaTime;
			if (invincibleTime <= 0 && !isDead) {
				canBeHurt = true;
			}
		}

		if (stateTime > 0) {
			stateTime -= Time.deltaTime;
			if (stateTime <= 0 && !isDead) {
				skeleton.state.SetAnimation(0, "idle", true);
			}
		}

		if (!isDead && hpValue <= 0) {
			Dead();
		}
	}

	public void Damage(float value, PlayerDamagedType type)
	{
		if (!canBeHurt || isDead || POLGameController.Instance.isGameFinished || PersistentSingleton<POLGameManager>.Instance.DEBUG_GODLIKE) {
			return;
		}
		Debug.Log("player damaged by " + type + " " + value);
		hpValue -= value;
		hurtTimes++;
		AddInvincibleTime(1.0f);
		POLGameController.Instance.ShowPlayerDamageSceneEffect();
		if (hpValue <= 0) {
			Dead();
		}
	}

	void Dead()
	{
		POLGameController gc = POLGameController.Instance;
		hpValue = 0;
		if (gc.isGameFinished) {
			return;
		}
		isDead = true;
		canBeHurt = false;
		gc.GameFailed();
		gc.MarkDeadPosition(this);
		StartCoroutine(IEDead());
	}

	IEnumerator IEDead()
	{
		DOFade(0.0f, 0.5f);
		yield return new WaitForSeconds(1.0f);
		POLUIController ui = POLGameController.Instance.uiController;
		if (PersistentSingleton<POLGameManager>.Instance.isEndlessMode) {
			ui.gameSuccessLayer.ShowEndlessGameSuccess();
		} else {
			ui.gameFailedLayer.gameObject.SetActive(true);
		}
	}

	public void ResetHPTo(float value)
	{
		maxHpValue = value;
		hpValue = value;
	}

	public void AddInvincibleTime(float time)
	{
		invincibleTime = Mathf.Max(invincibleTime, 0) + time;
		canBeHurt = false;
	}

	public void ChangeToState(string state, float duration)
	{
		skeleton.state.SetAnimation(0, state, false);
		stateTime = duration;
	}

	public void Appear(float time)
	{
		skeleton.skeleton.a = 0;
		DOFade(1.0f, time);
	}

	public void Disappear()
	{
		DOFade(0.0f, 0.2f);
	}

	public void DOFade(float alpha, float time)
	{
		if (fadeTween != null) {
			fadeTween.Kill();
			fadeTween = null;
		}
		if (time <= 0) {
			skeleton.skeleton.a = alpha;
		} else {
			fadeTween = skeleton.skeleton.DOFade(alpha, time);
		}
	}

	public Vector3 GetStandPositionOn(POLStoneStep step)
	{
		Vector3 pos = step.GetComponent<BoxCollider2D>().bounds.center;
		if (step.customOffset.x > -100) {
			pos += step.customOffset;
		} else {
			pos += POLGameController.Instance.stepOffet;
		}
		pos.y -= 0.2f;
		return pos;
	}

	public void UpdateSkeletion()
	{
		GameDataEditor.GDEPlayerDataData playerData = PersistentSingleton<POLGameManager>.Instance.playerData;
		int index = playerData.selectedSkinIndex;
		if (index >= 0 && index < playerData.skins.Count) {
			skeleton.skeleton.SetSkin(playerData.skins[index].name);
		}
	}

	public void AttackObjectTarget()
	{
		POLAttackableObject target = null;
		float nearest = float.MaxValue;
		foreach (POLAttackableObject obj in FindObjectsOfType<POLAttackableObject>()) {
			float dis = Vector3.Distance(obj.transform.position, transform.position);
			if (!obj.isDead && dis < nearest) {
				nearest = dis;
				target = obj;
			}
		}
		if (target == null || attackBulletPrefab == null) {
			return;
		}
		Transform bulletTransform = Instantiate(attackBulletPrefab, transform.position, Quaternion.identity);
		POLAttackBullet bullet = bulletTransform.GetComponent<POLAttackBullet>();
		bullet.target = target;
		bullet.ShootBulletToObject(target, attackRadius);
	}
}
