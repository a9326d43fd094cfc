/*
 * Skips the splash screens and asks Loading for the main menu at once.
 */
using UnityEngine;

public class LoadingScreenMobile : MonoBehaviour
{

    void Start()
    {       
        Loading.instance.LoadLevel("mainmenu");
    }

    void Update()
    {
    }

}
