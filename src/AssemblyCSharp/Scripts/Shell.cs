/*
 * A fired projectile that turns to face its velocity, removes itself after five seconds, and is
 * destroyed with zero damage when it enters a trigger tagged map; TankController reads its damage
 * and lvl on impact.
 */
using UnityEngine;

public class Shell : MonoBehaviour {
    public int damage;
    public int lvl;
    float t;
	// Use this for initialization
	void Start () {

    }

    // Update is called once per frame
    void Update () {
        if (rigidbody.velocity.magnitude > 1)
        {
            transform.rotation = Quaternion.LookRotation(rigidbody.velocity);
        }
        t += Time.deltaTime;
        if (t > 5)
        {
            DestroyObject(gameObject);
        }
	}

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "map")
        {
            this.damage = 0;
            DestroyObject(this.gameObject);
        }
    }


}
