/*
 * Drives the versus intro screen. It paints the two chosen players' portraits, flags and localized
 * name plates onto fixed child objects, then plays one clip on this object's Animation and tracks
 * how long that clip has left. playIntroStartAnim and playIntroEndAnim both call initIntroMenu
 * first, which also caches the transition child they use afterwards. playMenuAnim records the
 * clip, its node and its remaining time. Update then runs updateUIAnim each frame until that time
 * runs out or the clip stops, and clears the record. isIntroAnimEnd reports whether the record is
 * clear, and finishing the Ak_GameplayIntro clip deactivates g_IntroObject.
 */
using UnityEngine;

public class SOLMEZA_IntroProcess : MonoBehaviour
{
    /// <summary>
    /// Must be non-null by the time Ak_GameplayIntro finishes, because updateUIAnim deactivates it
    /// then.
    /// </summary>
    public static GameObject g_IntroObject = null;

    /// <summary>
    /// This array and the flag and name arrays are indexed by SOLMEZA_GameProcess.Game1P or Game2P
    /// minus one, so a player value of 1 reads entry 0. Each array needs an entry for every player
    /// value that can be chosen.
    /// </summary>
    public Texture[] characterPic;

    public Texture[] flagPic;

    public Texture[] nameCnPic;

    public Texture[] nameJpPic;

    public Texture[] nameEnPic;

    private Transform curAnimMenu;

    /// <summary>
    /// Seconds left for the tracked clip: clip length divided by absolute speed, halved when the
    /// clip starts from its middle.
    /// </summary>
    private float curAnimTime;

    /// <summary>
    /// Update only does work while this holds a name.
    /// </summary>
    private string curAnimName = string.Empty;

    /// <summary>
    /// Passed as the speed to playMenuAnim. A value of 0 would play nothing and track nothing, and
    /// a negative value plays the clip backward from its end.
    /// </summary>
    private float menuAnimSpeed = 1f;

    private Transform transMenu;

    /// <summary>
    /// The China/Brazil and SnowDragon/DiegoForlan children are fixed slots for 1P and 2P, and only
    /// their textures change. The _tw plates get nameJpPic when the language is JP and nameCnPic
    /// for any other language, while the _en plates always get nameEnPic.
    /// </summary>
    private void initIntroMenu()
    {
        transform.Find("Ak_CutOut_China_Half").renderer.material.mainTexture = 
            this.characterPic[SOLMEZA_GameProcess.Game1P - 1];

        transform.Find("Ak_CutOut_Brazil_Half").renderer.material.mainTexture = 
            this.characterPic[SOLMEZA_GameProcess.Game2P - 1];

        transform.Find("Ak_Gameplay_Flag_China")
        .renderer.material.mainTexture = this.flagPic[SOLMEZA_GameProcess.Game1P - 1];

        transform.Find("Ak_Versus_Flag_Brazil")
        .renderer.material.mainTexture = this.flagPic[SOLMEZA_GameProcess.Game2P - 1];

        //JP
        if (SOLMEZA_GlobalProcess.g_Language == (int)SOLMEZA_LanguageList.JP)
        {
            transform.Find("Ak_Gameplay_Name_SnowDragon_tw")
            .renderer.material.mainTexture = this.nameJpPic[SOLMEZA_GameProcess.Game1P - 1];

            transform.Find("Ak_Versus_Name_DiegoForlan_tw")
            .renderer.material.mainTexture = this.nameJpPic[SOLMEZA_GameProcess.Game2P - 1];
        }
        //CN
        else
        {
            transform.Find("Ak_Gameplay_Name_SnowDragon_tw")
            .renderer.material.mainTexture = this.nameCnPic[SOLMEZA_GameProcess.Game1P - 1];

            transform.Find("Ak_Versus_Name_DiegoForlan_tw")
            .renderer.material.mainTexture = this.nameCnPic[SOLMEZA_GameProcess.Game2P - 1];
        }

        transform.Find("Ak_Gameplay_Name_SnowDragon_en")
        .renderer.material.mainTexture = this.nameEnPic[SOLMEZA_GameProcess.Game1P - 1];

        transform.Find("Ak_Versus_Name_DiegoForlan_en")
        .renderer.material.mainTexture = this.nameEnPic[SOLMEZA_GameProcess.Game2P - 1];

        // Cached here so both the start and the end animation can reach the transition node after
        // this method runs.
        transMenu = transform.Find("Ak_Transition_20120516");
    }

    public void playIntroStartAnim()
    {
        SOLMEZA_SoundProcess.PlaySound("game_opening");

        this.initIntroMenu();

        // Tracked through playMenuAnim, so isIntroAnimEnd stays false until this clip's time runs
        // out. The transition clip below is played directly and is not tracked.
        this.playMenuAnim(this.transform, "Ak_GameplayVersus", this.menuAnimSpeed, false, WrapMode.ClampForever);

        AnimationState animState = this.transMenu.animation["Ak_Transition"];
        // ClampForever holds the transition on its last frame rather than looping it.
        animState.wrapMode = WrapMode.ClampForever;

        this.transMenu.animation.Play("Ak_Transition");
    }

    public void playIntroEndAnim()
    {
        this.initIntroMenu();

        this.playMenuAnim(this.transform, "Ak_GameplayIntro", this.menuAnimSpeed, false, WrapMode.ClampForever);

        // The end sequence shows only the intro clip, so the transition node is hidden.
        this.transMenu.gameObject.SetActiveRecursively(false);
    }

    public bool isIntroAnimEnd()
    {
        // An empty name means no tracked clip. updateUIAnim clears it when the clip's time has run
        // out or it stops playing.
        if (curAnimName != string.Empty) { return false; }

        return true;
    }

    void Update()
    {
        if (this.curAnimName != string.Empty)
        {
            this.updateUIAnim();
            return;
        }
    }


    /// <summary>
    /// Speed 0 returns at once and leaves any earlier tracked clip as it was. A negative speed
    /// starts at the clip's end so it runs backward. Example: a 2 s clip at speed -0.5 gives
    /// curAnimTime 4 s; with mid, playback starts at 1 s and curAnimTime becomes 2 s.
    /// </summary>
    private void playMenuAnim(Transform menu, string animName, float speed, bool mid, WrapMode mode)
    {
        if (speed == 0f) { return; }

        AnimationState animState = menu.animation[animName];

        if (animState)
        {
            animState.speed = speed;

            animState.wrapMode = mode;

            if (speed < 0f)
            {
                animState.time = animState.length;
            }
            else
            {
                animState.time = 0f;
            }

            float speedAbs = Mathf.Abs(animState.speed);

            this.curAnimMenu = menu;

            this.curAnimName = animName;

            this.curAnimTime = animState.length / speedAbs;

            if (mid) 
            { 
                animState.time = animState.length / 2f;

                this.curAnimTime /= 2f;
            }

            menu.animation.Play(animName);
        }
        else
        {
            // A missing clip is only logged, and the tracked fields keep their previous values.
            UnityEngine.Debug.Log("Can not found anim: " + animName);
        }
    }

    private void updateUIAnim()
    {
        // A clamped clip holds its last frame and still counts as playing, so its time is counted.
        this.curAnimTime -= Time.deltaTime;

        // Either condition ends tracking, so a clip that stops playing early also clears the
        // record.
        if (this.curAnimTime <= 0f || !this.curAnimMenu.animation.IsPlaying(this.curAnimName))
        {
            if (this.curAnimName == "Ak_GameplayIntro")
            {
                g_IntroObject.SetActiveRecursively(false);
            }

            this.curAnimName = string.Empty;

            this.curAnimTime = 0f;

            this.curAnimMenu = null;
        }
    }
}
