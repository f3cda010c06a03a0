/*
 * Drives a bullet that flies forward along its own z rotation every frame and moves through string
 * states. After a short launch delay it waits until the player is on screen horizontally, then
 * locks on and keeps turning toward the player until the target is lost. The state field comes
 * from BulletScript, and setting it to "stop" freezes the bullet.
 */
using UnityEngine;
using System.Collections.Generic;

public class VTS_ChasingBullet : BulletScript {
    private float angle;
    /// <summary>
    /// Seconds spent in the "out" state before searching begins, counted down by frame time.
    /// </summary>
    private float delay = 0.3f;
    public GameObject mtarget;
    public GameObject targetToFind;
    // Use this for initialization
    void Start () {
        state = "out";  
		targetToFind = POLGameController.Instance.player.gameObject;
    }
    // Update is called once per frame
    void Update () {  
		if (state == "stop")
			return;
        float currentAngle;
        Vector3 position;
        float dx;
        float dy;
        List<GameObject> visibleTargets;
        Vector2 targetViewportPos;

        currentAngle = transform.rotation.eulerAngles.z;
        position = transform.position;
        // Steps 0.1 units per frame along the facing. Dividing by 57.3 converts degrees to radians
        // approximately, so at z = 90 the bullet moves about 0.1 straight up.
        position.x = position.x + (Mathf.Cos(currentAngle / 57.3f) * 0.1f);
        position.y = position.y + (Mathf.Sin(currentAngle / 57.3f) * 0.1f);
        transform.position = position; //move
        //find target state
        visibleTargets = new List<GameObject>();
		targetViewportPos = (Vector2)Camera.main.WorldToViewportPoint(targetToFind.transform.position);
        // Only the viewport x is checked, so the player counts as visible whenever it is within
        // the screen's horizontal span, whatever its height.
        if (targetViewportPos.x > 0 && targetViewportPos.x < 1)
            visibleTargets.Add(targetToFind);
        switch (state)
        {
            case "out":
                delay -= Time.deltaTime;
                if (delay <= 0)
                    state = "search";
                break;
            case "search":
                if (visibleTargets.Count > 0)
                {
                    mtarget = visibleTargets[Random.Range(0, visibleTargets.Count)];
                    state = "fly";
                }
                break;
            case "fly":
                // Falling back to search lets the bullet lock on again once the target is active
                // and on screen.
                if (mtarget == null || !mtarget.gameObject.activeSelf)
                {
                    state = "search";
                    break;
                }
                dx = position.x - mtarget.transform.position.x;
                dy = position.y - mtarget.transform.position.y;
                // Negating the differences gives the angle from the bullet to the target rather
                // than the reverse.
                angle = Mathf.Atan2(-dy, -dx);
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, ROHelper.tweenToRotation(this.transform.rotation.eulerAngles.z, angle * Mathf.Rad2Deg, 7f)));
                break;
            case "notarget":
                float currentZ;
                currentZ = this.transform.rotation.eulerAngles.z;
                if (currentZ > 90)
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, currentZ - 1));
                }
                if (currentZ < 90)
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, currentZ + 1));
                }
                break;
            case "stop":
                break;
        }      

    }

    void blast()
    {
    }

}
