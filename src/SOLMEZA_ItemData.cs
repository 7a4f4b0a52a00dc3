/*
 * Holds one item's editor-set ID, name, icon and integer stats, with no behavior.
 */
using UnityEngine;

public class SOLMEZA_ItemData : MonoBehaviour
{
    public int ID;

    public string NAME = string.Empty;

    public string ICON = string.Empty;

    public int HP;

    public int SP;

    public int AP;

    public int ATT;

    public int SPD;

    public int DOD;

    public int TIME;
}
