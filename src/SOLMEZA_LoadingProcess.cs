/*
 * Keeps a process-wide loading flag and two overlays, created hidden in Awake. LoadingStart marks
 * loading and optionally shows the screen. LoadingEnd, run as a coroutine, waits, marks the end,
 * hides the screen and starts the game level. IsLoading stays true for both the in-progress and
 * ended states, so only LoadingClear makes it false.
 */
using UnityEngine;
using System.Collections;

public class SOLMEZA_LoadingProcess : MonoBehaviour
{
    public static SOLMEZA_LoadState g_LoadState;

    private static GameObject g_LoadObject;

    public static GameObject g_SwitchBg = null;

    /// <summary>
    /// The static helpers below use the objects made here, so this Awake must run before any of
    /// them is called.
    /// </summary>
    void Awake()
    {
        g_LoadState = SOLMEZA_LoadState.LoadNone;

        g_LoadObject = SOLMEZA_GlobalProcess.CreatGlobalObject("Archive/Common/Loading");

        g_LoadObject.name = "SOLMEZA_GameLoading";

        g_LoadObject.SetActiveRecursively(false);

        g_SwitchBg = SOLMEZA_GlobalProcess.CreatGlobalObject("Archive/Common/SwitchBG");

        g_SwitchBg.name = "SOLMEZA_GameSwitchBG";

        g_SwitchBg.SetActiveRecursively(false);
    }

    public static void SetSwitchBgVisible(bool show)
    {
        g_SwitchBg.SetActiveRecursively(show);
    }

    public static void LoadingStart(bool showLoading)
    {
        g_LoadState = SOLMEZA_LoadState.LoadIng;

        g_LoadObject.SetActiveRecursively(showLoading);
    }

    /// <summary>
    /// Being an IEnumerator, it does nothing unless started as a coroutine.
    /// </summary>
    public static IEnumerator LoadingEnd(float sceond)
    {
        yield return new WaitForSeconds(sceond);

        g_LoadState = SOLMEZA_LoadState.LoadEnd;

        g_LoadObject.SetActiveRecursively(false);

        SOLMEZA_GlobalProcess.StartGameLevel();
    }

    public static void LoadingClear()
    {
        g_LoadState = SOLMEZA_LoadState.LoadNone;

        g_LoadObject.SetActiveRecursively(false);
    }

    public static bool IsLoading()
    {
        if (g_LoadState != SOLMEZA_LoadState.LoadNone) { return true; }

        return false;
    }
}
