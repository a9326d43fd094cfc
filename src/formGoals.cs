/*
 * Goals panel rebuilt on each enable: it destroys the existing rows, then instantiates rows for up
 * to the last four active goals, newest first, stacking them 80 units apart from y 84 down.
 */
using UnityEngine;
using System.Collections.Generic;

public class formGoals : MonoBehaviour {

    public GameObject Goals;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        List<PlayerGoals> activeGoals = Main.main.player.Messages.ActiveGoals();

        int pos = 84;

        foreach (Transform  current in Goals.transform)
        {
            Destroy(current.gameObject);
        }

        // With 6 goals i runs from 5 down to 2. With 2 goals it runs from 1 down to -2, and the i
        // >= 0 check skips the negative indexes.
        for (int i = (activeGoals.Count - 1); i >=  activeGoals.Count - 4; i--)
        {
            if (i >= 0)
            {
                PlayerGoals goal = activeGoals[i];
                Goal goalRow = ((GameObject)Instantiate(Resources.Load("VillageGoal"))).GetComponent<Goal>();
                goalRow.gameObject.transform.parent = Goals.transform;
                goalRow.gameObject.transform.localPosition = new Vector3(-218, pos, 0);
                goalRow.Configure(goal);
                pos -= 80 ;
            }
        }



    }
}
