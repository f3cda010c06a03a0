/*
 * Provides shared enemy behaviour: hit points shown on a child slider that flashes into view when
 * hit, bullet or direct-damage attacks, a one-time death sequence with events before and after a
 * one-second wait, and a list of players inside the enemy's trigger. Subclasses call AttackObject
 * from their own logic and read getHeroesInsight to decide whether to attack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class VTS_BaseEnemy : MonoBehaviour {


	public int maxHp = 100;
	public int currentHp;
	public float shockedCountdownTimer;
	public float speedPerSecond = 1.8f;
	public int damage = 10; 
	public int rewardCoins = 1;
	protected float attackTimer;
	public float attackTimeInterval = 0.5f;
	public bool handleAttackByAnimation = true;

	public Slider hpSlider;
	public UnityEvent willDeadTrigger;
	public UnityEvent afterDeadAnimationTrigger;
	public Transform dropItem;

	public int maxBulletCount = 1;
	public bool isBulletAttack;
	public GameObject bulletPrefab;
	public GameObject deadEffectPrefab;
	public Transform body;
	public List<Transform> currentBullets = new List<Transform>();
	public bool deadWontDisapear;
	public bool isDead;
	public Transform shootingPositionTransform;

	/// <summary>
	/// Filled and emptied by the trigger callbacks, and its entries are the controller's player
	/// rather than the collider that entered.
	/// </summary>
	private List<POLPlayer> heroesInSight = new List<POLPlayer>();

	protected string state = "start";

	// Use this for initialization

	void Awake()
	{
		currentHp = maxHp;
		hpSlider = GetComponentInChildren<Slider> ();
		// The bar starts invisible and appears only through ShowDamageAnimation.
		hpSlider.GetComponent<CanvasGroup> ().alpha = 0;
	}

	void Start () {
       
    }


    // Update is called once per frame
    public void Update () {
		if (hpSlider != null) {
			// The float cast avoids integer division, so 35 of 100 gives 0.35 instead of 0.
			float percentage = currentHp / (float)maxHp;
			hpSlider.value = percentage;
		}
		
	}




	protected void AttackObject(GameObject targetObject)
	{
		if (POLGameController.Instance.isGamePaused)
			return;
		
		// Destroyed bullets compare equal to null, so pruning them frees slots under
		// maxBulletCount.
		currentBullets.RemoveAll((Transform x) => {
			return x == null;
		});
		if (currentBullets.Count >= maxBulletCount)
			return;
		
		if (isBulletAttack)
		{


			var bulletGo = Instantiate (bulletPrefab,shootingPositionTransform.position,Quaternion.identity);
			var bullet=bulletGo.GetComponent<BulletScript>();
			bullet.isEnemyBullet=true;
			bullet.damage=damage;
			// throw the ball at the target...
			var rigidbody2D = bulletGo.GetComponent<Rigidbody2D>();
			Quaternion facing = ROMathHelper.FaceObject (this.transform.position, targetObject.transform.position, ROMathHelper.FacingDirection.UP);
			// The bullet gets a single push of 1000 along the right axis rotated by the facing
			// computed toward the target.
			rigidbody2D.AddForce (facing *Vector3.right*1000);
			bullet.fromMonster=transform;
			currentBullets.Add(bulletGo.transform);
		}
		else
		{
			if (targetObject.GetComponent<POLPlayer> ()) {
				POLPlayer player = targetObject.GetComponent<POLPlayer> ();
				player.Damage(damage,POLPlayer.PlayerDamagedType.MONSTER);
			}
		}
	}

	public void TakeDamage(int dam)
	{
		ShowDamageAnimation ();
		currentHp -= dam;
		shockedCountdownTimer = 0.2f;
		// The isDead check keeps the effect, event and coroutine from running again when hits land
		// after death.
		if (currentHp <= 0 && isDead == false) //dead
		{
				isDead=true;


				Instantiate (deadEffectPrefab,transform.position,Quaternion.identity);

				if (willDeadTrigger != null)
					willDeadTrigger.Invoke ();
			StartCoroutine( IEDeadAnimation ());
			
		}
	}

	public IEnumerator IEDeadAnimation()
	{ 
		// Hiding the body at once but keeping the object alive through the one-second wait lets
		// the after-death event still fire before destruction.
		if(!deadWontDisapear)
			body.gameObject.SetActive (false);

		yield return new WaitForSeconds(1);

		if (afterDeadAnimationTrigger != null)
			afterDeadAnimationTrigger.Invoke ();

		if(!deadWontDisapear)
			Destroy (this.gameObject);
	}

	public virtual void ShowDamageAnimation() {
		var canvasGroup = hpSlider.GetComponent<CanvasGroup>();
		// Killing running tweens without completing them lets repeated hits restart the fade: 0.1
		// s in, then 0.7 s visible before a 0.5 s fade out.
		canvasGroup.DOKill (false);
		canvasGroup.DOFade (1, 0.1f)
			.OnComplete (() => {
				canvasGroup.DOFade(0, 0.5f)
					.SetDelay(0.7f);
			});
	}
	
	public List<POLPlayer> getHeroesInsight()
	{
		List<POLPlayer> newList = new List<POLPlayer>();
		foreach(POLPlayer player in heroesInSight)
		{
			if(player !=null && player.isDead == false)
			{
				newList.Add(player);	
			}
			
		}
		// The filtered list replaces the field, so null or dead players are dropped for good, not
		// just from the returned list.
		heroesInSight = newList;
		return heroesInSight;
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			var player = POLGameController.Instance.player;
			// Contains keeps the player from being added twice when several of its colliders
			// enter.
			if (player && !heroesInSight.Contains(player) && player.isDead == false)
				heroesInSight.Add(player);
		}
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			var player = POLGameController.Instance.player;
			if(player && heroesInSight.Contains(player))
				heroesInSight.Remove(player);
		}
	}
	
	void BlinkWhite()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach(Renderer childRenderer in renderers)
		{
			childRenderer.material.color = Color.red;
		}
	}

}
