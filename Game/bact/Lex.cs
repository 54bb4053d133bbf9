/*
 * Compiles a small script language into VM code: a character reader turns the source into tokens,
 * a recursive-descent parser walks statements and expressions and appends intermediate codes to a
 * fixed array, and an assembler pass rewrites those codes into VM opcodes in place before they are
 * stored to the output buffer. The parser keeps exactly one token of lookahead in m_type: each
 * parse routine returns with m_type holding the first token after what it consumed. The lexer
 * keeps one pushed-back character (m_unget) and one pushed-back token (m_lex_unget). StartCompile
 * must load the keyword and external-call table before Compile, and EndCompile clears it.
 */
using Debug = cpp.Debug;
using UnityEngine;
using System;

namespace bact
{
	public class Lex
	{
		///////////////////////////////////////////////////////////
		// フィールド
		///////////////////////////////////////////////////////////
		protected bool compile_error;

		// src
		protected string m_top_ptr;
		protected string m_now_ptr;

		// lex
		protected HashTableMan	Hash = new HashTableMan(); //!< ハッシュテーブル

		/// <summary>
		/// When set, the next getlex returns at once and leaves m_type, m_data and m_detail as they
		/// were, so the same token is read again.
		/// </summary>
		protected bool	m_lex_unget;		//!< 字句解析のトークンバックフラグ
		/// <summary>
		/// Holds only one character; each ungetchr is followed by a getchr before the next
		/// ungetchr, so one slot is enough.
		/// </summary>
		protected bool	m_unget;			//!< 字句解析の文字のバックフラグ
		protected int	m_unget_chr;		//!< 字句解析の、戻された文字
		protected bool	m_mbyte_chr;		//!< マルチバイトフラグ
		
		protected TOKEN	m_type;				//!< トークン
		protected bool	m_is_ident;			//!< identに変更されたか。DOLLARのチェックに使う
        protected DETAIL_DATA m_detail;
		/// <summary>
		/// Payload found with the last keyword lookup; for an external-call name this is the call
		/// number that ext_call emits.
		/// </summary>
		protected EXC_E  m_data;			//!< カスタムパラメータ
		
		/// <summary>
		/// Next label number; reset by Clear, so each compile starts labels at 0.
		/// </summary>
		protected int	m_labelnum;		//!< ラベル番号

		// 中間コード保存
        protected vmcode_t[] m_code_top;
        protected int m_code_cnt;
        protected int m_code_max;

		// 文字列ワーク
		protected BytePtr m_str_work;
		protected int m_str_work_size;
		protected int m_str_work_ptr;

		///////////////////////////////////////////////////////////
		// 関数
		///////////////////////////////////////////////////////////
		// 本体
		public Lex()
		{
			Clear();
		}

		public void Release()
		{
			Clear();
			Hash.remove_all();

			m_code_top = null;

			m_str_work = BytePtr.Null;
		}

		public void StartCompile(EXT_CALL_NAME[]	call_name)
		{
			// Keywords are found through this table in lex_ident, so Compile only recognises if,
			// then, else, exit and the call names after this runs.
			Hash.add_hashtable();			/// ローカル変数用ハッシュの作成
			
			// ハッシュを作成
			Hash.hash_store("float",TOKEN.FLOAT, EXC_E.EXC_NONE);
			Hash.hash_store("int",TOKEN.INT, EXC_E.EXC_NONE);
			Hash.hash_store("if",TOKEN.IF, EXC_E.EXC_NONE);
			Hash.hash_store("then", TOKEN.THEN, EXC_E.EXC_NONE);
			Hash.hash_store("else", TOKEN.ELSE, EXC_E.EXC_NONE);
			Hash.hash_store("{",TOKEN.LBRACE, EXC_E.EXC_NONE);
			Hash.hash_store("}",TOKEN.END, EXC_E.EXC_NONE);
			Hash.hash_store("exit", TOKEN.EXIT, EXC_E.EXC_NONE);

			// The list ends at the first entry with an empty name; entries whose call number is
			// EXC_NONE are skipped and would then lex as plain identifiers.
			foreach (EXT_CALL_NAME name in call_name)
			{
				if (String.IsNullOrEmpty(name.m_name))
				{
					break;
				}
				if (name.m_call_no != EXC_E.EXC_NONE)
				{
					Hash.hash_store(name.m_name, TOKEN.EXT_CALL, name.m_call_no);
				}
			}
		}

		/// バイトコードをコンパイルする
		public int Compile(string src, ref BytePtr bin, int max_size)
		{
			// An empty source returns 0 bytes without touching the code array or the output
			// buffer.
			if (String.IsNullOrEmpty(src)) { return 0; }

			// コンパイル開始
			OpenStr(src);

			InitCompiler(ref bin, max_size);														///< 出力辞書の作成
			
			// Parses the whole source as one statement list; it returns at the first end brace or
			// at end of input.
			this.block(-1,-1);

			// This terminator becomes _END in assemble.
			add_code(CODE.NONE, 0, 0);
			
			// 中間コードからVMコードを作成
			assemble(this.m_code_top);
			
			if (m_str_work)
			{
				m_str_work = BytePtr.Null;
			}
			
			CloseStr();
			
			// When set (for example when more than 1000 codes were emitted), nothing is written
			// and 0 is returned.
			if (compile_error)
			{
				return 0;
			}
			BytePtr bp = bin;
			int start_pos = bp.pos;

			// VMコードを出力バッファに出力
			foreach (vmcode_t it in m_code_top)
			{
				// Codes are stored in order until one reports itself as the finish code; the
				// result is the number of bytes this advanced the output position.
				it.Store(ref bp);
				if (it.IsFinishCode())
				{
					break;
				}
			}

			// コンパイル終了
			return bp.pos - start_pos;
		}
		
		public void EndCompile()
		{
			Hash.remove_all();
		}

		public void Clear()
	    {
		    // Resets all lexer and label state; OpenStr and CloseStr both call this, so every
		    // compile and every error starts from a clean lexer.
		    m_detail.Initialize();
		    m_data = EXC_E.EXC_NONE;
		
    		// lex
		    m_lex_unget = false;
		    m_unget = false;
		    m_unget_chr = 0;
		    m_mbyte_chr = false;
		    m_type = TOKEN.LEX_EOF;
		    m_is_ident = false;

		    m_labelnum = 0;
	    }
		~Lex()
		{
			Hash.remove_all();
		}

		private int wton(int c)
		{
			switch (c)
			{
			// Maps full-width forms onto ASCII by the fixed offset 0xFEE0, e.g. 0xFF0B - 0xFEE0 =
			// 0x2B = 43 '+'; other characters pass through unchanged.
			case 0xFF1D: return 61;	//  ＝  → '='
			case 0xFF0B: return 43; //  ＋  → '+'
			case 0xFF0D: return 45; //  －  → '-'
			case 0xFF0A: return 42; //  ＊  → '*'
			case 0xFF0F: return 47; //  ／  → '/'
			case 0xFF05: return 37; //  ％  → '%'
			case 0xFF08: return 40; // （　 → '('
			case 0xFF09: return 41; // ）　 → ')'
			case 0xFF3B: return 91; // ［　 → '['
			case 0xFF3D: return 93; // ］　 → ']'
			case 0xFF5B: return 123; // ｛　 → '{'
			case 0xFF5D: return 125; // ｝　 → '}'
			case 0xFF0C: return 44;  // ，　 → ','
			case 0xFF1B: return 59;  // ；　 → ';'
			case 0xFF04: return 36;  // ＄　 → '$'
			case 0xFF01: return 33; // ！　 → '!'
			case 0xFF5C: return 124; // ｜　 → '|'
			case 0xFF1C: return 60; // ＜　 → '<'
			case 0xFF1E: return 62; // ＞　 → '>'
				
			default:
				break;
			}
			return c;
		}

		/// 文字列から1文字取り出す
		/// 全角のASCII記号は、半角に変換する
		protected int get()
		{
			// Returns -1 as the end-of-input marker; every scanner loop tests for -1 to stop.
			if (String.IsNullOrEmpty(m_now_ptr)) { return -1; }
			
			char  c = m_now_ptr[0];
			// Consumes the source one character at a time by replacing m_now_ptr with its
			// remainder.
			m_now_ptr = m_now_ptr.Substring(1);

			return wton(c);
		}

		/// 0～9の半角数値を調べる
		private bool is_ascii_digit(int c)
		{
            int[] digit = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
            foreach (int it in digit) {
                if (it == c) { return true; }
            }
			return false;
		}

        /// =, +, -, *, /, %, (, ), [, ], {, }, ',', ';', $, &, |, <, >, !
		private bool is_operator(int c)
		{
			int[] operators = { '=', '+', '-', '*', '/', '%', '(', ')', '[', ']', '{', '}', ',', ';', '$', '&', '|', '<', '>', '!' };
			foreach (int it in operators)
			{
				if (it == c) { return true; }
			}
			return false;
		}

		/// 字句解析開始
		protected void getlex()
		{
			if (m_lex_unget)
			{
				m_lex_unget = false;
				return;
			}
			
			// Skipping leaves the first non-space character pushed back, so the getchr below reads
			// it again.
			skipspace();
			
			int c = getchr();
			
		    // 文字列検索
		    if (c == -1)                                            // EOF
		    { 													
			    m_type = TOKEN.LEX_EOF; 							
		    }
		    else if (c == '\\')                                     // 文字列開始文字
		    {
				c = getchr();
				// A backslash followed by a double quote opens a string literal.
				if (c == '"')
				{
					lex_string();
					return;
				}
				else
				{
					ungetchr(c);
					c = '\\';
				}
		    }
		    // 演算子検索
		    else if (is_operator(c) == false && is_ascii_digit(c) == false)    // 識別子
		    {
			    ungetchr(c);
			    lex_ident();
		    }
		    // 定数取得
		    else if (is_ascii_digit(c))
		    {
			    ungetchr(c);
			    lex_const();
		    }
		    else                                                    // 演算子
		    {
			    ungetchr(c);
			    lex_other();
		    }
	    }

		// 字句解析型の戻し
		protected void ungetlex()
	    {
		    m_lex_unget = true;
	    }


		/// 識別子を字句解析する
		protected void lex_ident()
	    {
		    int c = 0;
			m_detail.m_ident = string.Empty;

			// 識別子取得
		    while(true)
		    {
				c=getchr();
				// Digits end an identifier, so "abc1" lexes as identifier "abc" followed by
				// constant 1.
				if(this.is_operator(c) || this.is_ascii_digit(c) || c == -1 || c == '"' 
						|| Char.IsWhiteSpace((char)c) == true) { break; }
				m_detail.m_ident += (char)c;
		    };
		    // The character that ended the identifier is pushed back so the next token starts with
		    // it.
		    ungetchr(c);

		    // キーワードをチェック
		    TOKEN type;
		    EXC_E data;
		    // A table hit yields the stored token type and payload (a keyword or external call);
		    // anything else becomes an IDENT.
		    if (Hash.hash_search(m_detail.m_ident, out type, out data))
		    {
				m_type = type;
				m_data = data;
				btl_act.Log(String.Format("{0} = ({1},{2})\n", m_detail.m_ident, m_type, m_data));
				return;
		    }
			btl_act.Log(String.Format("{0}****{1}****{2}\n", m_detail.m_ident, m_now_ptr, c), true);

		    m_type = TOKEN.IDENT;
		    m_is_ident = true;
	    }

		protected void lex_const()
		{
			int c = 0;
			string str = string.Empty;

			// 整数取得
			bool isdot = false;
			bool isFloat = false;
			while (true)
			{
				c=getchr();
				// Digits and dots are collected together and any dot marks the number as float:
				// "12" gives CONST 12, "3.5" gives CONSTF 3.5.
				isdot = (c == '.');
				bool isDigit = is_ascii_digit(c);

				if (c == -1) { break; }
				if (!isFloat && isdot) { isFloat = true; }
				if (isDigit == false && !isdot) { break; }
				str += (char)c;
			}
			ungetchr(c);

			if (isFloat == false)
			{
				m_type = TOKEN.CONST;
				m_detail.m_number = Conversion.atoi(str);
			}
			else
			{
				m_type = TOKEN.CONSTF;
				m_detail.m_flnum = Conversion.atof(str);
			}
			m_is_ident = false;
		}

		protected void lex_string()
		{
			string str = string.Empty;
			bool loop = true;
			int c = -1;
			while(loop)
			{
				c = getchr();
				// The string ends at a closing quote, a tab, a newline or end of input;
				// backslashes are dropped, so \"a\b" yields "ab".
				switch(c)
				{
				case '\t':
				case '\n':
				case -1:
				case '"':
					loop = false;
					break;
				case '\\':
					break;
				default:
					str += (char)c;
					break;
				}
			}
			// End of input inside a string asserts and turns the token into LEX_EOF, which ends
			// the enclosing block loops.
			if (c == -1)
			{
				Debug.AssertMsg(false, "文字列が終了していません");
				m_type = TOKEN.LEX_EOF;
				m_is_ident = false;
				return;
			}
			m_type = TOKEN.STRING;
			m_is_ident = false;
			m_detail.m_string = add_string(str);
		}

		/// <summary>
		/// One-character lookahead for two-character operators: if the next character is b2 it is
		/// consumed and action2 returned, otherwise it is pushed back and action1 returned; "+="
		/// gives PLUSEQ, "+1" gives PLUS with '1' read next.
		/// </summary>
		TOKEN check(int b2,TOKEN action1,TOKEN action2)
		{
			int c = getchr();
			TOKEN token = TOKEN.IDENT;
			
			if (c==b2)
			{
				token = action2;
			}
			else
			{
				ungetchr(c);
				token = action1;
			}
			return token;
		}

    /** 演算子を字句解析する
        引っかからなければ、何かわからないものとして、1文字を進める
    */
		protected void lex_other()
		{
			TOKEN token = TOKEN.IDENT;

			// 演算子検索
			int c = getchr();

			switch (c)
			{
	            case '+': token = check('=', TOKEN.PLUS, TOKEN.PLUSEQ); break;
	            case '-': token = check('=', TOKEN.MINUS, TOKEN.MINUSEQ); break;
	            case '*': token = check('=', TOKEN.STAR, TOKEN.STAREQ); break;
	            case '/': token = check('=', TOKEN.SLASH, TOKEN.SLASHEQ); break;
	            case '%': token = TOKEN.PERC; break;
	            case '(': token = TOKEN.LPAR; break;
	            case ')': token = TOKEN.RPAR; break;
	            case '[': token = TOKEN.LBRACK; break;
	            case ']': token = TOKEN.RBRACK; break;
	            case '{': token = TOKEN.LBRACE; break;
	            // A closing brace is reported as END, which is the token block() stops on.
	            case '}': token = TOKEN.END; break;
	            case ',': token = TOKEN.COMMA; break;
	            case ';': token = TOKEN.SEMICOLON; break;
	            case '$': token = TOKEN.DOLLAR; break;
	            case '=': token = check('=', TOKEN.EQUAL, TOKEN.EQEQ); break;
	            case '!': token = check('=', TOKEN.NOT, TOKEN.NOTEQ); break;
	            case '&': token = check('&', TOKEN.AND, TOKEN.ANDAND); break;
	            case '|': token = check('|', TOKEN.OR, TOKEN.OROR); break;
	            case '<': token = check('=', TOKEN.LT, TOKEN.LE); break;
	            case '>': token = check('=', TOKEN.GT, TOKEN.GE); break;
			default:
				// なぞの記号は登録する
				btl_actexp.unknown_symbol(c, m_top_ptr);
				break;
			}
			
		    m_type = token; 
		    m_is_ident = false;
		}

    /// 空白を飛ばす
	protected void skipspace()
	{
	    int c;
		
	    do
	    {
	    	c = getchr();
	    }while(Char.IsWhiteSpace((char)c));
		
	    ungetchr(c);
	}

		protected void ungetchr(int c)
		{
			m_unget = true;
			m_unget_chr = c;
		}

        /// src->内部処理文字列群
        /// 内部処理文字列群を１文字づつ出力する
		protected int getchr()
		{
			if (m_unget)
			{	// アンゲット
				m_unget = false;
				return m_unget_chr;
			}
			
			return get();
		}

		protected int getrawchr()
	    {
	       return getchr();
	    }

		/** 式を解析する
		*  expr0からexpr7は演算子の優先順位に従って解析する
		*  factorは定数　文字列　関数呼び出しを扱う
		 */
		protected void expression()
		{
			Boolean lvalue = true;
			expr0(ref lvalue);
		}

		/// <summary>
		/// Precedence runs from expr1 (||, lowest) down to expr7 (unary) and factor; each level
		/// leaves the token after its operand in m_type, and that operator token is consumed by the
		/// getlex at the start of the next expr7.
		/// </summary>
		protected void expr0(ref Boolean lvalue) {
			expr1(ref lvalue);
		}

		protected void expr1(ref Boolean lvalue) 
		{
			expr2(ref lvalue);

			while (m_type == TOKEN.OROR) 
			{
				TOKEN	next = label_next();

				// For "a || b" this emits a, a jump to the label with 1 in b, then b and the
				// label; assemble turns the 1 into the keep-value flag.
				add_code(CODE.OPBRA, next, 1);
				expr2(ref lvalue);
				add_code(CODE.LABEL, next);
				lvalue = false;
			}
		}

		protected void expr2(ref Boolean lvalue) 
		{
			expr3(ref lvalue);

			while (m_type == TOKEN.ANDAND) 
			{
				TOKEN	next = label_next();

				// Same shape as ||, but with a false-jump that also carries the keep-value flag of
				// 1.
				add_code(CODE.CLBRA, next, 1);
				expr3(ref lvalue);
				add_code(CODE.LABEL, next);
				lvalue = false;
			}
		}

		protected void expr3(ref Boolean lvalue) 
		{
			expr4(ref lvalue);

			while (m_type == TOKEN.EQEQ || m_type == TOKEN.NOTEQ) {
				TOKEN	token=m_type;
				expr4(ref lvalue);
				// The comparison kind travels in the token slot of a single CMP code, emitted
				// after both operands.
				add_code(CODE.CMP, token);
				lvalue = false;
			}
		}

		protected void expr4(ref Boolean lvalue) 
		{
			expr5(ref lvalue);

			while (m_type == TOKEN.LT || m_type == TOKEN.LE || m_type == TOKEN.GT || m_type == TOKEN.GE) 
			{
				TOKEN	token=m_type;
				expr5(ref lvalue);
				add_code(CODE.CMP, token);

				lvalue = false;
			}
		}

		protected void expr5(ref Boolean lvalue) 
		{
			expr6(ref lvalue);

			while (true) 
			{
				CODE	code = CODE._EXIT;	//!< 生成するコード（無駄代入で警告消し）
				
				switch (m_type) 
				{
				case TOKEN.PLUS:	code = CODE._ADD;	break;
				case TOKEN.MINUS:	code = CODE._SUB;	break;
				// Single & and | are parsed here, at the same precedence as + and -.
				case TOKEN.AND:		code = CODE._AND_;	break;
				case TOKEN.OR:		code = CODE._OR;	break;
				default:			return;		// ここでループを抜ける
				}
				expr6(ref lvalue);
				// Operands are emitted before the operator: "1+2*3" produces LDC 1, LDC 2, LDC 3,
				// _MUL, _ADD, because expr6 finishes 2*3 before this line runs.
				add_code(code, 0);
				lvalue = false;
			}
		}
		
		protected void expr6(ref Boolean lvalue) 
		{
			expr7(ref lvalue);

			while (true) 
			{
				CODE	code = CODE._EXIT;	//!< 生成するコード（無駄代入で警告消し）
				
				switch (m_type) 
				{
				case TOKEN.STAR:	code = CODE._MUL;	break;
				case TOKEN.SLASH:	code = CODE._DIV;	break;
				case TOKEN.PERC:	code = CODE._MOD;	break;
				default:			return;				// ここでループを抜ける
				}
				expr7(ref lvalue);
				add_code(code, 0);
				lvalue = false;
			}
		}

		protected void expr7(ref Boolean lvalue) 
		{
			// Reads the first token of the operand; prefix operators recurse, so "--1" emits LDC
			// 1, CHG, CHG.
			getlex();

			if (m_type == TOKEN.MINUS) 
			{
				expr7(ref lvalue);
				add_code(CODE.CHG,0);
				lvalue = false;
			}
			else if (m_type == TOKEN.FLOAT)
			{
				expr7(ref lvalue);
				add_code(CODE.CASTF, 0);
				lvalue = false;
			}
			else if(m_type==TOKEN.INT)
			{
				expr7(ref lvalue);
				add_code(CODE.CASTI, 0);
				lvalue = false;
			}
			else if(m_type==TOKEN.NOT)
			{
				expr7(ref lvalue);
				add_code(CODE._NOT_, 0);
				lvalue = false;
			}
			else
			{
				factor(ref lvalue);
			}
		}

		/** 単純な式を解析する
			単純な式は（最小の項）カッコは基本的に考慮しない
		*/
		protected void factor(ref Boolean lvalue)
		{
			Boolean push_value = false;

			switch (m_type) 
			{
			case TOKEN.LPAR:
				// The inner expression fetches its own first token; on return m_type must be the
				// closing parenthesis, which the getlex below steps past.
				expression();
				if (m_type != TOKEN.RPAR)
				{
					error(") がありません");
				}
				break;

			case TOKEN.CONST:
				add_code(CODE.LDC, TOKEN.CONST, m_detail.m_number);
				break;

			case TOKEN.CONSTF:
				add_code(CODE.LDC, TOKEN.CONSTF, m_detail.m_flnum);
				break;

			case TOKEN.STRING:
				add_code(CODE.LDC, TOKEN.STRING, m_detail.m_string);
				break;

			case TOKEN.EXT_CALL:
				ext_call();
				break;

			default:
				error(String.Format("式に不正な要素が含まれています [{0}] : {1} ||| {2}",m_type,m_detail.m_ident, m_now_ptr));
				break;
			}
		
			if(push_value==false)
			{
				lvalue=false;
			}
			
			// Advances to the lookahead token that the calling expr levels test.
			getlex();
			
			return;
		}

		/** 外部関数呼び出し
			関数名に対応する番号と引数の数をコードに設定する
			戻り値の処理は、ユーザー側の責任です
		*/
		protected void ext_call()
		{
			// The call number was stored in m_data when lex_ident looked up the function name.
			int	id = (int)m_data;
			int	num = 0;

			getlex();
			if (m_type != TOKEN.LPAR) 
			{
				error(String.Format("関数呼び出しに ( がありません {0} ***** {1}",m_now_ptr,m_top_ptr));
				return;
			}
			getlex();

			if (m_type != TOKEN.RPAR) 
			{
				// The first argument token is pushed back so the getlex in expr7 reads it again;
				// each argument expression leaves m_type at ',' or ')'.
				ungetlex();
				while(true)
				{
					expression();
					++num;
					if (m_type == TOKEN.RPAR) { break; }
					if (m_type != TOKEN.COMMA)
					{
						error("不正な引数\n");
						break;
					}
				}
			}
		
			// The argument count is carried in the token slot and the call number in the integer
			// slot: "f(1,2)" emits LDC 1, LDC 2, then _EXT_CALL with 2 and f's number.
			add_code(CODE._EXT_CALL, (TOKEN)(num), id);
		}

		// ---------------------------- コード関数(アセンブラ)
		/// コードへのラベルとして利用するので
		///ラベル用に十分な大きさのシンボルテーブルを確保する必要があるので注意
		protected TOKEN label_next()
		{
			// Labels are plain increasing integers cast into the token slot of LABEL and jump
			// codes.
			return (TOKEN)(m_labelnum++);
		}

		/// ラベルの総数を返す
		protected int label_total()
		{
			return m_labelnum;
		}
		

		
		protected void block(int brk, int cont)
		{
			bool loop = true;
			
			do
			{
				getlex();
				switch (m_type)
				{
				case TOKEN.LBRACE:	// {
				case TOKEN.BEGIN:
					block(brk,cont);
					break;
				case TOKEN.RBRACE:	// }
				case TOKEN.LEX_EOF:	// EOF
				// Both a closing brace and end of input end this statement list; a nested block
				// only consumes its own END.
				case TOKEN.END:
					{
						if(loop==true)
							loop=false;
					}
					break;
				case TOKEN.IF:
					{
						this.If(brk,cont);
					}
					break;
				case TOKEN.EXIT:
					{
						this.Exit();
					}
					break;
					
				default:
					// Any other token starts an expression statement, so it is pushed back for
					// expression to read again.
					ungetlex();
					expression();

					if (m_type == TOKEN.LEX_EOF)
					{
					}
					else
					{
						if (m_type != TOKEN.SEMICOLON)
						{
							error(String.Format("式文が ; で終了していません : {0} / {1} || {2}",m_unget_chr,m_now_ptr,m_top_ptr));
						}
						// An expression statement's value is discarded; at end of input no drop is
						// emitted.
						add_code(CODE._DROP, 0);
					}
					break;
				}
				
			} while(loop);
		}

		/// if,then,else の処理を行う
	    protected void If(int brk, int cont)
		{
	        this.expression();
			// The condition may be followed by then or by an opening brace; in both forms the body
			// is read by block() up to the next END.
			if (m_type != TOKEN.THEN && m_type != TOKEN.LBRACE) {
				error("if文のテスト式の後に then がありません");
			}

	        TOKEN next = label_next();
			// The false-jump skips the body to label next; with no keep-value payload here, unlike
			// &&.
			add_code(CODE.CLBRA, next);
			
	        this.block(brk,cont);
			
	        // Looks one token past the body for an else; if it is not else, it is pushed back for
	        // the caller.
	        getlex();
			
	        if (m_type == TOKEN.ELSE)
			{
	            getlex();
				if (m_type != TOKEN.LBRACE)
				{
					// After else, a token other than an opening brace is pushed back and becomes
					// the first statement of the else body.
					this.ungetlex();
				}
		
	            TOKEN nnext = label_next();
				// The then-body jumps over the else-body to nnext; the false-jump lands on next,
				// placed just before the else-body.
				add_code(CODE.BRA, nnext);
				add_code(CODE.LABEL, next);
				
	            block(brk,cont);
				
				add_code(CODE.LABEL, nnext);
			}
			else
			{
				this.ungetlex();
				add_code(CODE.LABEL, next);
			}
		}

		/// exit文の処理を行う
		protected void Exit()
		{
			// exit takes a value expression that must end with a semicolon.
			this.expression();
			if (m_type != TOKEN.SEMICOLON)
			{
				error("return文が ; で終っていません");
			}
		    add_code(CODE._RET, 0);
		}
		
		// エラー処理
		protected void error(string format)
		{
			BattleDebug.LogError(format);
			// Emptying the source makes every later read return -1, so the parser runs into end of
			// input and its loops finish.
			CloseStr();
			
			return;
		}
		
		///
		/// コンパイルを開始する
		///
		protected void OpenStr(string str)
		{
			this.Clear();
			this.m_top_ptr = str;
			this.m_now_ptr = str;
		}
		protected void CloseStr()
		{
			m_top_ptr = string.Empty;
			m_now_ptr = string.Empty;
			Clear();
		}

		///
		/// オブジェクトの生成
		/// コード用の領域を確保する
		///
		protected void InitCompiler(ref BytePtr buff, int max_size)
		{
	     	// The 1000-entry code array is allocated on first use and reused by later compiles;
	     	// each entry is reset here.
	     	if(m_code_top == null)
        	{
		    	m_code_max = 1000;
	    		m_code_top = new vmcode_t[ m_code_max];
	     	}
			foreach (vmcode_t it in m_code_top)
			{
				it.Initialize();
			}
			m_code_cnt = 0;
			compile_error = false;
		}

		//
		//! 新しいコードを作成する
		//
		private void new_code(CODE c, TOKEN a, Int32 b_i, float b_f, string b_s)
		{
    		// When the array is full the code is dropped and compile_error is set; compilation
    		// continues, and Compile then writes no output.
    		if (m_code_cnt >= m_code_max) 
			{
				compile_error = true;
				return;
	    	}
    		m_code_top[m_code_cnt].code  = c;
    		m_code_top[m_code_cnt].a = a;
    		m_code_top[m_code_cnt].b_i = b_i;
    		m_code_top[m_code_cnt].b_f = b_f;
    		m_code_top[m_code_cnt].b_s = b_s;
    
    		m_code_cnt++;
		}

		/// <summary>
		/// The overloads choose the payload slot by argument type: an int goes to b_i, a float to
		/// b_f, a string to b_s, so LDC with CONSTF 1.5 fills only b_f.
		/// </summary>
		protected void add_code(CODE code, TOKEN a = TOKEN.IDENT, Int32 b = 0)
		{
			new_code(code, a, b, 0.0f, String.Empty);
		}
		protected void add_code(CODE code, TOKEN a, float b)
		{
			new_code(code, a, 0, b, String.Empty);
		}
		protected void add_code(CODE code, TOKEN a, string b)
		{
			new_code(code, a, 0, 0.0f, b);
		}
	
	/// 文字列を追加する
	/// \return 追加した文字列
		protected string add_string(string str)
		{
			return str;
		}
			
			
		/**************************************************/
		// アセンブラ
		/** 中間コード配列をバイトコードにする

		@return 0
		*/
		protected int assemble(vmcode_t[] top)
		{
			// Rewrites only the codes emitted in this compile, replacing intermediate opcodes with
			// VM opcodes in the same array that Compile then stores.
			for (int i = 0; i < m_code_cnt; i++)
			{
				switch (top[i].code)
				{
				case CODE.NONE:		top[i].code = CODE._END;	break;
				case CODE.LABEL:	top[i].code = CODE._LABEL;	break;
				case CODE.BRA:		top[i].code = CODE._JMP;	break;
				case CODE.OPBRA:	top[i].code = CODE._TJMP;	break;
				case CODE.CLBRA:	top[i].code = CODE._FJMP;	break;
				case CODE.CMP:		top[i].code = CODE._CMP;	break;
				case CODE.LDC:		top[i].code = CODE._PUSH;	break;
				case CODE.CHG:		top[i].code = CODE._INVT;	break;
				case CODE.CASTF:	top[i].code = CODE._ITOF;	break;
				case CODE.CASTI:	top[i].code = CODE._FTOI;	break;
				case CODE._NOT_:	top[i].code = CODE._NOT;	break;
				case CODE._DROP:	top[i].code = CODE._POP;	break;
				// exit leaves its value on the stack and ends the run; the VM does that on _EXIT.
				case CODE._RET:		top[i].code = CODE._EXIT;	break;
				default:			break;
				}
				// A jump's token slot holds its label number, and Store/GetB pick the payload
				// slot by that token, so the keep-value flag is written to every slot.
				if (top[i].code == CODE._TJMP || top[i].code == CODE._FJMP || top[i].code == CODE._JMP)
				{
					top[i].b_f = top[i].b_i;
					top[i].b_s = (top[i].b_i != 0) ? "1" : String.Empty;
				}
			}
			return 0;
		}
	}
}
