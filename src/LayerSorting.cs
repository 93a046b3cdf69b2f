/*
 * At Awake, gives each listed sprite a sorting order computed by GlobalUtils.CalculateOrderInLayer
 * from the base transform's y and the step, start and bonus settings. It can also move the sprites
 * to a named sorting layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class LayerSorting : MonoBehaviour
{
    public List<tk2dSprite> list_sprites;
    public Transform trans_transformBase;

    public bool b_setLayer;
    public string str_layer;

    public int i_layerBonus;
    public int i_multiplyBonus = 1;

    public bool b_inverseValue;

    public float f_layerStep = 0.01f;
    public float f_startPositionBase = 0.05f;


    void Awake()
    {
        foreach (tk2dSprite sprite in this.list_sprites)
        {
            // The arguments depend only on the base transform, so every sprite in the list gets
            // the same order.
            sprite.SortingOrder = GlobalUtils.CalculateOrderInLayer(null, this.trans_transformBase.position.y, this.f_startPositionBase, this.f_layerStep, this.i_multiplyBonus, this.i_layerBonus, b_inverseValue);

            if (this.b_setLayer && !string.IsNullOrEmpty(this.str_layer))
            {
                sprite.renderer.sortingLayerName = this.str_layer;
            }
        }
    }

  
}
