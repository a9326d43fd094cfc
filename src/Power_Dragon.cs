/*
 * Pooled fire effect that travels to one board cell and destroys its token. SetToken places it,
 * starts the move and starts the particles. Update then runs three phases: wait AnimTempo seconds
 * and stop the fire, kill the token once 10 or fewer particles remain, and despawn to the
 * "BoardItems" pool when none are left. OnSpawned clears the phase flags so that a reused instance
 * starts over.
 */
using PathologicalGames;
using UnityEngine;

public class Power_Dragon : MonoBehaviour {

	public ParticleSystem Fire;
	public bool JaMatou;
	public float LerpValue;
	public Vector3 PowerPos;
	public Match3Board.BoardTab Tab;
    public float AnimTempo;
    bool Matou;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (!JaMatou)
        {
            LerpValue += Time.deltaTime;
            if (LerpValue >= AnimTempo)
            {
                Fire.Stop();
                JaMatou = true;
            }
        } else if (Fire.particleCount <= 10 && Tab.Token != null && !Tab.Token.Morrendo && !Matou)
        {
            // The token is unblocked before Mata, and tokens already dying are skipped; Matou
            // limits this to once per spawn.
            Tab.Token.Blocked = false;
            Tab.Token.Mata (false);
            Matou = true;
        }
        else if (Fire.particleCount <= 0)
        {
            PoolManager.Pools["BoardItems"].Despawn(transform);
        }

	}

    public void SetToken(Vector3 _position, Match3Board.BoardTab _tab, bool _useSpline = true)
    {
        Tab = _tab;
        PowerPos = _position;
        transform.position = PowerPos;
        if (_useSpline)
        {
            // The spline runs through random control points around the start and the target,
            // giving a curved 3-second flight; AnimTempo of 4 keeps the fire burning past arrival.
            LTSpline spline = new LTSpline(new Vector3[] { new Vector3(Random.Range(-500, 500), Random.Range(-350, 350), 0), _position, new Vector3(Random.Range(-300, 300), Random.Range(-300, 300), 0), Tab.transform.position , new Vector3(Random.Range(-500, 500), Random.Range(-350, 350), 0) });
            LeanTween.moveSpline(gameObject, spline.pts, 3f);
            AnimTempo = 4f;
        } else
        {
            // The short path uses a 0.2-second hop and stops the fire 0.3 seconds after the start.
            AnimTempo = .3f;
            LeanTween.move(gameObject, Tab.transform.position, .2f).setEase(LeanTweenType.easeOutBack);
        }
        Fire.Play();
    }

    public void OnSpawned()
    {
        LerpValue = 0;
        JaMatou = false;
        Matou = false;
    }

    public void OnDespawned()
    {
    }
}
