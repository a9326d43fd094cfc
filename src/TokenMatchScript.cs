using UnityEngine;
using PathologicalGames;

public class TokenMatchScript : MonoBehaviour {

	private ParticleSystem particle;
	// Use this for initialization
	
	public void Awake(){

		particle = gameObject.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	public void Update () {
	
		
		// Despawns once the system and its children have no live particles.
		if (!particle.IsAlive(true)){
			particle.Stop(true);
			PoolManager.Pools["BoardItems"].Despawn(this.transform);
		}
	}
}
