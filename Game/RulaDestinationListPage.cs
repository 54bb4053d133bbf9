/*
 * Fills a paged list of Rula destinations and draws each entry into a radio button panel.
 * SetListDataOne copies a destination number from the getter delegate, such as
 * GetRulaDestinationData, into a ListRulaDestinationOne along with its list position.
 * SetUIRadioButtonFromListDataOne reads those entries back, records the number and position on the
 * panel, and shows a map title and icon only for positive numbers.
 */
using UnityEngine;
using System;

public class RulaDestinationListPage : AbstractGetSetListPage {
	
	public const int NumPerPage = 6;
	
	public object GetRulaDestinationData( int index ) {
		return MagicSpellUtility.GetRulaDestination( index );
	}
	
	public override bool SetListDataOne( ListDataOne orginalDat, GetSourceData getDat, int getDatIndex, int currentIndex ) {
		bool ret = false;
		// The getter must return a boxed int; anything else makes this cast throw.
		int get = (int)getDat( getDatIndex );
		var dat = orginalDat as ListRulaDestinationOne;
		if ( dat != null ) {
			dat.item_no = get;
			dat.optValue = 0;
			dat.optIndex = currentIndex;
			ret = true;
		}
		return ret;
	}
	
	public override bool SetListDataNone( ListDataOne orginalDat ) {
		orginalDat.Init();
		return true;
	}
	
	public override bool SetUIRadioButtonFromListDataOne( UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex ) {
		bool ret = false;
		if ( listItemTag == null ) return ret;
		var tLabel = listItemTag.textList[0];
		var tSprite = listItemTag.spriteList[0];
		ListRulaDestinationOne src = null;
		if ( dat != null ) {
			src = dat.GetData( dataIndex ) as ListRulaDestinationOne;
		}
		if ( src != null ) {
			setArea.listItemsOpt[ dataIndex ] = src.item_no;
			setArea.listItemsIndex[ dataIndex ] = src.optIndex;
			int get = src.item_no;
			// Zero or negative numbers mean no destination, so the slot is blanked and disabled.
			if ( get > 0 ) {
				tLabel.text = MagicSpellUtility.GetRulaMapTitle( get );
				tSprite.spriteName = MagicSpellUtility.GetLuraIconName( get );
				tSprite.enabled = true;
				setArea.ListItemEnable( dataIndex, true );
			} else {
				tLabel.text = String.Empty;
				tSprite.enabled = false;
				setArea.ListItemEnable( dataIndex, false );
			}
			ret = true;
		} else {
			tLabel.text = String.Empty;
			tSprite.enabled = false;
			setArea.ListItemEnable( dataIndex, false );
			ret = true;
		}
		return ret;
	}
}
