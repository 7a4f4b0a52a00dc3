/*
 * Each LateUpdate this drives a separate camera object for one character. It picks a target
 * position and a look-at point from offsets in the character's local space, based on the global
 * game step and the character's current action, then eases the camera there with SmoothDamp for
 * position and Slerp for rotation. initCamera must run first, since it supplies the id, the camera
 * and the player process, and a zero id makes LateUpdate do nothing. Offsets go through this
 * component's transform, so every shot follows the character's position and facing.
 * notifyUniqueSkill caches world points that the fight camera reads later, and cameraShake is a
 * coroutine that moves the same camera object on one axis.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attach this to the character whose transform is the local frame for every offset below; the
/// camera it moves is a different object, passed to initCamera.
/// </summary>
public class SOLMEZA_PlayerCamera : MonoBehaviour {
    //摄像机位置偏移量
    private Vector3 CamPosOffPosition = new Vector3(0.6f, -0.1f, 0.6f);
    //摄像机注视点位置偏移量
    private Vector3 CamLookAtOffPosition = new Vector3(-0.1f, 0.1f, -0.4f);
    //机位位置-普通
    private Vector3 CameraMovePosition0 = new Vector3(0f, 0.9f, -0.9f);
    //机位位置-左
    private Vector3 CameraMovePosition1 = new Vector3(0f, 1.1f, -0.7f);
    //机位位置-右
    private Vector3 CameraMovePosition2 = new Vector3(0f, 0.7f, -0.7f);
    //机位位置-下
    private Vector3 CameraMovePosition3 = new Vector3(-0.2f, 0.8f, -0.5f);
    //机位位置-上
    private Vector3 CameraMovePosition4 = new Vector3(0.2f, 0.8f, -0.5f);
    //机位位置-开始
    private Vector3 CameraMovePosition5 = new Vector3(0f, 1.5f, -1.6f);
    //机位位置-结束
    private Vector3 CameraMovePosition6 = new Vector3(1f, 0.9f, 1f);
    //角色大招开始左下右动作位置
    private Vector3 UniquePositionStart0 = new Vector3(-0.6f, 0.7f, -0.8f);
    //角色大招结束左下右动作位置
    private Vector3 UniquePositionEnd0 = new Vector3(-0.3f, 0.9f, -0.3f);
    //角色大招开始左上右动作位生
    private Vector3 UniquePositionStart1 = new Vector3(0.6f, 0.7f, -0.8f);
    //角色大招结束左上右动作位生
    private Vector3 UniquePositionEnd1 = new Vector3(0.3f, 0.9f, -0.3f);
    //角色大招开始左右右动作位生
    private Vector3 UniquePositionStart2 = new Vector3(0.7f, 0.7f, 0.4f);
    //角色大招结束左右右动作位生
    private Vector3 UniquePositionEnd2 = new Vector3(0.6f, 0.6f, -0.3f);
    //角色大招开始正面右动作位生
    private Vector3 UniquePositionStart3 = new Vector3(0.4f, 0.7f, 0.3f);
    //角色大招结束正面右动作位生
    private Vector3 UniquePositionEnd3 = new Vector3(0.3f, 0.6f, -1.2f);
    //角色大招接招位置
    private Vector3 UniqueInjurePosition = new Vector3(0f, 0.3f, -1.2f);
    //角色接招左位置
    private Vector3 InjureLeftPosition = new Vector3(0.2f, 1f, -1f);
    //角色接招右位置
    private Vector3 InjureRightPosition = new Vector3(-0.2f, 1f, -1f);
    //角色接招正面位置
    private Vector3 InjureMidPosition = new Vector3(0f, 0.8f, -1f);
    //屏幕展示镜头动
    private Vector3 ShowCameraMoveStart = new Vector3(-0.4f, 0.3f, 1.3f);
    private Vector3 ShowCameraMoveEnd = new Vector3(0.4f, 0.4f, 0.9f);
    /// <summary>
    /// Look-at points paired with the move points above. The getters return them in world space for
    /// use outside this class.
    /// </summary>
    private Vector3 ShowCameraLookStart = new Vector3(0.1f, 0.4f, 0.2f);
    private Vector3 ShowCameraLookEnd = new Vector3(-0.1f, 0.5f, 0.3f);
    //获胜镜头动
    private Vector3 WinCameraMoveStart = new Vector3(-1.2f, 1.4f, 2.1f);
    private Vector3 WinCameraMoveEnd = new Vector3(-0.4f, 0.4f, 0.7f);
    /// <summary>
    /// Same pairing for the win shot: one move start and end, and one look start and end, each
    /// returned in world space by its getter.
    /// </summary>
    private Vector3 WinCameraLookStart = new Vector3(0.2f, 0.5f, 0.4f);
    private Vector3 WinCameraLookEnd = new Vector3(-0.1f, 0.5f, 0.2f);
    //角色必修绝技摄像机变换点
    private Vector3 UniqueCurStart = Vector3.zero;
    /// <summary>
    /// Unlike the other offsets, these hold world-space points, taken when notifyUniqueSkill is
    /// called. Until then they are zero, and a zero point in updateFightCamera falls back to the
    /// idle shot.
    /// </summary>
    private Vector3 UniqueCurEnd = Vector3.zero;
    //摄像机机位
    private Vector3 CameraMovePosition = Vector3.zero;
    //注视向攻击点
    private Vector3 CameraLookPositionFight = new Vector3(0f, 0.4f, 0.7f);
    //结束注视点
    private Vector3 CameraLookPositionEnd = new Vector3(0f, 0.5f, -0.6f);
    //必修技一注视点
    private Vector3 CameraLookPositionSk1 = new Vector3(0f, 0.5f, 0.2f);
    //必修技二注视点
    private Vector3 CameraLookPositionSk2 = new Vector3(0f, 0.5f, 0.4f);

    /// <summary>
    /// SmoothDamp velocity shared by all four update methods, so switching modes carries on the
    /// current motion instead of starting from rest.
    /// </summary>
    private Vector3 CameraNowVelocity = Vector3.zero;
    /// <summary>
    /// Each update path sets this before using it, so the initial 1 is only a placeholder until the
    /// first frame.
    /// </summary>
    private float CameraSmoothTime = 1f;
    /// <summary>
    /// Seconds spent in the idle fight shot; at 3 the idle offset is rerolled. Taking a specific
    /// shot resets it.
    /// </summary>
    private float RandomCamTime = 0;

    /// <summary>
    /// When false, fight shots add CamPosOffPosition and CamLookAtOffPosition, and
    /// notifyUniqueSkill uses a different type mapping.
    /// </summary>
    private bool IsBackCamera;

    //摄像机
    private GameObject CameraObject;
    private SOLMEZA_PlayerProcess SelfProcess;
    /// <summary>
    /// Zero disables LateUpdate entirely; updateFallCamera compares it with
    /// SOLMEZA_GameProcess.FallPlayer.
    /// </summary>
    private int SelfId = 0;

    /// <summary>
    /// The process must be a SOLMEZA_PlayerProcess. Any other MonoBehaviour makes the cast throw an
    /// InvalidCastException.
    /// </summary>
    public void initCamera(int id, GameObject obj, MonoBehaviour process)
    {
        // Call this before the first LateUpdate with a nonzero id, because every update path uses
        // CameraObject and the fight path also uses SelfProcess.
        SelfId = id;
        CameraObject = obj;
        SelfProcess = (SOLMEZA_PlayerProcess)process;
    }

    public Vector3 getShowCameraMoveStart()
    {
        // TransformPoint maps a local offset to world space through position, rotation and scale.
        // For example, with the character unrotated at (10,0,0) and unit scale, (-0.4,0.3,1.3)
        // becomes (9.6,0.3,1.3).
        return transform.TransformPoint(ShowCameraMoveStart);
    }

    public Vector3 getShowCameraMoveEnd()
    {
        return transform.TransformPoint(ShowCameraMoveEnd);
    }

    public Vector3 getShowCameraLookStart()
    {
        return transform.TransformPoint(ShowCameraLookStart);
    }

    public Vector3 getShowCameraLookEnd()
    {
        return transform.TransformPoint(ShowCameraLookEnd);
    }

    public Vector3 getWinCameraMoveStart()
    {
        return transform.TransformPoint(WinCameraMoveStart);
    }

    public Vector3 getWinCameraMoveEnd()
    {
        return transform.TransformPoint(WinCameraMoveEnd);
    }

    public Vector3 getWinCameraLookStart()
    {
        return transform.TransformPoint(WinCameraLookStart);
    }

    public Vector3 getWinCameraLookEnd()
    {
        return transform.TransformPoint(WinCameraLookEnd);
    }

    /// <summary>
    /// Stores world points at call time, so later movement of the character does not shift this
    /// shot. With the back camera, type 0 uses table 0, type 1 table 1, and any other value table
    /// 2. Otherwise types 2 and 3 use table 3, and any other value uses table 1.
    /// </summary>
    public void notifyUniqueSkill(int type)
    {
        if(IsBackCamera)
        {
            if (type == 0)
            {
                UniqueCurStart = transform.TransformPoint(UniquePositionStart0);
                UniqueCurEnd = transform.TransformPoint(UniquePositionEnd0);
            }
            else if(type == 1)
            {
                UniqueCurStart = transform.TransformPoint(UniquePositionStart1);
                UniqueCurEnd = transform.TransformPoint(UniquePositionEnd1);
            }
            else
            {
                UniqueCurStart = transform.TransformPoint(UniquePositionStart2);
                UniqueCurEnd = transform.TransformPoint(UniquePositionEnd2);
            }
        }
        else
        {
            if(type == 2 || type == 3)
            {
                UniqueCurStart = transform.TransformPoint(UniquePositionStart3);
                UniqueCurEnd = transform.TransformPoint(UniquePositionEnd3);
            }
            else
            {
                UniqueCurStart = transform.TransformPoint(UniquePositionStart1);
                UniqueCurEnd = transform.TransformPoint(UniquePositionEnd1);
            }
        }
    }

    /// <summary>
    /// Game steps not listed below leave the camera where it was last placed.
    /// </summary>
    private void LateUpdate()
    {
        if(SelfId == 0)
            return;
        if(SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.ReadyWait || SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.ReadyCount)
        {
            updateStartCamera();
        }
        else if(SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.FightWait || SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.Fight ||
                SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.LeaveWait || SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.StandUp)
        {
            updateFightCamera();
        }
        else if(SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.Leave || SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.Rest)
        {
            updateEndCamera();
        }
        else if(SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.Fall || SOLMEZA_GameProcess.GameStep == SOLMEZA_GameState.FallCount)
        {
            updateFallCamera();
        }
    }

    /// <summary>
    /// Chooses one specific shot from the action state. A zero changePosition means no shot was
    /// chosen and leads to the drifting idle shot. The result is then shifted for the non-back view
    /// and eased toward.
    /// </summary>
    private void updateFightCamera()
    {
        //计算镜头注视点
        Vector3 lookPosition = CameraLookPositionFight;
        if (!IsBackCamera)
        {
            lookPosition += CamLookAtOffPosition;
        }
        Vector3 changePosition = Vector3.zero;
        //当前角色进攻
        if(SelfProcess.getActionType() == (int)eActionStatus.ATTACK)
        {
            //角色为必修绝技
            if(SelfProcess.isUniqueSkillAttack())
            {
                //角色必修技的注视点
                if(SelfProcess.isBaseUniqueSkillAttack()) {
                    // These replace lookPosition outright, so the non-back look offset added above
                    // does not apply during unique skills.
                    lookPosition = CameraLookPositionSk1;
                } else {
                    lookPosition = CameraLookPositionSk2;
                }
                //获取必修技的摄像机机位
                if(SelfProcess.getActionStep() == 0)
                {
                    changePosition = UniqueCurStart;
                    CameraSmoothTime = 1.5f;
                }
                else
                {
                    changePosition = UniqueCurEnd;
                    CameraSmoothTime = 0.45f;
                }
            }
            else
            {
                //非必修技 = 计算摄像机机位
                if(SelfProcess.getAttackResult() == 1 || SelfProcess.getAttackResult() == 3)
                {
                    RandomCamTime = 0;
                    //摄像机机位
                    CameraSmoothTime = 0.4f;
                    if (SelfProcess.getAttackPart() == (int)eAttackPart.HEAD)
                    {
                        changePosition = transform.TransformPoint(CameraMovePosition1);
                    }
                    else if (SelfProcess.getAttackPart() == (int)eAttackPart.BODY)
                    {
                        changePosition = transform.TransformPoint(CameraMovePosition2);
                    }
                    else if (SelfProcess.getAttackPart() == (int)eAttackPart.HALF_HEAD)
                    {
                        changePosition = transform.TransformPoint(CameraMovePosition3);
                    }
                    else if (SelfProcess.getAttackPart() == (int)eAttackPart.HALF_BODY)
                    {
                        changePosition = transform.TransformPoint(CameraMovePosition4);
                    }
                }
            }
        }
        else if(SelfProcess.getActionType() == (int)eActionStatus.INJURE)
        {
            //角色为必修绝技受注
            if(SelfProcess.isUniqueInjure())
            {
                CameraSmoothTime = 0.8f;
                changePosition = transform.TransformPoint(UniqueInjurePosition);
            }
            else
            {
                //角色为技能受注-分部位
                if (SelfProcess.getNowActionName() == "LeftTurnHead")
                {
                    CameraSmoothTime = 0.3f;
                    changePosition = transform.TransformPoint(InjureLeftPosition);
                }
                else if (SelfProcess.getNowActionName() == "RightTurnHead")
                {
                    CameraSmoothTime = 0.3f;
                    changePosition = transform.TransformPoint(InjureRightPosition);
                }
                else if (SelfProcess.getNowActionName() == "Stoop")
                {
                    CameraSmoothTime = 0.3f;
                    changePosition = transform.TransformPoint(InjureMidPosition);
                }
            }
        }
        //计算摄像机机位
        if(changePosition == Vector3.zero)
        {
            CameraSmoothTime = 0.5f;
            RandomCamTime += Time.deltaTime;
            if(RandomCamTime >= 3f)
            {
                RandomCamTime = 0;
                // Every 3 s of idle, the offset is rerolled: x in -0.1..0.1, y in 0.8..1, and z
                // between -1 and -0.8.
                CameraMovePosition0.x = UnityEngine.Random.Range(-0.1f, 0.1f);
                CameraMovePosition0.y = UnityEngine.Random.Range(0.8f, 1f);
                CameraMovePosition0.z = UnityEngine.Random.Range(-0.8f, -1f);
            }
            // This is recomputed every frame from the local offset, so the idle shot keeps
            // tracking the character as it moves.
            CameraMovePosition = transform.TransformPoint(CameraMovePosition0);
        }
        else
        {
            RandomCamTime = 0;
            CameraMovePosition = changePosition;
        }
        //将摄像机位置转换成相对坐标
        if(!IsBackCamera)
        {
            // The offset is added in local space (world to local, add, back to world), so it turns
            // with the character. For example, the idle (0,0.9,-0.9) plus (0.6,-0.1,0.6) gives
            // local (0.6,0.8,-0.3).
            Vector3 offsetPosition = transform.InverseTransformPoint(CameraMovePosition);
            offsetPosition += CamPosOffPosition;
            CameraMovePosition = transform.TransformPoint(offsetPosition);
        }
        //设置摄像机坐标
        CameraObject.transform.position = Vector3.SmoothDamp(CameraObject.transform.position, CameraMovePosition, ref CameraNowVelocity, CameraSmoothTime);
        //摄像机始终看向角色面部
        Quaternion rotateTo = Quaternion.LookRotation(transform.TransformPoint(lookPosition) - CameraObject.transform.position);
        // The Slerp factor is deltaTime×5, about 0.083 at 60 fps, so the camera closes a share of
        // the remaining angle each frame. Slerp clamps the factor at 1 for frames longer than 0.2
        // s.
        CameraObject.transform.rotation = Quaternion.Slerp(CameraObject.transform.rotation, rotateTo, (Time.deltaTime * 5));
    }

    /// <summary>
    /// A coroutine to pass to StartCoroutine. Each swing is one full sine period in scaled time
    /// (timer past 2π), after which the amplitude halves and the count drops. For example, number
    /// 3, dis 0.1 and speed 20 give swings of about 0.31 s each at 0.1, 0.05 and 0.025. number 0
    /// ends at once, and a type other than 0 or 1 moves nothing but still counts swings.
    /// </summary>
    public IEnumerator cameraShake(int type, int number, float dis, float speed)
    {
        //受击开始时间
        //记录开始时间
        float hitTime = Time.time;
        //震动次数
        int shakeNum = number;
        //震动大小
        float shakeDistance = dis;
        //close to original position
        Vector3 orignalPosition = CameraObject.transform.position;
        // Only the shaken axis is pinned to the original position plus the sine term; the other
        // two axes are read back each frame, so other movement on them is kept.
        while(shakeNum != 0)
        {
            //快慢
            float timer = (Time.time - hitTime) * speed;
            if(type == 0)
            {
                //左右摇
                CameraObject.transform.position = new Vector3(
                        orignalPosition.x + Mathf.Sin(timer) * shakeDistance,
                                CameraObject.transform.position.y,
                                        CameraObject.transform.position.z);
            }
            else if(type == 1) {
                //上下摇
                CameraObject.transform.position = new Vector3(
                        CameraObject.transform.position.x,
                                orignalPosition.y + Mathf.Sin(timer) * shakeDistance,
                                        CameraObject.transform.position.z);
            }

            //一个摇动完成后减少摇动幅度
            if(timer > (Mathf.PI * 2))
            {
                //开始新的一轮震动动画
                hitTime = Time.time;
                // Halving per swing makes each shake fade out.
                shakeDistance *= 0.5f;
                shakeNum--;
            }
            // Yielding 0 waits one frame, like yield return null.
            yield return 0;
        }
    }

    /// <summary>
    /// The fallen player gets a low, close shot; the other player gets a high side view. Both use
    /// inline offsets, a slow 1.8 s ease, and a rotation rate of 3.
    /// </summary>
    private void updateFallCamera()
    {
        CameraSmoothTime = 1.8f;
        Vector3 lookPosition = Vector3.zero;
        if(SOLMEZA_GameProcess.FallPlayer == SelfId) {
            CameraMovePosition = transform.TransformPoint(new Vector3(-0.1f, 0.2f, -1.1f));
            lookPosition = new Vector3(0f, 0.4f, 0.2f);
        } else {
            CameraMovePosition = transform.TransformPoint(new Vector3(1.3f, 1.3f, -0.6f));
            lookPosition = new Vector3(-0.2f, 0.4f, 1f);
        }

        CameraObject.transform.position = Vector3.SmoothDamp(
            CameraObject.transform.position, CameraMovePosition, ref CameraNowVelocity, CameraSmoothTime);
        Quaternion rotateTo = Quaternion.LookRotation(transform.TransformPoint(lookPosition)
            - CameraObject.transform.position);
        CameraObject.transform.rotation = Quaternion.Slerp(CameraObject.transform.rotation,
            rotateTo, (Time.deltaTime * 3));
    }

    /// <summary>
    /// Before the fight, the camera eases over 1.4 s to the high rear start point while facing the
    /// fight look point.
    /// </summary>
    private void updateStartCamera()
    {
        CameraSmoothTime = 1.4f;
        CameraMovePosition = transform.TransformPoint(CameraMovePosition5);
        CameraObject.transform.position = Vector3.SmoothDamp(
            CameraObject.transform.position, CameraMovePosition, ref CameraNowVelocity, CameraSmoothTime);
        Quaternion rotateTo = Quaternion.LookRotation(transform.TransformPoint(CameraLookPositionFight)
            - CameraObject.transform.position);
        CameraObject.transform.rotation = Quaternion.Slerp(CameraObject.transform.rotation,
            rotateTo, (Time.deltaTime * 4));
    }

    /// <summary>
    /// After leaving, the camera moves to the front-right point (1,0.9,1) and looks back toward
    /// (0,0.5,-0.6) behind the character.
    /// </summary>
    private void updateEndCamera()
    {
        CameraSmoothTime = 1f;
        CameraMovePosition = transform.TransformPoint(CameraMovePosition6);
        CameraObject.transform.position = Vector3.SmoothDamp(
            CameraObject.transform.position, CameraMovePosition, ref CameraNowVelocity, CameraSmoothTime);
        Quaternion rotateTo = Quaternion.LookRotation(transform.TransformPoint(CameraLookPositionEnd)
            - CameraObject.transform.position);
        CameraObject.transform.rotation = Quaternion.Slerp(CameraObject.transform.rotation,
            rotateTo, (Time.deltaTime * 4));
    }
}
