/*
 * Holds the tuning data for one character action: its animation, the keys and timing that trigger
 * it, attack kind, SP cost, play speed and the chances of defence, dodge, critical and special
 * effects. The _E fields are string copies of the editable numbers. initEidtValue fills them from
 * the numbers, and applyEditValue parses them back. Each string that parses replaces its number.
 * Each string is then rewritten from the resulting number, so bad input reverts to the last good
 * value.
 */
using UnityEngine;

public class SOLMEZA_PlayerAction : MonoBehaviour
{
    public string AnimName = string.Empty;
    public int ActionType;                                               //人物动作类型 
    public int ActionLayer;                                              //人物动作层次
    public string[] CtrlKeys = new string[0];                          //触发人物动作的按键 
    public int KeyCount = 10;                                               //触发人物动作所需的按键数目 
    public int MaxTime = 10;                                               //触发人物动作允许的最大时间 
    public int MinTime = 3;                                                //触发人物动作的最短时间 
    public int AttackType;                                               //人物攻击类型 
    public int AttackPart;                                                //人物攻击部位 
    public int AttackDir;                                                 //人物攻击方向 
    public string NextAction = string.Empty;                           //人物待机动作 
    public int ConsumeSP;                                                //人物牛魂消耗 
    public float PlaySpeed = 1f;                                                //人物播放速度 
    public float AttPer = 1;
    /// <summary>
    /// Default chances: 1/4 = 0.25 for defence, 0.35 for dodge and 1/20 = 0.05 for critical.
    /// </summary>
    public float DefPer = 1f / 4;                                           //防御概率 
    public float MissPer = 0.35f;                                             //闪避概率 
    public float BaoPer = 1f / 20;                                           //暴击概率 
    public float PoPer;                                                //特殊概率
    public int Special = 0;
    public string SoundName = string.Empty;                            //人物动作声音

    //--- 编辑数据 ---//
    public string PlaySpeed_E = string.Empty;                          //人物播放速度 
    public string ConsumeSP_E = string.Empty;                          //人物牛魂消耗 
    public string AttPer_E = string.Empty;
    public string DefPer_E = string.Empty;                             //防御几率 
    public string MissPer_E = string.Empty;                            //闪避几率 
    public string PoPer_E = string.Empty;                           //特殊几率 
    public string BaoPer_E = string.Empty;                             //暴击几率  
    public string Special_E = string.Empty;                            //特殊参数 
    /// <summary>
    /// Call this before editing so the strings match the current numbers. ToString here and
    /// TryParse in applyEditValue both use the current culture.
    /// </summary>
    public void initEidtValue()
    {
        this.PlaySpeed_E = PlaySpeed.ToString();

        this.ConsumeSP_E = ConsumeSP.ToString();

        this.AttPer_E = AttPer.ToString();

        this.DefPer_E = DefPer.ToString();

        this.MissPer_E = MissPer.ToString();

        this.PoPer_E = PoPer.ToString();

        this.BaoPer_E = BaoPer.ToString();

        this.Special_E = Special.ToString();
    }

    public void applyEditValue()
    {
        // The two scratch values are shared by every field. When a parse fails, the assignment is
        // skipped and the field keeps its value. No range is checked, so a chance above 1 or a
        // negative speed is accepted.
        float floatChange = 0f; int intChange = 0;

        // Example: PlaySpeed_E "abc" fails, so PlaySpeed stays 1 and the string is reset to "1";
        // "1.5" sets 1.5.
        if (float.TryParse(this.PlaySpeed_E, out floatChange))
        {
            this.PlaySpeed = floatChange;
        }this.PlaySpeed_E = this.PlaySpeed.ToString();

        // Integer fields reject decimals: ConsumeSP_E "2.5" fails and is reset to the old number.
        if (int.TryParse(this.ConsumeSP_E, out intChange))
        {
            this.ConsumeSP = intChange;
        }this.ConsumeSP_E = this.ConsumeSP.ToString();

        if (float.TryParse(this.AttPer_E, out floatChange))
        {
            this.AttPer = floatChange;
        }this.AttPer_E = this.AttPer.ToString();

        if (float.TryParse(this.DefPer_E, out floatChange))
        {
            this.DefPer = floatChange;
        }this.DefPer_E = this.DefPer.ToString();

        if (float.TryParse(this.MissPer_E, out floatChange))
        {
            this.MissPer = floatChange;
        }this.MissPer_E = this.MissPer.ToString();

        if (float.TryParse(this.PoPer_E, out floatChange))
        {
            this.PoPer = floatChange;
        }this.PoPer_E = this.PoPer.ToString();

        if (float.TryParse(this.BaoPer_E, out floatChange))
        {
            this.BaoPer = floatChange;
        }this.BaoPer_E = this.BaoPer.ToString();

        if (int.TryParse(this.Special_E, out intChange))
        {
            this.Special = intChange;
        }this.Special_E = this.Special.ToString();
    }
}
