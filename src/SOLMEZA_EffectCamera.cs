/*
 * Drives a secondary camera for short slow-motion shots. Each start method lowers Time.timeScale
 * to a per-shot slowPower, enables the camera and places it. startShowEx1 and startShowEx2 set it
 * near a fighter and zoom from startFov to endFov while turning toward headTarget. startShowKO
 * orbits a full circle around a point above FightLogic. Update advances the shot, and stopShow
 * restores time scale and field of view, disables the camera and calls
 * SOLMEZA_GameProcess.StopEffectCamera.
 */
using UnityEngine;

public class SOLMEZA_EffectCamera : MonoBehaviour
{
    /// <summary>
    /// Always equal to Time.timeScale while a shot runs, so Update can convert scaled time back to
    /// real time.
    /// </summary>
    float slowPower = 1.0f;

    float showMaxTime = 3.0f;

    float cameraBaseFov;

    int showType = 0;
    float curTime = 0.0f;
    Vector3 centerPoint = Vector3.zero;
    float radius = 2.5f;
    float centerHeight = 1.2f;
    float startHeight = 0.3f;
    float endHeight = -0.8f;
    float slowPowerEx1 = 0.8f;
    float slowPowerEx2 = 0.1f;
    float slowPowerKO = 0.4f;
    float showTimeEx1 = 1.0f;
    float showTimeEx2 = 2.0f;
    float showTimeKO = 3.0f;
    bool isRuning = false;

    Transform headTarget;
    float startFov;
    float endFov;

    MonoBehaviour CamMotionBlur;

    void Awake()
    {
        // Saved so stopShow can restore it and so each shot's zoom range is built relative to it.
        cameraBaseFov = gameObject.camera.fov;
        gameObject.camera.enabled = false;
        CamMotionBlur = GetComponent<MotionBlur>();
    }

    void Update()
    {
        if (isRuning == true)
        {
            // Dividing by slowPower undoes the time scale: in the KO shot timeScale is 0.4, so a
            // 1/60 s frame gives deltaTime of about 0.0067 and adds about 0.0167. showMaxTime
            // therefore counts roughly real seconds.
            curTime += Time.deltaTime / slowPower;
            if (curTime >= showMaxTime)
            {
                stopShow();
            }
            else
            {
                float t = curTime / showMaxTime;
                // Types 1 and 2 zoom and turn toward the head. Anything else, which is type 3 from
                // startShowKO, orbits.
                if ((showType == 1) || (showType == 2))
                {
                    //繞著前方的對手轉
                    camera.fov = Mathf.Lerp(startFov, endFov, t);
                    Quaternion v_dir = Quaternion.LookRotation(headTarget.position - transform.position);
                    // The rate uses scaled deltaTime times 4, so the camera eases toward the head
                    // instead of snapping to it.
                    transform.rotation = Quaternion.Slerp(transform.rotation, v_dir, Time.deltaTime * 4.0f);
                }
                else
                {
                    //繞圈圈轉(重擊倒地播放)
                    float radians = t * 360.0f * Mathf.Deg2Rad;
                    // t = 0.5 gives 180 degrees, the far side of the circle, at height (0.3 +
                    // -0.8) / 2 = -0.25 relative to centerPoint. t runs 0 to 1, so the orbit makes
                    // exactly one turn.
                    transform.position = new Vector3(Mathf.Cos(radians) * radius + centerPoint.x, centerPoint.y + Mathf.Lerp(startHeight, endHeight, t), Mathf.Sin(radians) * radius + centerPoint.z);
                    transform.LookAt(centerPoint);
                }
            }
        }
    }

    void setMotionBlur(bool enable)
    {
        if (Game_CommonDefine.g_DedicatedServer == true)
            return;
    }

    private void stopShow()
    {
        setMotionBlur(false);
        // Time scale is reset to 1 whichever shot was running.
        Time.timeScale = 1.0f;
        this.gameObject.camera.enabled = false;
        camera.fov = cameraBaseFov;
        isRuning = false;
        SOLMEZA_GameProcess.StopEffectCamera();
    }

    public void startShowKO()
    {
        setMotionBlur(true);
        showType = 3;
        slowPower = slowPowerKO;
        Time.timeScale = slowPower;
        this.gameObject.camera.enabled = true;
        showMaxTime = showTimeKO;
        isRuning = true;
        curTime = 0.0f;
        centerPoint = SOLMEZA_GameProcess.FightLogic.transform.position;
        // The orbit centre is lifted centerHeight (1.2) above the fight position.
        centerPoint = new Vector3(centerPoint.x, centerPoint.y + centerHeight, centerPoint.z);
        // Same point Update computes for t = 0 (cos 0 = 1, sin 0 = 0), so the first frame does not
        // jump.
        transform.position = new Vector3(Mathf.Cos(0) * radius + centerPoint.x, centerPoint.y + startHeight, Mathf.Sin(0) * radius + centerPoint.z);
        camera.fov = cameraBaseFov;
        camera.transform.LookAt(centerPoint);
    }

    public void startShowEx2(int player, int dir)
    {
        showType = 2;
        slowPower = slowPowerEx2;
        Time.timeScale = slowPower;
        this.gameObject.camera.enabled = true;
        showMaxTime = showTimeEx2;
        isRuning = true;
        curTime = 0.0f;
        float camereX = 1.4f;
        float camereY = 1.2f;
        float camereZ = -0.2f;
        float startFovValue = 1.0f;
        float endFovValue = 18.0f;
        // One of two framings is picked with even odds. The second starts below the base FOV (-10)
        // and ends at +12 instead of going from +1 to +18.
        if (Random.value > 0.5f)
        {
            camereX = 1.2f;
            camereY = 1.6f;
            camereZ = 0.4f;
            startFovValue = -10.0f;
            endFovValue = 12.0f;
        }
        startFov = cameraBaseFov + startFovValue;
        endFov = cameraBaseFov + endFovValue;
        Vector3 pos = Vector3.zero;
        Vector3 aimPos = Vector3.zero;
        // Player 1 uses p1FightPoint and player 1's head. dir 0 puts the camera on the negative
        // local x side of that point, any other dir on the positive side.
        if (player == 1)
        {
            if (dir == 0)
            {
                pos = SOLMEZA_GameProcess.p1FightPoint.TransformPoint(new Vector3(-camereX, camereY, camereZ));
            }
            else
            {
                pos = SOLMEZA_GameProcess.p1FightPoint.TransformPoint(new Vector3(camereX, camereY, camereZ));
            }
            headTarget = SOLMEZA_GameProcess.player1Process.headEffectPoint.parent;
        }
        else
        {
            if (dir == 0)
            {
                pos = SOLMEZA_GameProcess.p2FightPoint.TransformPoint(new Vector3(-camereX, camereY, camereZ));
            }
            else
            {
                pos = SOLMEZA_GameProcess.p2FightPoint.TransformPoint(new Vector3(camereX, camereY, camereZ));
            }
            headTarget = SOLMEZA_GameProcess.player2Process.headEffectPoint.parent;
        }
        aimPos = headTarget.position;
        camera.fov = startFov;
        transform.position = pos;
        transform.LookAt(aimPos);
    }

    public void startShowEx1(int player, int type)
    {
        showType = 1;
        slowPower = slowPowerEx1;
        Time.timeScale = slowPower;
        this.gameObject.camera.enabled = true;
        showMaxTime = showTimeEx1;
        isRuning = true;
        curTime = 0.0f;
        // Ex1 zooms inward from base+10 to base-2 over 1 s. Type 2 gives base+20 to base-4 over
        // 2.2 s, and type 3 gives base+28 to base-5 over 4 s.
        startFov = cameraBaseFov + 10.0f;
        endFov = cameraBaseFov - 2.0f;
        if (type == 2)
        {
            showMaxTime = 2.2f;
            startFov += 10.0f;
            endFov -= 2.0f;
        }
        else if (type == 3)
        {
            showMaxTime = 4.0f;
            startFov += 18.0f;
            endFov -= 3.0f;
        }
        Vector3 pos = Vector3.zero;
        Vector3 aimPos = Vector3.zero;
        // The camera stands at the opponent's fight point looking back at this player. Type 0 uses
        // local x = +0.54, every other type -0.54.
        if (player == 1)
        {
            if (type == 0)
            {
                pos = SOLMEZA_GameProcess.p2FightPoint.TransformPoint(new Vector3(0.54f, 1.55f, 0.45f));
            }
            else
            {
                pos = SOLMEZA_GameProcess.p2FightPoint.TransformPoint(new Vector3(-0.54f, 1.55f, 0.45f));
            }
            aimPos = SOLMEZA_GameProcess.p1FightPoint.TransformPoint(new Vector3(0.0f, 1.3f, 0.0f));
            headTarget = SOLMEZA_GameProcess.player1Process.headEffectPoint.parent;
        }
        else
        {
            if (type == 0)
            {
                pos = SOLMEZA_GameProcess.p1FightPoint.TransformPoint(new Vector3(0.54f, 1.55f, 0.45f));
            }
            else
            {
                pos = SOLMEZA_GameProcess.p1FightPoint.TransformPoint(new Vector3(-0.54f, 1.55f, 0.45f));
            }
            aimPos = SOLMEZA_GameProcess.p2FightPoint.TransformPoint(new Vector3(0.0f, 1.3f, 0.0f));
            headTarget = SOLMEZA_GameProcess.player2Process.headEffectPoint.parent;
        }
        // The final aim is 0.35 below the head target's parent position.
        aimPos = new Vector3(headTarget.position.x, headTarget.position.y - 0.35f, headTarget.position.z);
        camera.fov = startFov;
        transform.position = pos;
        transform.LookAt(aimPos);
    }
}
