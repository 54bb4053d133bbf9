/*
 * Turns bag entries that hold recipe items into list rows and draws them. SetListDataOne reads a
 * bag entry through the supplied getter and resolves it with RecipeCmd._get_recipe_info. It stores
 * the returned recipe index as item_no and keeps the owned item number in optValue.
 * SetUIRadioButtonFromListDataOne resolves the recipe again from optValue to set the row's name,
 * color, icon and double-tap sound state. SearchItemInList finds a row by item_no.
 */
using System;
using UnityEngine;
using static item_collection;

//**********************************************************
//　錬金DataList
//**********************************************************
/// <summary>
/// リストページ作成処理へのデリゲートを含む処理
/// 
/// アイテム情報を使用してリスト化するための処理とデータを取るための処理
/// </summary>
public class AlchemyPotRecipeGetSetListPage : AbstractGetSetListPage
{
    /// <summary>
    /// Source array set by SetItemData. GetBagItemData and GetPersonItemData index it directly
    /// without range checks.
    /// </summary>
    private PARTYBAG_USER_ITEM_DATA[] pItemBuf;
    
    /// <summary>
    /// アイテム欄をセットする。
    /// </summary>
    public void SetItemData( PARTYBAG_USER_ITEM_DATA[] orgBuf )
    {
        pItemBuf = orgBuf;
    }

    /// <summary>
    /// 袋のデータを取る。
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public PARTYBAG_USER_ITEM_DATA GetBagItemData( int index )
    {
        return( pItemBuf[index] );
    }
    
    /// <summary>
    /// Gets the person item data.
    /// </summary>
    /// <returns>The person item data.</returns>
    /// <param name="index">Index.</param>
    public object GetPersonItemData( int index )
    {
      return( pItemBuf[index] );
    }

    /// <summary>
    /// 指定した配列の1列から錬成素材のリスト情報を取る。
    /// アイテムを所持していない場合はfalse
    /// </summary>
    public override bool SetListDataOne( ListDataOne orginalDat, GetSourceData getDat, int getDatIndex, int currentIndex )
    {
        bool result = false;
        // Rows of any other type are rejected and the method returns false.
        AlchemyPotRecipeItemData listData = orginalDat as AlchemyPotRecipeItemData;
        
        if( null != listData )
        {
            PARTYBAG_USER_ITEM_DATA bagData = getDat( getDatIndex ) as PARTYBAG_USER_ITEM_DATA;
            Debug.Assert( bagData != null );
            
            // 理論上は、合成素材を持っている状態になってる筈。		エラーの可能性がある箇所 no.1
            // 錬金レシピ素材は、ユニークケースなので100本なくても問題ない。
            RENKIN_RECIPE_INFO recipe = new RENKIN_RECIPE_INFO();
            DQ_RECIPE_INFO defRecipe;
            int recipe_index = RecipeCmd._get_recipe_info(bagData.item_no, ref recipe, out defRecipe);
            // item_no holds the recipe index, and itemType is looked up from that index. optValue
            // keeps the bag's own item number, and optIndex keeps the list position.
            listData.item_no = recipe_index;
            listData.itemType = itemdata.GetItemType( listData.item_no );
            // 存在アイテムインデックス
            listData.optValue = bagData.item_no;
            listData.optIndex = currentIndex;

            result = true;
        }
        
        return( result );
    }
    
    /// <summary>
    /// アクセサ代わりの仕組み
    /// </summary>
    public override bool SetListDataNone( ListDataOne orginalDat )
    {
        // Empty slots are reset through Init and always count as handled.
        orginalDat.Init();
        return( true );
    }
    
    /// <summary>
    /// UIオブジェクトにリスト情報を流し込む
    /// </summary>
    public override bool SetUIRadioButtonFromListDataOne(
            UIAreaItemPanelRadioButton setArea,
            ListItemTag listItemTag,
            ListPageOne dat,
            int dataIndex )
    {
        bool ret = false;
        // With no tag there is nothing to draw, so the method returns false.
        if( null == listItemTag ) {
            return( ret );
        }

        // 空判定用
        AlchemyPotRecipeItemData listOriginalData = null;
        if( null != dat )
        {
            listOriginalData = dat.GetData( dataIndex ) as AlchemyPotRecipeItemData;
        }
        // カーソルされているアイテムが変わったときの挙動を決める
        if( null != listOriginalData ) {
            // The row option and index arrays are updated only for rows that have data; empty rows
            // keep their earlier values.
            setArea.listItemsOpt[ dataIndex ] = listOriginalData.item_no;
            setArea.listItemsIndex[ dataIndex ] = listOriginalData.optIndex;
        }
        
        UILabel label = listItemTag.textList[ 0 ];
        UISprite sprite = listItemTag.spriteList[ 0 ];
        
        int item_no = 0;
        int real_item_no = 0;
        if( null != listOriginalData ) {
            item_no = listOriginalData.item_no;
            // 実際に所持しているアイテム番号
            real_item_no = listOriginalData.optValue;
        }
        // An item_no of 0 marks an empty row, which gets cleared text, a hidden icon and a
        // disabled row.
        if( item_no != 0 )
        {
            RENKIN_RECIPE_INFO recipe = new RENKIN_RECIPE_INFO();
            DQ_RECIPE_INFO defRecipe;
            // The recipe is resolved from the owned item number in optValue, not from the recipe
            // index.
            RecipeCmd._get_recipe_info(real_item_no, ref recipe, out defRecipe);

            String recipeResultName =  String.Empty;
			AlchemyPotUI.GetRecipeResultName( ref recipeResultName, defRecipe );
			Color recipeResultColor = Color.white;
			AlchemyPotUI.GetRecipeResultColor( ref recipeResultColor, defRecipe );
			
			// 0のところは全部白
			Color[] recipeMaterialColor = new Color[3];
			AlchemyPotUI.GetRecipeMaterialColor( recipeMaterialColor, defRecipe );
			
			// 今のレベルでは錬金できるのか
			bool enableAlchemyBelowVersion1 = AlchemyPotUI.GetAlchemyEnableBelowVersion1( defRecipe );
			// 素材が全部錬金出来るのか
			bool enableMaterial = true;
			
			// Material slots whose value is 0 are skipped. Any other slot whose color is not white
			// makes enableMaterial false. For example, materials {12, 0, 7} with colors white,
			// unused and gray give false.
			for( int matIdx = 0; matIdx < 3; matIdx ++ )
			{
			    // 空のセルは見逃す。
			    if( defRecipe.material[ matIdx ] == 0 ) continue;
			    
			    enableMaterial &= recipeMaterialColor[ matIdx ] == Color.white;
			}
			
			// 錬金出来ないならば
			if( !enableAlchemyBelowVersion1 || !enableMaterial )
			{
              // A row that cannot be made is grayed out, and its double-tap is set to the not-OK
              // state.
              recipeResultColor = Color.gray;
          		setArea.listItems[ dataIndex ].SetSeTwiceTap(
                    false,
                    SystemSeCall.SystemSeId.SY_OK,
                    SystemSeCall.SystemSeId.SY_NG );
			}
			else
			{
          		setArea.listItems[ dataIndex ].SetSeTwiceTap(
                  true,
                  SystemSeCall.SystemSeId.SY_OK,
                  SystemSeCall.SystemSeId.SY_NG );
			}
			
			label.text = recipeResultName;
			label.color = recipeResultColor;
            setArea.ListItemEnable( dataIndex, true );
            
            // アイコンイメージを取るように変更
            string iconName = ItemUtility.GetIconNameByItemNo( (short)item_no );
            sprite.spriteName   = iconName; // （ReferenceBufferにあった情報を参照させる。
            sprite.enabled = true;
        }
        else
        {
            label.text = string.Empty;
            sprite.enabled = false;
            setArea.ListItemEnable( dataIndex, false );
        }
        
        ret = true;
        return( ret );
    }
    /// <summary>
    /// コンパレータに因るソートが施されたデータポインタを作っているだけで、データを動かしてはいない。
    /// 故に、非常にリスキーである。
    /// 
    /// 探索する。
    /// </summary>
    public bool SearchItemInList( ref int existpage, ref int existindex, ListPageData dat, int itemID )
    {
        bool ret = false;
        int pageIndex = -1;
        int dataIndex = -1;
        // Stops scanning after the page that contains the match. With no match, both outputs are
        // -1 and false is returned. The comparison is against item_no, which is the recipe index.
        for( int i = 0; i < dat.totalPageNum && !ret; i++ ) {
            ListPageOne pageOne = dat.GetPage( i );
            for( int j = 0; j < pageOne.totalDataNum; j++ ) {
                AlchemyPotRecipeItemData data = pageOne.GetData( j ) as AlchemyPotRecipeItemData;
                if( null != data )
                {
                    if( data.item_no == itemID )
                    {
                        pageIndex = i;
                        dataIndex = j;
                        ret = true;
                        break;
                    }
                }
            }
        }
        existpage = pageIndex;
        existindex = dataIndex;
        return( ret );
    }
}
