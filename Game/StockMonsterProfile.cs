/*
 * Holds one monster's stats and sort keys, and orders profiles by a comparer chosen at runtime;
 * the second class is a plain carrier of team data. Before sorting, each profile needs a comparer
 * set through SetCompareValueGetter, because CompareTo calls it unchecked. Ties then fall back to
 * the id key, so profiles with equal values still get a fixed order.
 */
using UnityEngine;

public class StockMonsterProfile : System.IComparable {
	public delegate int ProfileComparer(StockMonsterProfile other);

	public StockMonsterSortData sortData;

	/// <summary>
	/// Static, so one category is shared by every profile; the shown code only reads and writes it
	/// through sortCategoryProperty.
	/// </summary>
	static private TeamInfomation.SortCategory sortCategory;

	private ProfileComparer CompareProfile;

	/// <summary>
	/// Used by non-generic sorts through IComparable, and it uses the comparer stored on this
	/// instance, not the other one's.
	/// </summary>
	int System.IComparable.CompareTo(object o) {
		var specifiedProfile = o as StockMonsterProfile;

		int compareResult = CompareProfile(specifiedProfile);

		// A zero from the chosen key is broken by sortById, for example two profiles with equal hp
		// are then ordered by their id keys.
		if (compareResult == 0) {
			compareResult = this.CompareProfileSortById(specifiedProfile);
		}

		return compareResult;
	}

	public int monsterId {
		get { return sortData.monsterId; }
		set { sortData.monsterId = value; }
	}
	public int teamId { get; set; }
	public bool isBelongTeam { get; set; }
	public string name { get; set; }
	public string popularName { get; set; }
	public string tribeName { get; set; }
	public string groupName { get; set; }
	
	public int hp  { get; set; }
	public int mp  { get; set; }
	public int attack { get; set; }
	public int defence { get; set; }
	public int speed { get; set; }

	static public TeamInfomation.SortCategory sortCategoryProperty {
		get { return sortCategory; }
		set { sortCategory = value; }
	}

	public void SetCompareValueGetter(ProfileComparer compareProfile) {
		this.CompareProfile = compareProfile;
	}

	/// <summary>
	/// Team id is the only key passed as ascending; every other key here sorts descending.
	/// </summary>
	public int CompareProfileSortByTeamId(StockMonsterProfile other) {
		return CompareValue(this.teamId, other.teamId, true);
	}
	public int CompareProfileSortByHp(StockMonsterProfile other) {
		return CompareValue(this.hp, other.hp);
	}
	public int CompareProfileSortByMp(StockMonsterProfile other) {
		return CompareValue(this.mp, other.mp);
	}
	public int CompareProfileSortByAttack(StockMonsterProfile other) {
		return CompareValue(this.attack, other.attack);
	}
	public int CompareProfileSortByDefence(StockMonsterProfile other) {
		return CompareValue(this.defence, other.defence);
	}
	public int CompareProfileSortBySpeed(StockMonsterProfile other) {
		return CompareValue(this.speed, other.speed);
	}
	public int CompareProfileSortByName(StockMonsterProfile other) {
		return CompareValue(this.sortData.sortByName, other.sortData.sortByName);
	}
	public int CompareProfileSortById(StockMonsterProfile other) {
		return CompareValue(this.sortData.sortById, other.sortData.sortById);
	}
	public int CompareProfileSortByGroup(StockMonsterProfile other) {
		return CompareValue(this.sortData.sortByGroup, other.sortData.sortByGroup);
	}
	/// <summary>
	/// 比較値渡しソート　降／昇順
	/// </summary>
	private int CompareValue(int val1, int val2, bool is_ascending = false) {
		int ret_val = 0;
		if(val1 > val2) {
			ret_val = -1;
		} else if (val2 > val1) {
			ret_val = 1;
		}

		return is_ascending ? -ret_val : ret_val;
	}
}

public class MonsterTeamProfile {
	public int    teamId;
	public string teamName;
	public string teamTitle;
	public string battleLoadRank;
	public string specialWeapon;
	public int    numOfBattleTurn;
	public int    numOfBattleCall;
	public int    firstMonsterId;
	public int    secondMonsterId;
	public int    thirdMonsterId;
}
