/*
 * Orders recipe entries by the sort ID of each recipe's result item. The static SortType chooses
 * the key column: 0 for READ and 2 for TRADITION. Any other SortType leaves both keys at 0, so all
 * entries compare as equal.
 */
using System;
using UnityEngine;
using static item_collection;

public class AlchemyPotRecipeComparable : System.IComparable
{
    public int recipe_index;
                
    int System.IComparable.CompareTo( object o )
    {
        // o must be another AlchemyPotRecipeComparable; any other type gives null here.
        AlchemyPotRecipeComparable ali_mt = o as AlchemyPotRecipeComparable;
        int idxAliLeft  = this.recipe_index;
        int idxAliRight = ali_mt.recipe_index;
        
        DQ_RECIPE_INFO leftRec = RecipeCmd._get_defrecipe_index( idxAliLeft  );
        DQ_RECIPE_INFO rightRec = RecipeCmd._get_defrecipe_index( idxAliRight );
        int cell1 = 0;
        int cell2 = 0;

        if( SortType == C_LISTMENU.MSORT.READ ) {
            cell1 = itemdata.GetItemSeitonID( leftRec.item , 0 );
            cell2 = itemdata.GetItemSeitonID( rightRec.item , 0 );
        } else if( SortType == C_LISTMENU.MSORT.TRADITION ){
            cell1 = itemdata.GetItemSeitonID( leftRec.item , 2 );
            cell2 = itemdata.GetItemSeitonID( rightRec.item , 2 );
        }
        
        if( cell1 > cell2 ) return( 1 );
        if( cell1 < cell2 ) return( -1 );
        return( 0 );
    }

    public static C_LISTMENU.MSORT SortType
    {
      get; set;
    }
};
