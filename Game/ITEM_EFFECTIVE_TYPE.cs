public enum ITEM_EFFECTIVE_TYPE { 
	/// <summary>
	/// The explicit values from 0 to 9 must stay fixed because they match stored data.
	/// </summary>
	ITEM_EFFECTIVE_NONE =0,			// {0x00} |  -                   |0:なし.
	ITEM_EFFECTIVE_POWER =1,		// {0x01} |力                     |1:ちから.
	ITEM_EFFECTIVE_SPEED =2,		// {0x02} |速さ                   |2:すばやさ.
	ITEM_EFFECTIVE_STAMINA =3,		// {0x03} |体力                   |3:たいりょく.
	ITEM_EFFECTIVE_IQ =4,			// {0x04} |知力                   |4:ちりょく.
	ITEM_EFFECTIVE_ATTACK =5,		// {0x05} |攻撃                   |5:こうげき.
	ITEM_EFFECTIVE_DEFENCE =6,		// {0x06} |防御                   |6:ぼうぎょ.
	ITEM_EFFECTIVE_LUCK =7,			// {0x07} |運                     |7:うん.
	ITEM_EFFECTIVE_MAXHP =8,		// {0x08} |最大ＨＰ               |8:さいだいＨＰ.
	ITEM_EFFECTIVE_MAXMP =9,		// {0x09} |最大ＭＰ               |9:さいだいＭＰ.
};
