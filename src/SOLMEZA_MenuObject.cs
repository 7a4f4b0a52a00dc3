/*
 * Lets one menu item change how it is drawn. setState shows or hides the renderer, swaps in the
 * active, inactive or disabled material (the whole array when list mode is on), or applies a
 * chosen texture. setMaterialList and setTexture only store a choice, so they must be called
 * before setState for that choice to apply. Once a menu process is set, hovering the mouse sends
 * it moveToMenu with this object.
 */
using UnityEngine;

public class SOLMEZA_MenuObject : MonoBehaviour
{
    public Material materialActive;

    public Material materialDisActive;

    public Material materialDisEnable;

    public Material[] materialActiveList;

    public Material[] materialDisActiveList;

    public Material[] materialDisEnableList;

    public Texture[] textureList;

    private int textureIndex;

    private bool materialList;

    private MonoBehaviour menuProcess;

    void setMaterialList(bool list)
    {
        this.materialList = list;
    }

    void setTexture(int index)
    {
        this.textureIndex = index;
    }

    void setState(SOLMEZA_MenuState state)
    {
        switch (state)
        {
            case SOLMEZA_MenuState.Render:

                this.renderer.enabled = true;

                break;

            case SOLMEZA_MenuState.NoRender:

                this.renderer.enabled = false;

                break;

            case SOLMEZA_MenuState.Active:
            // ShowSelect shares the active look.
            case SOLMEZA_MenuState.ShowSelect:

                if(this.materialList) {
                    this.renderer.materials = this.materialActiveList;
                }else {
                    this.renderer.material = this.materialActive;
                }

                break;

            case SOLMEZA_MenuState.DisActive:
            // HideSelect shares the inactive look.
            case SOLMEZA_MenuState.HideSelect:

                if(this.materialList) {
                    this.renderer.materials = this.materialDisActiveList;
                }else {
                    this.renderer.material = this.materialDisActive;
                }

                break;

            case SOLMEZA_MenuState.DisEnable:

                if(this.materialList) {
                    this.renderer.materials = this.materialDisEnableList;
                }else {
                    this.renderer.material = this.materialDisEnable;
                }

                break;

            case SOLMEZA_MenuState.TextureIndex:

                // Uses the index from the last setTexture call, or 0 if there was none; the index
                // must lie within textureList.
                this.renderer.material.mainTexture = this.textureList[this.textureIndex];

                break;
        }
    }

    void setMenuProcess(MonoBehaviour mono)
    {
        this.menuProcess = mono;
    }

    void OnMouseEnter()
    {
        // Nothing is sent until setMenuProcess has been given a component.
        if (this.menuProcess) 
        {
            // The receiver gets this item's GameObject, so it can tell which entry was hovered.
            this.menuProcess.SendMessage("moveToMenu", this.gameObject);
        }
    }
}
