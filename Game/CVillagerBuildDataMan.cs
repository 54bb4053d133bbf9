/*
 * Holds a villager build pool count and one CCharacter2 reference.
 */
using UnityEngine;


//
//村人ビルド情報マネージャ
public class CVillagerBuildDataMan : CppClass {
	public int chara_data_num;		//ビルドプールの数
	public CCharacter2 chara_data;			//ビルドプール

	public CVillagerBuildDataMan() {
		
	}
}
