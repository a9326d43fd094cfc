/*
 * Pooled projectile that slides horizontally at 200 units per second, left or right according to
 * Direction. It kills any token it collides with and returns itself to the "BoardItems" pool after
 * 4 seconds.
 */
using UnityEngine;

public class Power_Kunai : MonoBehaviour {

	private float Speed;
	private float TickCount;
	public Power_Kunai_Direction Direction;

	// Use this for initialization
	void Start () {
	
	}

    public void OnSpawned()
    {
        // Direction is read only here, so changing it after spawn has no effect until the next
        // spawn.
        if (Direction == Power_Kunai_Direction.Left)
        {
            Speed = -200;
        }
        else
        {
            Speed = 200;
        }
        transform.localEulerAngles = new Vector3(0, 0, 90f);
        TickCount = 0;
    }

    public void OnDespawned()
    {
        
    }
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3 (transform.position.x + (Time.deltaTime * Speed), transform.position.y, transform.position.z);
		TickCount += Time.deltaTime;
		if (TickCount > 4f) {
			PathologicalGames.PoolManager.Pools["BoardItems"].Despawn(transform);
		}
	}

	void OnCollisionEnter(Collision collision)
	{
        Match3Board.Token token = collision.gameObject.GetComponent<Match3Board.Token>();
        if (token != null)
        {
            token.Mata(true);
        }
	}

	void OnBecameInvisible()
	{
	}

}
