/*
 * Variant projectile that declares its own trigger handling and explosion. The explosion copy it
 * spawns is switched active and destroyed after one second, while the sound and self-destroy steps
 * match Bullet.
 */
using UnityEngine;

public class Bullet2 : Bullet {

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Node") || other.CompareTag("Static") || other.CompareTag("Bullet"))
        {
            Explode();
        }
        else if (other.CompareTag("PeopleBody"))
        {
            Explode();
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
        GameObject ex = Instantiate(prefabExplosion, transform.position, transform.rotation) as GameObject;
        // Activated explicitly so the copy still shows if the prefab is stored inactive.
        ex.SetActive(true);
        Destroy(ex, 1);
        Destroy(gameObject);
    }
}
