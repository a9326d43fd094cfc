/*
 * Pooled spinning projectile that flies from PowerPos to a token over one second. After a further
 * 0.3 seconds it unblocks and kills that token, then despawns itself.
 */
using UnityEngine;

public class Power_Shuriken : MonoBehaviour {

	public Match3Board.Token Token;
	public Vector3 PowerPos;
	public float LerpValue;
	public float TickToKill;
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {

		LerpValue += Time.deltaTime;
        // The target position is read every frame, so a moving token is followed; Vector3.Lerp
        // clamps LerpValue above 1 to the target.
        transform.position = Vector3.Lerp(PowerPos, Token.transform.position, LerpValue);
        
		if (LerpValue >= 1f)
		{
			TickToKill += Time.deltaTime; 
			if (TickToKill > .3f)
			{
				Token.Blocked = false;
				Token.Mata(true);
				PathologicalGames.PoolManager.Pools["BoardItems"].Despawn(transform);
			}
		}
		transform.Rotate ( 0, 0, -Time.deltaTime * 500f); 

	}

	public void SetToken(Vector3 _position, Match3Board.Token _token)
    {
		Token = _token;
        PowerPos = _position;
        transform.position = Vector3.Lerp(PowerPos, Token.transform.position, LerpValue);
	}

	public void OnSpawned()
	{
		LerpValue = 0;
		TickToKill = 0;
	}

	public void OnDespawned()
	{
	}

}
