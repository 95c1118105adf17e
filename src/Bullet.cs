/*
 * Moves a fired projectile straight ahead while the game is playing and removes it once it has
 * gone far enough from where it was fired. When its trigger touches scenery, another shot, an
 * enemy or the player, it plays a sound, spawns an explosion, destroys itself and reports the hit.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
    // The position the bullet was fired from.
    private Vector3 initPos = Vector3.zero;
    public GameObject prefabExplosion;
    public AudioClip auFire;
    public AudioClip auCollide;
    // Initial setting.
    public float speed = 10f;
    public float lifeTimeDistance = 60f;
    public int playSecs = 4;
	// Use this for initialization
	void Start () {
        // Recorded once at spawn, because the range check in Update measures from this point.
        initPos = transform.position;
        Singleton<AudioManager>.Instance.PlaySound(auFire, 1);
    }
	
	// Update is called once per frame
	void Update () {
        if (LevelManager.isGamePlaying)
        {
            // Moves along local forward, scaled by frame time so that travel speed does not depend
            // on frame rate; nothing moves while the game is paused.
            transform.Translate(Vector3.forward * Time.deltaTime * speed);
            Vector3 currPos = transform.position;
            // Each axis is checked on its own rather than the straight-line distance: with the
            // default 60, a shot fired from x=0 is removed at x=60 even if z barely changed, and y
            // is ignored.
            if ((Mathf.Abs(currPos.x - initPos.x) >= lifeTimeDistance) || (Mathf.Abs(currPos.z - initPos.z) >= lifeTimeDistance))
            {
                Destroy(gameObject);
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Node") || other.CompareTag("Static") || other.CompareTag("Bullet"))
        {
            Explode();
        }
        else if (other.CompareTag("PeopleBody"))
        {
            Explode();
            // The Enemy component sits on the parent of the body collider.
            GameObject p = other.transform.parent.gameObject;
            p.GetComponent<Enemy>().BulletHit();
        }
        else if (other.CompareTag("PlayerBody"))
        {
            Explode();
            PlayerManager.Instance.scPlayer.BulletHit();
        } 
    }
    void Explode()
    {
        Singleton<AudioManager>.Instance.PlaySound(auCollide, 1);
        Instantiate(prefabExplosion, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
