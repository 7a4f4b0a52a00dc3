/*
 * Shows one countdown number by putting a texture on a child object and playing a single
 * animation, then hides everything again once that animation stops. Awake finds the child and
 * hides the hierarchy. playCountDownMenu shows it, sets the number texture and starts the clip
 * through playMenuAnim, which records the clip and its owner. Update polls only while a clip name
 * is recorded, and updateUIAnim clears that state and hides the children when the clip is no
 * longer playing.
 */
using UnityEngine;

public class SOLMEZA_CountDownMenuProcess : MonoBehaviour
{
    public Texture[] numTexture;

    private GameObject countDownMenu;

    // 正在播放中的動畫名稱
    private string curAnimName = string.Empty;
    // 正在播放中的動畫遊戲物件
    private Transform curAnimMenu = null;
    // 正在播放中的動畫時間
    private float curAnimTime = 0.0f;
    private float menuAnimSpeed = 1.0f;

    void Awake()
    {
        countDownMenu = transform.Find("Ak_versus_countdownnumber").gameObject;
        // Deactivating the whole hierarchy and then reactivating only the root hides the children
        // while this component keeps receiving Update.
        gameObject.SetActiveRecursively(false);
        gameObject.active = true;
    }

    private void playCountDownMenu(int count)
    {
        gameObject.SetActiveRecursively(true);
        // count is 1-based: count 3 uses numTexture[2]; 0 or a count above the array length
        // throws.
        countDownMenu.renderer.material.mainTexture = numTexture[count - 1];
        playMenuAnim(transform, "Ak_gameplay_countdown1-10", menuAnimSpeed, false, WrapMode.Once);
    }

    void Update()
    {
        if (curAnimName != string.Empty)
        {
            updateUIAnim();
            return;
        }
    }

    // 更新動畫
    private void updateUIAnim()
    {
        // curAnimMenu is not null here because playMenuAnim sets it together with curAnimName.
        if (curAnimMenu.animation.IsPlaying(curAnimName) == false)
        {
            curAnimName = string.Empty;
            curAnimTime = 0.0f;
            curAnimMenu = null;
            gameObject.SetActiveRecursively(false);
            gameObject.active = true;
        }
    }

    //播放選單動畫
    void playMenuAnim(Transform menu, string animName, float speed, bool mid, WrapMode mode)
    {
        // A zero speed would divide by zero when curAnimTime is computed below.
        if (speed == 0.0f)
            return;

        AnimationState state = menu.animation[animName];
        if (state != null)
        {
            state.speed = speed;
            state.wrapMode = mode;
            if (speed < 0.0f)
            {
                // A negative speed plays backwards, so the clip starts from its end.
                state.time = state.length;
            }
            else
            {
                state.time = 0.0f;
            }
            float lenghtspeed = Mathf.Abs(state.speed);
            curAnimMenu = menu;
            curAnimName = animName;
            // Expected play time in seconds: a 2 s clip at speed 2 or -2 gives 1 s.
            curAnimTime = state.length / lenghtspeed;
            if (mid == true)
            {
                // Starting halfway also halves the expected time: the 1 s example becomes 0.5 s.
                state.time = state.length / 2.0f;
                curAnimTime = curAnimTime / 2.0f;
            }
            menu.animation.Play(animName);
        }
        else
        {
            Debug.Log("Can not found anim: " + animName);
        }
    }
}
