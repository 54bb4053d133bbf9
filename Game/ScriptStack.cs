/*
 * Keeps script values in a fixed-size array of ScriptStackData slots with a cursor (mStackPos),
 * plus an optional string table that string entries index into. Pushes write at the cursor and
 * advance it. Pop steps back, and the Get/Ref readers read at the cursor without moving it.
 * Pointer entries hold an index into the same array, and the StackPtr methods follow them.
 * CloneVal, ++ and + create new objects that share the same slot array and string table but have
 * their own cursor. This lets callers walk through arguments while writes stay visible through
 * every copy.
 */
using UnityEngine;
using System;

//------------------------------------------------------------------------
//  スクリプトスタック管理
//------------------------------------------------------------------------
public class ScriptStack
{
    protected ScriptStackData[] mStack;     //スタックデータ
    protected int mStackPos = 0;            //スタック位置
    protected string[] mString = null;      //文字列データ
    /// <summary>
    /// Counts Show calls so separate dumps can be told apart in the log. Clones start again at 0.
    /// </summary>
    protected int mShowNum = 0;             //データ表示時の番号
    
    //------------------------------------------------------------------------
    //  コンストラクタ（複製用）
    //------------------------------------------------------------------------
    protected ScriptStack()
    {
 
    }
    
    //------------------------------------------------------------------------
    //  コンストラクタ
    //------------------------------------------------------------------------
    public ScriptStack(int num)
    {
        SetMaxNum(num);
    }
    
    //------------------------------------------------------------------------
    //  現在位置を指したスタックを複製する
    //------------------------------------------------------------------------
    public ScriptStack CloneVal()
    {
        return CloneVal(mStackPos);
    }
    
    //------------------------------------------------------------------------
    //  指定位置を指したスタックを複製する
    //------------------------------------------------------------------------
    public ScriptStack CloneVal( int pos )
    {
        // The slot array and string table are shared, not copied. Writes through the clone are
        // therefore seen by the original, and only the cursor is independent.
        return new ScriptStack {
                mStack      = mStack,
                mStackPos   = pos,
                mString     = mString
            };
    }
    
    //------------------------------------------------------------------------
    //  スタックデータを初期化する
    //------------------------------------------------------------------------
    public void SetMaxNum( int num )
    {
        // Any previous contents are discarded; each new slot starts as int 0, and the cursor is
        // reset.
        mStack = new ScriptStackData[num];
        for( int i=0 ; i < num ; i++ )
        {
            mStack[i] = new ScriptStackData();
            mStack[i].SetInt(0);
        }
        
        mStackPos = 0;
    }
    
    //------------------------------------------------------------------------
    //  現在設定可能な数を取得する
    //------------------------------------------------------------------------
    public int GetMaxNum()
    {
        return mStack.Length;
    }
    
    //------------------------------------------------------------------------
    //  スタックデータをクリアする
    //------------------------------------------------------------------------
    public void Clear()
    {
        // Every slot is reset to int 0 and the cursor is rewound, so a reused stack starts empty.
        Init( 0, mStack.Length );
        mStackPos = 0;
    }
    
    //------------------------------------------------------------------------
    //  スタックデータを初期化する
    //------------------------------------------------------------------------
    public void Init( int pos, int len )
    {
        // No range check is done here. If pos + len exceeds the array length, indexing throws
        // IndexOutOfRangeException.
        for( int i=0 ; i < len ; i++ )
        {
            mStack[pos+i].SetInt(0);
        }
    }

    //------------------------------------------------------------------------
    //  str:文字列スタックのポインタを登録する
    //------------------------------------------------------------------------
    public void SetStringList( string[] str )
    {
        mString = str;
    }
    
    //------------------------------------------------------------------------
    //  スタック操作：スタックの位置を変更する
    //------------------------------------------------------------------------
    public void SetPos( int pos )
    {
        // A position equal to the array length is allowed, meaning the stack is full. For example,
        // with 4 slots SetPos(4) succeeds, the next push throws, and SetPos(5) throws.
        if( mStack.Length < pos ) {
            throw new ScriptAssertException( "ScriptStack:SetPos Buffer overflow -> " + pos ); }
        if( pos < 0 ) {
            throw new ScriptAssertException( "ScriptStack:SetPos Buffer underflow -> " + pos ); }
        
        mStackPos = pos;
    }
    
    public int GetPos()
    {
        return mStackPos;
    }
    
    //------------------------------------------------------------------------
    //  スタック操作：PUSH系
    //------------------------------------------------------------------------
    //指定位置に値を設定（位置は自動的にプラス）
    public void PushStack( ScriptStackData val )
    {
        // Every push checks for space before writing, so an overflowing push throws and leaves the
        // cursor unchanged.
        if( mStack.Length <= mStackPos ) {
            throw new ScriptAssertException( "ScriptStack:PushStack Buffer overflow" ); }
        
        mStack[mStackPos].SetStack( val );
        mStackPos++;
    }
    
    public void PushBool( bool val )
    {
        if( mStack.Length <= mStackPos ) {
            throw new ScriptAssertException( "ScriptStack:PushBool Buffer overflow" ); }
        
        mStack[mStackPos].SetBool(val);
        mStackPos++;
    }
    
    public void PushInt( int val )
    {
        if( mStack.Length <= mStackPos ) {
            throw new ScriptAssertException( "ScriptStack:PushInt Buffer overflow" ); }
        
        mStack[mStackPos].SetInt(val);
        mStackPos++;
    }
    
    public void PushFloat( float val )
    {
        if( mStack.Length <= mStackPos ) {
            throw new ScriptAssertException( "ScriptStack:PushFloat Buffer overflow" ); }
        
        mStack[mStackPos].SetFloat(val);
        mStackPos++;
    }
    
    public void PushStrIdx( int val )
    {
        if( mStack.Length <= mStackPos ) {
            throw new ScriptAssertException( "ScriptStack:PushStrIdx Buffer overflow" ); }
        
        mStack[mStackPos].SetStrIdx(val);
        mStackPos++;
    }
    
    public void PushStackIdx( int val )
    {
        if( mStack.Length <= mStackPos ) {
            throw new ScriptAssertException( "ScriptStack:PushStackIdx Buffer overflow" ); }
        
        mStack[mStackPos].SetStackIdx(val);
        mStackPos++;
    }

    //------------------------------------------------------------------------
    //  スタック操作：POP系
    //------------------------------------------------------------------------
    //指定位置から値を取得（位置は自動的に戻る）
    public ScriptStackData Pop()
    {
        // The cursor moves back first, so the most recently pushed slot is read, and its Clone()
        // is returned. At position 0 the index becomes -1, and the array access throws.
        mStackPos--;
        return mStack[mStackPos].Clone();
    }

    //------------------------------------------------------------------------
    //  スタック操作：参照系
    //------------------------------------------------------------------------
    public ScriptStackData GetAndNext()
    {
        // This returns the live slot, not a clone, and then advances the cursor.
        ScriptStackData ret = Ref();
        mStackPos++;
        return ret;
    }

    public ScriptStackData Ref()
    {
        return Ref( mStackPos );
    }
    
    public ScriptStackData Ref( int pos )
    {
        return mStack[pos];
    }
    
    public SCRIPT_DATA_TYPE GetStackType()
    {
        return Ref().GetStackType();
    }
    
    public bool GetBool()
    {
        return Ref().GetBool();
    }
    
    public int GetInt()
    {
        return Ref().GetInt();
    }
    
    public float GetFloat()
    {
        return Ref().GetFloat();
    }
    
    public int GetStrIdx()
    {
        return Ref().GetStrIdx();
    }
    
    public string GetString()
    {
        // Both a registered string list and an index below its length are required, or this
        // throws.
        if( mString == null )
        {
            throw new ScriptAssertException( "ScriptStack.GetStackString:StringList not regist" );
        }
        if( mString.Length <= Ref().GetStrIdx() )
        {
            throw new ScriptAssertException( "ScriptStack.GetStackString:StringList index out" );
        }
        return mString[Ref().GetStrIdx()];
    }
    
    public string GetString( int pos )
    {
        if( mString == null )
        {
            throw new ScriptAssertException( "ScriptStack.GetStackString:StringList not regist" );
        }
        if( mString.Length <= pos )
        {
            throw new ScriptAssertException( "ScriptStack.GetStackString:StringList index out" );
        }
        return mString[pos];
    }
    
    public int GetStackIdx()
    {
        return Ref().GetStackIdx();
    }

    //------------------------------------------------------------------------
    //  スタック操作：Vector3
    //------------------------------------------------------------------------
    public Vector3 GetVector()
    {
        // Reads three consecutive float slots starting at the cursor without moving it. For
        // example, cursor 5 reads slots 5, 6 and 7.
        return new Vector3( mStack[mStackPos].GetFloat(), mStack[mStackPos+1].GetFloat(), mStack[mStackPos+2].GetFloat() );
    }

    //------------------------------------------------------------------------
    //  スタック操作：Color
    //------------------------------------------------------------------------
    public Color GetRGBA()
    {
        // Reads four consecutive float slots as r, g, b and a, without moving the cursor.
        return new Color( mStack[mStackPos].GetFloat(), mStack[mStackPos+1].GetFloat(), mStack[mStackPos+2].GetFloat(), mStack[mStackPos+3].GetFloat());
    }
    
    //------------------------------------------------------------------------
    //  スタック操作：ポインタ操作：カレント位置は変更しない
    //------------------------------------------------------------------------
    //ポインタ先へ書き込み
    public void SetStackPtrBool( bool val )
    {
        // The slot at the cursor holds an index, and the write goes to the slot at that index. For
        // example, if the cursor slot holds 10, mStack[10] is set.
        mStack[mStack[mStackPos].GetStackIdx()].SetBool( val );
    }
    
    public void SetStackPtrInt( int val )
    {
        mStack[mStack[mStackPos].GetStackIdx()].SetInt( val );
    }
    
    public void SetStackPtrFloat( float val )
    {
        mStack[mStack[mStackPos].GetStackIdx()].SetFloat( val );
    }
    
    public void SetStackPtrStrIdx( int val )
    {
        mStack[mStack[mStackPos].GetStackIdx()].SetStrIdx( val );
    }
    
    //ポインタの参照
    public bool GetStackPtrBool()
    {
        return mStack[mStack[mStackPos].GetStackIdx()].GetBool();
    }

    public int GetStackPtrInt()
    {
        return mStack[mStack[mStackPos].GetStackIdx()].GetInt();
    }

    public float GetStackPtrFloat()
    {
        return mStack[mStack[mStackPos].GetStackIdx()].GetFloat();
    }
    
    public int GetStackPtrStrIdx()
    {
        return mStack[mStack[mStackPos].GetStackIdx()].GetStrIdx();
    }
    
    public SCRIPT_DATA_TYPE GetStackPtrType()
    {
        return mStack[mStack[mStackPos].GetStackIdx()].GetStackType();
    }
    
    //------------------------------------------------------------------------
    //  スタック操作：指定位置の値を型変換する
    //------------------------------------------------------------------------
    public void PtrCast( int pos, SCRIPT_DATA_TYPE type )
    {
        // The raw value bytes are reinterpreted, not numerically converted. For example, 1.0f read
        // as an int gives 1065353216. Only the int and float targets are supported.
        ScriptStackData data = mStack[pos];
        
        switch( type )
        {
        case SCRIPT_DATA_TYPE.TYPE_INT:
            mStack[pos].SetInt( BitConverter.ToInt32( data.GetValPtr(), 0 ) );
            break;
        case SCRIPT_DATA_TYPE.TYPE_FLOAT:
            float aVal = BitConverter.ToSingle( data.GetValPtr(), 0 );
            mStack[pos].SetFloat( aVal );
            break;
        default:
            throw new ScriptAssertException( "ScriptStack:Invalid Type Cast" );
        }
    }
    
    //------------------------------------------------------------------------
    //  スタック操作：プラスする
    //------------------------------------------------------------------------
    public void Inc()
    {
        // All cursor moves go through SetPos, so the 0..Length range check always applies.
        this.SetPos( mStackPos + 1 );
    }
    
    //------------------------------------------------------------------------
    //  スタック操作：マイナスする
    //------------------------------------------------------------------------
    public void Dec()
    {
        this.SetPos( mStackPos - 1 );
    }
    
    public void Add( int move )
    {
        this.SetPos( mStackPos + move );
    }
    
    public void Sub( int move )
    {
        this.SetPos( mStackPos - move );
    }
    
    //------------------------------------------------------------------------
    //  デバック用 スタックの状態表示
    //------------------------------------------------------------------------
    public void Show()
    {
        // Logs every slot and marks the cursor position. A string entry also shows its text when a
        // list is registered. An unknown type is logged and then throws.
        Debug.Log( "" + mShowNum + ": StackShow ********** pos:" + mStackPos + " **********" );
        for( int idx=0 ; idx < mStack.Length ; idx++ )
        {
            if( idx == mStackPos ) {
                Debug.Log( "----- Pos -----" );}
                
            if( mStack[idx] != null ) {
                switch( mStack[idx].GetStackType() )
                {
                case SCRIPT_DATA_TYPE.TYPE_INT:
                    {
                        Debug.Log( "" + mShowNum + "-" + idx + ":type[" + mStack[idx].GetStackType() + "] " + mStack[idx].GetInt() );
                        break;
                    }
                    
                case SCRIPT_DATA_TYPE.TYPE_FLOAT:
                    {
                        Debug.Log( "" + mShowNum + "-" + idx + ":type[" + mStack[idx].GetStackType() + "] " + mStack[idx].GetFloat() );
                        break;
                    }
                        
                case SCRIPT_DATA_TYPE.TYPE_STR:
                    {
                        if( mString == null ) {
                            Debug.Log( "" + mShowNum + "-" + idx + ":type[" + mStack[idx].GetStackType() + "] " + mStack[idx].GetStrIdx() ); }
                        else {
                            Debug.Log( "" + mShowNum + "-" + idx + ":type[" + mStack[idx].GetStackType() + "] " + mStack[idx].GetStrIdx() + " : " + GetString(idx) ); }
                        break;
                    }
                        
                case SCRIPT_DATA_TYPE.TYPE_PTR:
                    {
                        Debug.Log( "" + mShowNum + "-" + idx + ":type[" + mStack[idx].GetStackType() + "] " + mStack[idx].GetStackIdx() );
                        break;
                    }
                    
                default:
                    {
                        Debug.Log( "" + mShowNum + "-" + idx + ":**********************************" );
                        Debug.Log( "" + mShowNum + "-" + idx + ":Type Error!!!" );
                        Debug.Log( "" + mShowNum + "-" + idx + ":**********************************" );
                        throw new ScriptAssertException( mShowNum + "-" + idx + ":Type Error!!!" );
                    }
                }
            }
        }
        mShowNum++;
        Debug.Log( "" + mShowNum + "-StackShow ********** END **********" );
    }
    
    // ---------------------------------------------------------------------------
    //  インクリメント
    // ---------------------------------------------------------------------------
    public static ScriptStack operator ++(ScriptStack stack)
    {
        // Returns a new clone advanced by one and leaves the original's cursor unchanged. "s++"
        // therefore rebinds s, while other references keep the old position, and it throws past
        // Length.
        ScriptStack ret = stack.CloneVal();
        ret.Inc();
        return ret;
    }
    
    // ---------------------------------------------------------------------------
    //  加算
    // ---------------------------------------------------------------------------
    public static ScriptStack operator +(ScriptStack stack, int addVal )
    {
        // Returns an advanced clone in the same way. A negative addVal moves the clone backward,
        // and SetPos range checks apply.
        ScriptStack ret = stack.CloneVal();
        ret.Add( addVal );
        return ret;
    }
}
