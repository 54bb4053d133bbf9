namespace bact
{
	//コード
	public enum CODE : short
	{
		/// <summary>
		/// _END is 0, so a zero-filled code buffer decodes as _END. Values follow declaration
		/// order, so inserting a member renumbers every later opcode.
		/// </summary>
		_END,
		_LOAD,
		_ADDR,
		_PUSH,
		_POP,
		_ASGN,
		_ADD,
		_SUB,
		_MUL,
		_DIV,
		_MOD,
		_INVT,
		_ITOF,
		_FTOI,
		_CMP,
		_RET,
		_JMP,
		_FJMP,
		_TJMP,
		_CALL,
		_PRNT,
		_EXT,
		_LABEL,
		_SUSPEND,
		_AND_,
		_OR,
		_NOT,
		_EXIT,
		_SKIP_POINT,
		_SIN,
		_COS,
		_EXT_CALL,
		// Intermediate codes emitted by Lex; assemble turns each into the VM code above before
		// the program is written out, so ExecuteCode never meets them.
		NONE,
		LABEL,
		BRA,
		OPBRA,
		CLBRA,
		CMP,
		LDC,
		CHG,
		CASTF,
		CASTI,
		_NOT_,
		_DROP,
	} ;

	//スタックデータ
	public struct STACKDATA
	{
		/// <summary>
		/// type names which field of data holds the value, and the struct carries all four fields.
		/// </summary>
		public TYPE  type;
		public STACKDATA_INTERNAL  data;
	} ;
	//スタックデータ内部構造


	public struct STACKDATA_INTERNAL
	{
		public int integer;
		public float fraction;
		public string str;
		public BytePtr ptr;
	} ;

	//変数の型
	public enum TYPE
	{
		INT,
		FLOAT,
		STR,
		PTR,
	} ;

	public enum TOKEN : short
	{
		IDENT,
		CONST,
		CONSTF,
		STRING,
		LOCALVAR,
		FUNC,
		DEF,
		PROGRAM,
		BEGIN,
		END,
		EXT,
		SUSPEND,
		VAR,
		FVAR,
		IF,
		THEN,
		ELSE,
		WHILE,
		DO,
		BREAK,
		CONTINUE,
		PRINT,
		RETURN,
		FLOAT,
		INT,
		PLUS,
		MINUS,
		STAR,
		SLASH,
		PERC,
		LPAR,
		RPAR,
		LBRACK,
		RBRACK,
		COMMA,
		SEMICOLON,
		EQUAL,
		AND,
		ANDAND,
		OROR,
		EQEQ,
		NOTEQ,
		LT,
		LE,
		GT,
		GE,
		NOT,
		OR,
		DOLLAR,
		CONST_EXPR,
		PLUSEQ,
		MINUSEQ,
		STAREQ,
		SLASHEQ,
		EXIT,
		SKIP_POINT,
		SIN,
		COS,
		LBRACE,
		RBRACE,
		GLOBALVAR,
		EXT_CALL,
		LEX_EOF,
	} ;
}
