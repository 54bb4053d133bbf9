/*
 * An alchemy window that shows a single item icon, which can be moved and reskinned by item
 * number. PreCreate clears IgnoreRootTrs after the base setup. PostCreate hides the window with
 * SetActivity(false), so it starts inactive until something activates it.
 */
using System;
using UnityEngine;

public class AlchemyPotItem : AlchemyWindowBase
{
	//*********************************************************************
	// * public task
	//*********************************************************************
    public AlchemyPotItem()
    {
    }
	
    //**************************************************
    //**************************************************
    /// <summary>
    /// 初期化する。
    /// </summary>
    public override void Init( )
    {
    }
    /// <summary>
    /// AlchemyWindowBaseのPostCreateをコールする。
    /// </summary>
    protected override void PostCreate()
    {
      base.PostCreate();
      SetActivity( false );
    }
    /// <summary>
    /// 場所を動かす。
    /// </summary>
    public void UpdatePosition( Vector3 pos )
    {
      // Sets the world position, not the local one.
      this.gameObject.transform.position = pos;
    }
    //**************************************************
    /// <summary>
    /// AlchemyWindowBaseのPreCreateをコールする。
    /// </summary>
    protected override void PreCreate()
    {
      base.PreCreate();
      IgnoreRootTrs = false;
    }
    
    //*********************************************************************
    // * public function
    //*********************************************************************
    /// <summary>
    /// アイテムIDからImageを変更する。
    /// </summary>
    public void ChangeSprite( int item_no )
    {
      String spriteName = String.Empty;
      // Looks up the icon sprite for item_no and scales the prefab to 2.5 times the sprite's outer
      // size. For example, a 32x32 sprite gives a scale of 80x80.
      itemicon.GetIconSpriteName( ref spriteName, item_no );
      UISprite sprite = windowPrefabTag.GetComponent<UISprite>();
      sprite.spriteName = spriteName;

      Vector3 scale = Vector3.one;
      scale.x = (sprite.sprite.outer.width * 2.5f);
      scale.y = (sprite.sprite.outer.height * 2.5f);
      
      windowPrefabTag.gameObject.transform.localScale = scale;
    }
}
