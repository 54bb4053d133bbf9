/*
 * Builds and drives a model's frame hierarchy mirroring a Unity GameObject. mgCModel.CreateModel
 * lists the object's transforms, makes one mgCFrame per transform, parents each to the frame
 * already built for its Unity parent, and treats frame 0 as the top frame that carries the model's
 * position, rotation and scale. Setters and reference calls then act on the top frames, while name
 * lookups treat '-' and '_' alike and attach Unity transforms lazily under the root given to
 * UnityAttachRoot. Most frame calls return early or null until CreateModel has succeeded.
 * mgCModelBody only records whether a body was made and which asset path to dispose on reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class mgCModelBody : CppClass
{
    // gameobjectのプレファブ、パスを記憶しておく
    protected bool EnableDataFlag = false;
	/// <summary>
	/// Filled by mgCModel.CreateSubBody; InitModelBody disposes the accessor for this path and
	/// clears it.
	/// </summary>
	public string AssetFilePath = string.Empty;

    public mgCModelBody()
    {
    }

    public bool EnableData()
    {
		return EnableDataFlag;
    }
	
	public void DisableData()
	{
		EnableDataFlag = false;
	}
	
    public int CreateBody(GameObject obj, mgCDrawManager dman, mgCStack stack)
    {
		// Only obj is examined: a missing object returns 0 and leaves the flag as it was, anything
		// else enables the body.
		if( !obj )
			return 0;
		EnableDataFlag = true;
		return 1;
    }
	
	public void Copy(mgCModelBody body, mgCStack stack)
	{
		ShallowCopy(body);
	}
	
	public void ShallowCopy(mgCModelBody body)
	{
		// Copies from this body into the argument, so the receiver is body, not this.
		body.EnableDataFlag = EnableDataFlag;
	}
	
	public void InitModelBody()
	{
		EnableDataFlag = false;
		// Runs only when a path was recorded; the path is emptied afterwards so a second call
		// disposes nothing.
		if( !string.IsNullOrEmpty(AssetFilePath) )
		{
			var asset = App.assetManager.GetAssetAccessor(AssetFilePath);
			AssetAccessor.Dispose(ref asset);			
			AssetFilePath = string.Empty;
		}
	}        
}

public class mgCModel : CppClass
{
	protected bool EnableDataFlag = false;
	protected mgCModelBody Body = new mgCModelBody();
	
	protected mgCFrame RefFrame;
	protected mgCSet<mgCFrame> pFrameSet;			//このオブジェクトで使われているフレームデータのセット
	
	//========================================================//
	//Frame と Matrix に関するもの
	//========================================================//
	//最上階層番号 いわゆるNodeの番号
	protected int TopFrameNum;
	/// <summary>
	/// Indexes into pFrameSet of the top frames; CreateModel sets exactly one, index 0.
	/// </summary>
	protected int[] pTopFrameID;
	
	//====================================================//
	//ノードに自由に座標変換かける
	//位置・回転・拡縮
	//====================================================//
	protected mgFramePosition Pos = new mgFramePosition();
	protected mgFramePosition Rot = new mgFramePosition();
	protected mgFramePosition Scale = new mgFramePosition();
	
	/// <summary>
	/// Stored here only; InitModel resets it to 1.
	/// </summary>
	protected float ModelAlpha;			//サブエリアで使用されているモデルアルファの値

	//========================================================//
	//Unity3dターゲットで使われるプロパティ
	//========================================================//
	public Transform unityRoot = null;
	public string TopNodeName = string.Empty;

	// コンストラクタ
    public mgCModel()
    {
    }

    public bool EnableData()
    {
		return EnableDataFlag;
    }
	
	public void SetModelAlpha(float a)
	{
		ModelAlpha = a;
	}
	public float GetModelAlpha()
	{
		return ModelAlpha;
	}
	
	//========================================//
	//モデルの座標値をセットする 回転、拡縮も同じ
	//========================================//
	public void SetPosition(Vector3 pos)
	{
		// Components are written into Pos.Pos in place, then ChangePosition tells the top frames
		// the values changed; rotation and scale work the same way.
		Pos.Pos.x = pos.x;
		Pos.Pos.y = pos.y;
		Pos.Pos.z = pos.z;
		
		ChangePosition();
	}
	public void SetRotation(Vector3 rot)
	{
		Rot.Pos.x = rot.x;
		Rot.Pos.y = rot.y;
		Rot.Pos.z = rot.z;
		
		ChangePosition();
	}
	public void SetScale(Vector3 scale)
	{
		Scale.Pos.x = scale.x;
		Scale.Pos.y = scale.y;
		Scale.Pos.z = scale.z;
		
		ChangePosition();
	}

	public void SetPosition(float x, float y, float z)
	{
		SetPosition(new Vector3(x,y,z));
	}
	public void SetRotation(float x, float y, float z)
	{
		SetRotation(new Vector3(x,y,z));
	}
	public void SetScale(float x, float y, float z)
	{
		SetScale(new Vector3(x,y,z));
	}
	
	public Vector3	GetPosition()
	{
		return Pos.Pos;
	}
	public Vector3		GetRotation()
	{
		return Rot.Pos;
	}
	public Vector3		GetScale()
	{
		return Scale.Pos;
	}

	// '_' と '-' のみ差しきとれば良いのでこの判定
	private bool IsSameName( string name_1, string name_2 )
	{
		// Treats '-' and '_' as equal and nothing else: 'arm-L' matches 'arm_L', but letter case
		// still counts.
		var issame_name1 = name_1.Replace('-', '_');
		var issame_name2 = name_2.Replace('-', '_');
		if (issame_name1==issame_name2)
		{
			return true;
		}
		return false;
	}
	
	//====================================================//
	//ノードの座標を書き換えるようにしておく
	//====================================================//
	public void	ChangePosition()
	{
		// Before CreateModel the flag is false, so the setters only store their values.
		if (!EnableData())	return ;
		if (pFrameSet == null)	return ;
		
		foreach( int i in pTopFrameID )
		{
			pFrameSet.GetFast(i).SetChangeParam();
		}
	}
	
	//========================================//
	//親の行列をセットする
	//========================================//
	public mgCFrame GetRefFrame()
	{
		return RefFrame;
	}

	public void SetRefFrame(mgCFrame parent_frame, string child_frmname = null)
	{
		// Stored even without model data, but CreateModel does not read RefFrame, so frames built
		// later get the reference only if this is called again afterwards.
		RefFrame = parent_frame;
		
		if (!EnableData())	return ;
		if (pFrameSet == null)	return ;
		foreach( int i in pTopFrameID )
		{
			pFrameSet.GetFast(i).SetReference(parent_frame, child_frmname);
		}
	}
	//親の行列作業用関数
	public void	DeleteRefFrame()
	{
		RefFrame = null;
		if (!EnableData())	return ;
		if (pFrameSet == null)	return ;
	
		foreach( int i in pTopFrameID )
		{
			pFrameSet.GetFast(i).DeleteReference();
		}
	}
	//親の行列解除
	public void	DeleteRefMatrix()
	{
		DeleteRefFrame();
	}
	
	//========================================//
	// 指定した名前の骨の位置にあるフレームを返します //
	//========================================//
	public int SearchFrameID(string name)
	{
		if( ! EnableData()) return -1;
		if( pFrameSet == null) return -1;
		// Linear scan returning the first matching index, or -1.
		for( int i = 0; i < pFrameSet.GetSize(); i++ )
		{
			if (IsSameName(pFrameSet.GetFast(i).GetName(), name))
			{
				return i;
			}
		}
		return -1;
	}
	
	//========================================//
	//最上位のフレームの情報を返す
	//========================================//
	public mgCFrame GetTopFrame()
	{
		if( ! EnableData())	return null;
		if(pFrameSet == null)	return null;
				
		mgCFrame tmp = pFrameSet.GetFast( pTopFrameID[0] );		//一番上の親を取り出す
		return tmp;
	}
	
	public mgCFrame GetFrame()
	{
		return GetTopFrame();
	}
	//========================================//
	//フレームの情報を返す
	//========================================//
	public mgCFrame GetFrame(int frame_id)
	{
		if( ! EnableData()) return null;
		if( pFrameSet == null) return null;
		
		// Get returns null for an out of range id, including the -1 SearchFrameID gives on no
		// match; a found frame without a Unity node gets one attached here.
		var frm = pFrameSet.Get(frame_id);
		UnityFindAndAttachNode(frm);   //ノードをアタッチしていない場合、ここで探してアタッチする
		
		return frm;
	}

		
	//========================================//
	//フレームの情報を返す 名前ver
	//========================================//
	public mgCFrame GetFrame(string name)
	{
		mgCFrame frm = null;
		
		if (string.IsNullOrEmpty(name)) return null;

		frm = GetFrame(SearchFrameID(name));
		if (frm == null) return null;
		// The frame is renamed to the caller's spelling, so after GetFrame("arm-L") the frame
		// stored as 'arm_L' reports 'arm-L'.
		frm.SetName(name);
		
		return frm;
	}

	//========================================//
	//フレームのポインタ群を返す
	//========================================//
	public mgCSet<mgCFrame> GetFrameSet()
	{
		return pFrameSet;
	}
    public mgCModelBody GetBody()
    {
		return Body;
    }

    public int CreateModel(GameObject obj, mgCDrawManager dman, mgCStack stack)
    {
        // Releases the previous body's asset and clears its flag before the new body is made.
        Body.InitModelBody();   //ここで初期化したら CreateModelの前にしないと駄目だね
        if (Body.CreateBody(obj, dman, stack) == 0)
        {
	        pFrameSet = null;
            pTopFrameID = null;
            TopFrameNum = 0;
            return 0; //プレファブにボーンがない可能性もある
        }

        // ボーン情報はプレファブからコピーする
        var tr = obj.transform;
        List<Transform> trList;
        int num = Utility.CreateTransformList(tr, out trList); // 自信を含めコピー
        // With no transforms the model still becomes enabled, but without frames, so frame queries
        // return null.
        if( num <= 0 )
        {
  	        pFrameSet = null;
            pTopFrameID = null;
            TopFrameNum = 0;
        }else{
            pFrameSet = new mgCSet<mgCFrame>();
            pFrameSet.CreateTable(num);		//フレームを作りたい分だけ数を用意する

            // Parents must come before children in trList: a parent frame is found only after its
            // own iteration stored it with SetFast, and entry 0 is taken as the root.
            for (int i=0;i<num;i++ )
            {
                mgCFrame temp_frame = new mgCFrame();
                var trInst = trList[i];
                // Names pass through ChangeNodeName, so anything from '__' on is dropped.
                temp_frame.SetName( ChangeNodeName( trInst.name ));
                temp_frame.SetDrawAttr(1);

                Matrix4x4 ltwMat = Matrix4x4.identity;
                temp_frame.SetTransMatrix(ltwMat);

                // Any transform whose name equals the root's is treated as a top frame and takes
                // the model's Pos, Rot and Scale.
                if( trInst.name == tr.name ){
                    // トップの名前を記憶   
                    temp_frame.pSetPosition(Pos);
                    temp_frame.pSetRotation(Rot);
                    temp_frame.pSetScale(Scale);
                    temp_frame._SetLWMatrixDirect(ltwMat);

                    // TopNodeName replaces the root frame's name, which is why direct children of
                    // the root look their parent up by TopNodeName instead of the Unity name.
                    if (!string.IsNullOrEmpty(TopNodeName))
                    {
                        temp_frame.SetName(ChangeNodeName( TopNodeName ));
                    }
                }else{
                    mgCFrame parent_frame;

                    if (trInst.parent.name == tr.name && !string.IsNullOrEmpty(TopNodeName) )
                    {
                        parent_frame = GetFrameFromSet(ChangeNodeName(TopNodeName));
                    }
                    else
                    {
                        parent_frame = GetFrameFromSet( ChangeNodeName( trInst.parent.name ));
                    }
                    Debug.Assert( parent_frame );
                    temp_frame.SetParent(parent_frame);

                    // Every frame starts from the identity, so the root's matrix is identity and
                    // each child's is identity times its parent's, which is again identity.
                    temp_frame._SetLWMatrixDirect(ltwMat * parent_frame.GetLWMatrixDirect() );
                }

                pFrameSet.SetFast(i, temp_frame);
            }
            // The single top frame, index 0, is what the position, reference and attach methods
            // act on.
            pTopFrameID = new int[1];
            pTopFrameID[0] = 0;
            TopFrameNum = 1;
        }

        EnableDataFlag = true;
        return 1;
		
    }
	
    public string ChangeNodeName(string unityNodeName)
	{
		// Null or empty gives null; otherwise text from the first '__' on is cut and '-' becomes
		// '_', so 'arm-L__shape' gives 'arm_L'.
		if(string.IsNullOrEmpty(unityNodeName))	return null;
		int i = unityNodeName.IndexOf("__");
		var converted = string.Empty;
		if( i != -1 ){
			converted = unityNodeName.Remove(i).Replace('-', '_');
		}else{
			converted = unityNodeName.Replace('-', '_');
		}
		return converted;
	}
	
	//同じでフレームの名前をセットする
	private mgCFrame GetFrameFromSet(string name)
	{	
		if (pFrameSet == null) return null;

		// Unityで '_'と'-' 区別が付かないので置き換える
		int setnum = pFrameSet.GetSize();
		mgCFrame[] frames = pFrameSet.GetTable();
		for (int i = 0; i < setnum; i++)
		{
			// Null slots are skipped because during CreateModel the later slots are not filled
			// yet; the match is renamed to the searched name.
			if(frames[i] != null && IsSameName(frames[i].GetName(), name))
			{
				frames[i].SetName(name);
				return frames[i];
			}
		}
		return null;
	}

	//========================================//
	//サブボディを作る
	//========================================//

	public int CreateSubBody(mgCModelBody body, UnityCharacter uchr, mgCDrawManager dman, mgCStack stack)
	{
		Debug.Assert( uchr != null );
		// Only the path is recorded, for InitModelBody to release later.
		body.AssetFilePath = uchr.filepath;

	    return 1;
	}
	
	//===============================//
	//モデルデータをコピーする
	//===============================//
	public void Copy(mgCModel model, mgCStack stack = null)
	{
		// Copies from this into model; pFrameSet and pTopFrameID are shared references, so both
		// models then move the same frames. ModelAlpha and unityRoot are not copied.
		model.EnableDataFlag = this.EnableDataFlag;
		
		model.RefFrame = this.RefFrame;
		
		model.pFrameSet = this.pFrameSet;
		model.TopFrameNum = this.TopFrameNum;
		model.pTopFrameID = this.pTopFrameID;
		
		model.TopNodeName = this.TopNodeName;
		
		//Bodyは解除できない　空白にするんだ
		Body.ShallowCopy(model.Body);
		
		model.Pos.CopyFrom(this.Pos);
		model.Rot.CopyFrom(this.Rot);
		model.Scale.CopyFrom(this.Scale);
	}
	
	//===============================//
	//初期化する
	//===============================//
	public void	InitModel()
	{
		// EnableDataFlag is cleared first, so the SetPosition, SetRotation and SetScale calls
		// below only store origin, zero rotation and unit scale.
		EnableDataFlag = false;
		RefFrame = null;
		pFrameSet = null;
		TopFrameNum = 0;
		pTopFrameID = null;
		Body.InitModelBody();
		ModelAlpha = 1.0f;	//不透明値は１
		SetPosition(Vector3.zero);		//原点に置きたい
		SetRotation(Vector3.zero);
		SetScale(Vector3.one);
	}
    //===============================//
    // ルートを解除する
    //===============================//
    public void UnitInitRoot()
    {
    	unityRoot = null;
    }

    //===============================//
    // ルートをセットして、フレームにアタッチする
    //===============================//
    public void UnityAttachRoot(Transform root)
    {
        unityRoot = root;
        // The root is kept even when null or when there are no frames yet, so later lookups search
        // under it.
        if( ! root ) return ;
        if (pFrameSet == null)	return ;
        
        // Every frame is given the root, then the top frames are attached to the root transform
        // itself.
        for (int i = 0; i < pFrameSet.GetSize(); i++)
        {
        	mgCFrame temp_frame = pFrameSet.GetFast(i);
        	temp_frame.UnityAttachRoot( root );
        }
        
        for (int i = 0; i < TopFrameNum; i++)
        {
        	int frame_num = pTopFrameID[i];
        	if(pFrameSet != null && pFrameSet.GetSize() > 0)
        	{
				mgCFrame temp = pFrameSet.GetFast( frame_num );
				
				//暫定対処ではありませんが・・・これは・・・
				temp.UnityAttachNode(root);
			}
		}
	}
	
    //===============================//
    // 全フレームのノードをリセットする
    //===============================//
    public void UnityResetNode()
    {
        if (pFrameSet == null)	return ;

        for (int i = 0; i < pFrameSet.GetSize(); i++)
        {
            mgCFrame temp_frame = pFrameSet.GetFast(i);
            temp_frame.UnityResetNode();
        }
    }

    //===============================//
    // モデルアタッチ後、ノードにフレームのハンドルを入れる
    //===============================//
    private void UnityFindAndAttachNode(mgCFrame f)
	{
		// Only frames not yet attached are searched for, starting at the root from
		// UnityAttachRoot.
		if (f && f.unityNode == null)
		{
			Transform tmp = UnityFindNode(unityRoot, f);
			f.UnityAttachNode( tmp );
		}
	}
	
	public static Transform UnityFindNode(Transform start_tr, mgCFrame f)
	{
		string s = f.GetName();

		//ノード名はすべて unity side で設定する
		s = s.Replace('-','_');
		// An exact name is tried first; failing that, a node whose name starts with the frame name
		// plus '__', the suffix ChangeNodeName drops.
		Transform n = Utility.FindTransform( start_tr, s );
		if( n ) return n; 

		//ヒットしない場合はブレンドシェイプが混在している可能性がある
		return Utility.FindTransformStartsWith( start_tr, s + "__" );
	}

    //===============================//
    // フレームの親子付け解除
    // 要注意使い方
    //===============================//
	public void UnityDeleteReference()
	{
		if (!EnableData())	return ;
		if (pFrameSet == null)	return ;

		for (int i = 0; i < pFrameSet.GetSize(); i++)
		{
			mgCFrame frm = pFrameSet.GetFast(i);
			// Clears both the frame's own reference and its child references, for every frame.
			frm.UnityDeleteReference();
			frm.UnityDeleteRefChild();	//子用
		}
	}
	

	
	//===============================//
	// 本当はけしてはならないかんじが・・・
	//===============================//
	public void UnityAttachAllNode()
	{
		if (pFrameSet == null) return ;

		// Asserts that CreateModel and UnityAttachRoot have run before attaching.
		Debug.Assert(EnableData());
		Debug.Assert(unityRoot != null);

		for (int i = 0; i < pFrameSet.GetSize(); i++)
		{
			mgCFrame f = pFrameSet.GetFast(i);
			UnityFindAndAttachNode(f);
		}
	}
}
