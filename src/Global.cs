/*
 * Holds process-wide flags. BeforeLoading sets FirstLoadingReady the first time it runs, and later
 * calls leave it true.
 */
using UnityEngine;

public static class Global
{
    public static bool Started;
    public static bool FirstLoadingReady = false;

    public static void BeforeLoading()
    {
        if (!FirstLoadingReady)
        {
            FirstLoadingReady = true;
        }
    }
}
