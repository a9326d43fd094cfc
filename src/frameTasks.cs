/*
 * Fills up to four objective panels from the board's task data when the scene starts.
 */
using UnityEngine;

public class frameTasks : MonoBehaviour
{
    public Match3Board.Task BoardTask1, BoardTask2, BoardTask3, BoardTask4;
    public GameObject Task1, Task2, Task3, Task4;

	// Use this for initialization
	void Start ()
    {
        // Each slot follows the same pattern: its panel is shown only when the task has an
        // Objective, and only then are its text and icon set, so an empty slot never touches
        // taskSprite.
        Task1.SetActive(BoardTask1.Objective!= null);
        if (BoardTask1.Objective != null)
        {
            Task1.GetComponentInChildren<TMPro.TextMeshPro>().text = BoardTask1.TaskText;
            // The icon is the tk2dSprite at child path sphere/imageobjective, set to the name of
            // the sprite the task's own sprite currently shows.
            Task1.transform.Find("sphere").Find("imageobjective").GetComponent<tk2dSprite>().SetSprite(BoardTask1.taskSprite.CurrentSprite.name);
        }

        Task2.SetActive(BoardTask2.Objective != null);
        if (BoardTask2.Objective != null)
        {
            Task2.GetComponentInChildren<TMPro.TextMeshPro>().text = BoardTask2.TaskText;
            Task2.transform.Find("sphere").Find("imageobjective").GetComponent<tk2dSprite>().SetSprite(BoardTask2.taskSprite.CurrentSprite.name);
        }

        Task3.SetActive(BoardTask3.Objective != null);
        if (BoardTask3.Objective != null)
        {
            Task3.GetComponentInChildren<TMPro.TextMeshPro>().text = BoardTask3.TaskText;
            Task3.transform.Find("sphere").Find("imageobjective").GetComponent<tk2dSprite>().SetSprite(BoardTask3.taskSprite.CurrentSprite.name);
        }

        Task4.SetActive(BoardTask4.Objective != null);
        if (BoardTask4.Objective != null)
        {
            Task4.GetComponentInChildren<TMPro.TextMeshPro>().text = BoardTask4.TaskText;
            Task4.transform.Find("sphere").Find("imageobjective").GetComponent<tk2dSprite>().SetSprite(BoardTask4.taskSprite.CurrentSprite.name);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
