using UnityEngine;

public class POLGarg : MonoBehaviour
{
    public ParticleSystem firParticle;
    public SpriteRenderer body;
    public PolygonCollider2D collider2D;
    public float counter = 0;
    public bool isFiring = true;
    public float targetFireTime = 3f;
    public float fireInterval = 1f;
    public enum GargState
    {
        Idle,
        Lock,
        Fire
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isFiring) {
            // counter advances only while isFiring is true. Reaching targetFireTime has no effect
            // here.
            counter += Time.deltaTime;
            if (counter >= targetFireTime) {
            }
        }
    }
}
