/*
 * Keeps a tree of frames linked by parent, first child, next sibling (brother) and a sister link.
 * Each frame holds a base transform matrix plus optional position, rotation and scale overrides,
 * and pushes changes to an attached Unity Transform when one is set. The local-to-world matrix is
 * computed lazily: setters mark a frame changed, and world queries walk up to the root first,
 * rebuild each marked frame from its parent's result, then mark that frame's children so they
 * rebuild on their next query. Name search runs depth first and attaches a Unity node found under
 * the frame's node or its root. A reference sets a parent pointer without joining the parent's
 * child list and is recorded in the parent's refChildList so it can be undone.
 */
using System;
using Matrix4x4 = UnityEngine.Matrix4x4;
using UnityEngine;
using System.Collections.Generic;

public class mgCFrame : CppClass
{
	public const int CP_ALL	= 0;

	protected string Name;

	protected mgCFrame parent;
	protected mgCFrame child;
	/// <summary>
	/// brother is the next sibling; sister is set by SetBrother to the frame that call was made on,
	/// which for children added through SetChild is the first child.
	/// </summary>
	protected mgCFrame brother;

	protected mgCFrame sister;

	/// <summary>
	/// Bit 0 decides whether the Unity node is active in SetDrawAttr.
	/// </summary>
	protected int DrawAttr = 1;
    /// <summary>
    /// Optional overrides read by GetLocalMatrix; null means the override is not applied.
    /// </summary>
    protected mgFramePosition pPos;
    protected mgFramePosition pRot;
    protected mgFramePosition pScale;

	protected bool reference = false;
	/// <summary>
	/// True means LwMatrix is stale and must be rebuilt before use; starts true so the first query
	/// builds it.
	/// </summary>
	protected bool ChangeParam = true;

    /// <summary>
    /// Backing objects that SetPosition, SetRotation and SetScale install when no override object
    /// is set yet.
    /// </summary>
    protected mgFramePosition frmPos0 = new mgFramePosition();
    protected mgFramePosition frmPos1 = new mgFramePosition();
    protected mgFramePosition frmPos2 = new mgFramePosition();

    /// <summary>
    /// Matrix is the base local transform; LwMatrix caches the local-to-world result.
    /// </summary>
    protected Matrix4x4 Matrix;
    protected Matrix4x4 LwMatrix;

    protected void ResetChangeParam()
    {
        ChangeParam = false;
    }

    protected bool GetChangeParam()
    {
        return ChangeParam;
    }

    private void _CreateAllLWMatrix()
    {
        // Ancestors are brought up to date first so the parent's LwMatrix used below is current,
        // not a stale cache.
        if (parent)
        {
            parent._CreateAllLWMatrix();
        }

        if (GetChangeParam())
        {
            Matrix4x4 tmp;
            GetLocalMatrix(out tmp);

            if (parent)
            {
                // Example: parent world translation (1,0,0) and child local translation (0,2,0)
                // with no rotation give a child world translation of (1,2,0).
                LwMatrix = parent.GetLWMatrixDirect() * tmp;
            }
            else
            {
                LwMatrix = tmp;
            }

            ResetChangeParam();

            // A child whose own values did not change still depends on this result, so it is
            // marked to rebuild; only frames in the child/brother chain are reached here.
            for (mgCFrame b = child; b; b = b.brother)
            {
                b.SetChangeParam();
            }
        }
    }


    public virtual MG_CLASS_ID Iam()
    {
        return MG_CLASS_ID.MGCID_FRAME;
    }

    public virtual bool Interface(MG_CLASS_ID id)
    {
        return id == MG_CLASS_ID.MGCID_FRAME;
    }

    public void SetChangeParam()
    {
        ChangeParam = true;
    }

    public int GetDrawAttr()
    {
        return DrawAttr;
    }

    public void SetDrawAttr(int datr)
    {
        DrawAttr = datr;

        if (unityNode)
        {
            // Example: datr 3 activates the node, datr 2 deactivates it.
            if ((datr & 1) != 0)
            {
                unityNode.gameObject.SetActive(true);
            }
            else
            {
                unityNode.gameObject.SetActive(false);
            }
        }
    }

    public void GetLWMatrix(out Matrix4x4 lw)
    {
        _CreateAllLWMatrix();
        lw = LwMatrix;
    }

    /// <summary>
    /// Returns the cache without rebuilding, so it can be stale while ChangeParam is set;
    /// GetLWMatrix rebuilds first.
    /// </summary>
    public Matrix4x4 GetLWMatrixDirect()
    {
        return LwMatrix;
    }

    public void GetLWMatrixDirect(out Matrix4x4 lw)
    {
        lw = LwMatrix;
    }

    public void _SetLWMatrixDirect(Matrix4x4 lw)
    {
        // Clearing the flag keeps this value until a setter marks the frame changed; children are
        // not marked.
        LwMatrix = lw;
        ResetChangeParam();
    }

    public void GetInverseMatrix(out Matrix4x4 imtx)
    {
        _CreateAllLWMatrix();
        imtx = Matrix4x4.Inverse(LwMatrix);
    }

    /*----------------------------------------------*/

    public void GetLocalMatrix(out Matrix4x4 lm)
    {
        // The rotation override, built from Euler angles by mgRotMatrixXYZ, is applied before
        // Matrix and the scale after it.
        if (pRot)
        {
            Matrix4x4 rm;
            mg_calc.mgRotMatrixXYZ(out rm, pRot.Pos);
            lm = rm * Matrix;
        }
        else
        {
            lm = Matrix;
        }

        if (pScale)
        {
            lm = lm * Matrix4x4.Scale(pScale.Pos);
        }

        // rm * Matrix would also rotate the translation column, so it is reset to Matrix's own
        // translation before pPos is added. Example: Matrix translation (5,0,0) and pPos (1,2,3)
        // give (6,2,3).
        lm.m03 = Matrix.m03;
        lm.m13 = Matrix.m13;
        lm.m23 = Matrix.m23;

        if (pPos)
        {
            lm.m03 += pPos.Pos.x;
            lm.m13 += pPos.Pos.y;
            lm.m23 += pPos.Pos.z;
        }
    }

    public void SetName(string n)
    {
        Name = n;
    }

    public string GetName()
    {
        return Name;
    }

    /*=============================================================*/
    /*						Name Search							*/
    /*=============================================================*/
    private static int StrCmp_cpp(string s0, string s1)
    {
        // Returns 0 when both names match up to their end or up to a double underscore, 1
        // otherwise, and -1 if either is null or empty. Example: "arm__L" against "arm" gives 0,
        // "arm__L" against "arm__R" gives 0, and "arm_L" against "arm" gives 1 because a single
        // underscore does not end the name.
        if (string.IsNullOrEmpty(s0))
        {
            return (-1);
        }
        if (string.IsNullOrEmpty(s1))
        {
            return (-1);
        }

        int len0 = s0.Length;
        int len1 = s1.Length;
        int ret = 0;
        int cnt = 0;

        for (; ; )
        {
            bool end0 = false;
            if (cnt >= len0)
            {
                end0 = true;
            }
            else if ((s0[cnt] == '_') && (cnt + 1 < len0) && (s0[cnt + 1] == '_'))
            {
                end0 = true;
            }

            bool end1 = false;
            if (cnt >= len1)
            {
                end1 = true;
            }
            else if ((s1[cnt] == '_') && (cnt + 1 < len1) && (s1[cnt + 1] == '_'))
            {
                end1 = true;
            }

            if (end0 || end1)
            {
                if(end0 != end1)
                {
                    ret = 1;
                }
                break;
            }
            if (s0[cnt] != s1[cnt])
            {
                ret = 1;
                break;
            }
            cnt++;
        }

        return ret;
    }

    public mgCFrame SearchFrame(string frame_name)
    {
        // Only the query has '-' turned into '_', so "arm--L" matches a frame named "arm__L".
        if (StrCmp_cpp(Name, frame_name.Replace('-', '_')) == 0)
        {
            // The matched frame is returned after unitySearchNode tries to give it a Unity node if
            // it has none.
            return unitySearchNode(this);
        }

        // Children are searched depth first in sibling order; the first match wins and null is
        // returned when none matches.
        for (mgCFrame frame = child; frame; frame = frame.brother)
        {
            mgCFrame ret = frame.SearchFrame(frame_name);
            if (ret != null)
            {
                return ret;
            }
        }
        return null;
    }

    public mgCFrame SearchFrameForEvent(string frame_name, mgCFrame parent_frm)
    {
        mgCFrame c = SearchFrame(frame_name);
        if (c == null)
        {
            // Falls back to the given frame, which is expected to be non-null.
            c = parent_frm;
            Debug.Assert(c);
        }

        return (c);
    }

    /*=============================================================*/
    /*						Set/Delete Tree							*/
    /*=============================================================*/
    public void SetParent(mgCFrame p)
    {
        // Null and frames that already have a parent are ignored, so a frame must be detached with
        // DeleteParent before it can move.
        if (!p)
        {
            return;
        }

        if (parent)
        {
            return;
        }

        p.SetChild(this);
    }

    public void SetBrother(mgCFrame p)
    {
        if (!p)
        {
            return;
        }

        // Walks to the last sibling so the new frame is appended and insertion order is kept.
        mgCFrame b = this;
        while (b.brother)
        {
            b = b.brother;
        }

        b.brother = p;
        p.sister = this;
    }

    public void SetChild(mgCFrame p)
    {
        if (!p)
        {
            return;
        }

        if (child)
        {
            child.SetBrother(p);
        }
        else
        {
            child = p;
        }

        // The new frame becomes the last child of this frame.
        p.parent = this;
    }

    public void DeleteParent()
    {
        if (parent)
        {
            // If this is the first child, the parent's head moves to the next sibling; otherwise
            // the predecessor is found by walking the chain and relinked past this frame.
            if (parent.child == this)
            {
                parent.child = brother;
            }
            else
            {
                for (mgCFrame b = parent.child; b; b = b.brother)
                {
                    if (b.brother == this)
                    {
                        b.brother = brother;
                        break;
                    }
                }
            }
            if (brother && brother.sister == this)
            {
                brother.sister = sister;
            }
            // This frame's own children stay linked, so the whole subtree is detached together.
            brother = null;
            sister = null;
            parent = null;
        }
    }

    public void DeleteChild()
    {
        if (child)
        {
            // Rewinds through sister links to the start of the chain before clearing each
            // sibling's links along brother.
            mgCFrame p = child;
            while (p.sister)
            {
                p = p.sister;
            }

            while (p)
            {
                mgCFrame c = p.brother;
                // A frame in the chain that belongs to another parent has that parent's children
                // cleared and that parent detached first.
                if (p.parent != this)
                {
                    p.parent.DeleteChild();
                    p.parent.DeleteParent();
                }
                p.parent = null;
                p.brother = null;
                p.sister = null;
                p = c;
            }
            // Only direct children are unlinked; their own children stay attached to them.
            child = null;
        }
    }

    /*=============================================================*/
    /*						Other							*/
    /*=============================================================*/
    public void SetReference(mgCFrame ref_parent, string child_frmname = null)
    {
        // The parent pointer is set without joining the parent's child list, so world matrices
        // follow ref_parent while search, counting and change marking from the parent do not reach
        // this frame.
        reference = true;
        parent = ref_parent;
        SetChangeParam();
        unitySetReference(parent, child_frmname);
        if(ref_parent)
        {
            ref_parent.refChildList.Add(this);
        }
    }

    public void DeleteReference()
    {
        if (reference)
        {
            // Runs while parent and reference are still set, because it uses them to leave the
            // parent's refChildList.
            UnityDeleteReference();
            parent = null;
            reference = false;
        }
    }

    public bool ReferenceEnable()
    {
        return reference;
    }

    public mgCFrame GetParent()
    {
        return parent;
    }

    public mgCFrame GetChild()
    {
        return child;
    }

    public mgCFrame GetBrother()
    {
        return brother;
    }

    public int GetFrameNum()
    {
        // Counts this frame plus all descendants. Example: a root with two children, one of which
        // has a child, gives 4.
        int cnt = 1;

        for (mgCFrame child = this.child; child; child = child.brother)
        {
            cnt += child.GetFrameNum();
        }

        return cnt;
    }

    public int CheckUpperFrame(mgCFrame frame)
    {
        // Returns 1 if the frame is any ancestor, including a reference parent, and 0 otherwise;
        // this frame itself is not counted.
        for (mgCFrame p = parent; p != null; p = p.parent)
        {
            if (p == frame)
            {
                return 1;
            }
        }

        return 0;
    }

    public Int32 CheckLowerFrame(mgCFrame frame)
    {
        // Depth-first search of descendants; returns 1 on the first hit.
        for (mgCFrame p = this.child; p != null; p = p.brother)
        {
            if (p == frame)
            {
                return (1);
            }

            if (p.CheckLowerFrame(frame) > 0)
            {
                return (1);
            }

        }

        return (0);
    }

    public void SetTransMatrix(Matrix4x4 trans)
    {
        // Replaces the base transform; on the Unity side scale is set at once while rotation and
        // translation go through turn_head.Regist.
        Matrix = trans;
        SetChangeParam();

        if (unityNode)
        {
            Vector3 tra;
            Quaternion rot;
            Vector3 scale;
            Conversion.DQ8MatrixToUnity(trans, out tra, out rot, out scale);

            unityNode.localScale = scale;
            turn_head.Regist(unityNode, rot, tra, true);
        }
    }

    public void GetTransMatrix(out Matrix4x4 trans)
    {
        // With a Unity node attached, Matrix is refreshed from the node's local transform, so
        // edits made on the Unity side are picked up, without marking the frame changed.
        if (unityNode)
        {
            Matrix4x4 mat = Matrix4x4.TRS(unityNode.localPosition, unityNode.localRotation, unityNode.localScale);
            Matrix = Conversion.UnityMatrixToDQ8(mat);
        }


        trans = Matrix;
    }

    public void SetTranslate(Vector3 pos)
    {
        // Only the translation column changes; rotation and scale in Matrix are kept.
        Matrix.m03 = pos.x;
        Matrix.m13 = pos.y;
        Matrix.m23 = pos.z;

        SetChangeParam();

        if (unityNode)
        {
            unityNode.localPosition = Conversion.DQ8ToUnityPos(pos);
        }
    }

    public void GetWorldPosition(out Vector3 wpos, Vector3 lpos)
    {
        _CreateAllLWMatrix();

        // MultiplyPoint applies the full world matrix, translation included.
        wpos = LwMatrix.MultiplyPoint(lpos);
    }

    public void GetWorldPosition0(out Vector3 wpos)
    {
        // Reads the Unity node directly, so a node must be attached.
        wpos = Conversion.ToDQ8Pos(unityNode.position);
    }

    public void GetWorldPosition0_Old(out sceVu0FVECTOR wpos)
    {
        _CreateAllLWMatrix();
        // Takes the translation column of the world matrix and forces w to 1.
        wpos = LwMatrix.GetColumn(3);
        wpos.w = 1.0f;
    }

    public void GetWorldPosition0_Old(out Vector3 wpos)
    {
        _CreateAllLWMatrix();
        wpos = LwMatrix.GetColumn(3);
    }

    public void GetWorldDir(out Vector3 wdir, Vector3 ldir)
    {
        _CreateAllLWMatrix();

        wdir = LwMatrix.MultiplyVector(ldir);
    }

    /*----------------------------------------------*/

    public void pSetPosition(mgFramePosition pos)
    {
        // The caller keeps the object; later edits to it take effect only after something marks
        // the frame changed.
        pPos = pos;
        SetChangeParam();
    }
    public void pSetRotation(mgFramePosition rot)
    {
        pRot = rot;
        SetChangeParam();
    }
    public void pSetScale(mgFramePosition scale)
    {
        pScale = scale;
        SetChangeParam();
    }

    public void CreateRotation()
    {
        // A fresh object, so the rotation is not shared with any other frame.
        pRot = new mgFramePosition();
        SetChangeParam();
    }

    /*============================*/

    /*==== Frame Position ====*/
    public void SetPosition(Vector3 pos)
    {
        if (!pPos)
        {
            // Falls back to the built-in backing object, so the setter never allocates.
            pPos = frmPos0;
        }

        // The frame is marked only when the value differs, so repeating a value triggers no
        // rebuild down the tree.
        if ((pPos.Pos.x != pos.x) || (pPos.Pos.y != pos.y) || (pPos.Pos.z != pos.z))
        {
            pPos.Pos = pos;
            SetChangeParam();
        }

        if (unityNode)
        {
            unityNode.localPosition = Conversion.DQ8ToUnityPos(pos);
        }
    }
    public void SetRotation(Vector3 rot)
    {
        if (!pRot)
        {
            pRot = frmPos1;
        }

        if ((pRot.Pos.x != rot.x) || (pRot.Pos.y != rot.y) || (pRot.Pos.z != rot.z))
        {
            pRot.Pos = rot;
            SetChangeParam();
        }

        if (unityNode)
        {
            unityNode.localRotation = Conversion.DQ8ToUnityRot(rot);
        }
    }
    public void SetAddRotation(Vector3 rot)
    {
        if (!pRot)
        {
            // The stored rotation is handled as in SetRotation.
            pRot = frmPos1;
        }

        if ((pRot.Pos.x != rot.x) || (pRot.Pos.y != rot.y) || (pRot.Pos.z != rot.z))
        {
            pRot.Pos = rot;
            SetChangeParam();
        }

        if (unityNode)
        {
            Matrix4x4 mat0;
            GetTransMatrix(out mat0);

            Matrix4x4 mx;
            Matrix4x4 mz;
            // On the Unity side the current local transform is pre-multiplied by an X rotation
            // built from rot.y and a Z rotation from rot.z, and only the resulting rotation is
            // registered.
            mg_calc.mgRotMatrixX(out mx, rot.y);
            mg_calc.mgRotMatrixZ(out mz, rot.z);

            mat0 = mz * mx * mat0;
            Vector3 pos;
            Quaternion rtn;
            Vector3 scale;
            Conversion.DQ8MatrixToUnity(mat0, out pos, out rtn, out scale);

            turn_head.Regist(unityNode, rtn, default(Vector3), false);

        }
    }

    public void SetScale(Vector3 scale)
    {
        if (!pScale)
        {
            pScale = frmPos2;
        }

        if ((pScale.Pos.x != scale.x) || (pScale.Pos.y != scale.y) || (pScale.Pos.z != scale.z))
        {
            pScale.Pos = scale;
            SetChangeParam();
        }
        if (unityNode)
        {
            unityNode.localScale = scale;
        }
    }
    public Vector3 GetPosition()
    {
        // The override wins, then the Unity node's local position, then zero.
        if (pPos)
        {
            return pPos.Pos;
        }
        else if (unityNode)
        {
            return Conversion.ToDQ8Pos(unityNode.localPosition);
        }
        return Vector3.zero;
    }
    public Vector3 GetRotation()
    {
        if (pRot)
        {
            return pRot.Pos;
        }
        return Vector3.zero;
    }
    public Vector3 GetScale()
    {
        if (pScale)
        {
            return pScale.Pos;
        }
        // Scale defaults to one when no override is set.
        return Vector3.one;
    }

    public void SetPosition(float x, float y, float z)
    {
        SetPosition(new Vector3(x, y, z));
    }
    /*==== Frame Rotation ====*/
    public void SetRotation(float x, float y, float z)
    {
        SetRotation(new Vector3(x, y, z));
    }
    /*==== Frame Scale ====*/
    public void SetScale(float x, float y, float z)
    {
        SetScale(new Vector3(x, y, z));
    }

    public void Copy(mgCFrame frame)
    {
        // Copies this frame into the argument; tree links are cleared so the copy starts detached.
        frame.SetName(Name);

        frame.parent = null;
        frame.child = null;
        frame.sister = null;
        frame.brother = null;

        // Override references are assigned as they are, so the copy uses the same objects as the
        // source, while the frmPos values are copied into the copy's own objects.
        frame.pPos = pPos;
        frame.pRot = pRot;
        frame.pScale = pScale;

        frame.DrawAttr = DrawAttr;

        frame.reference = reference;

        frame.frmPos0.CopyFrom(frmPos0);
        frame.frmPos1.CopyFrom(frmPos1);
        frame.frmPos2.CopyFrom(frmPos2);

        frame.Matrix = Matrix;
        frame.LwMatrix = LwMatrix;

        // Marked changed so the copy rebuilds its world matrix on first use; its Unity node and
        // refChildList are not carried over.
        frame.SetChangeParam();

        frame.unityNode = null;
    }

    public void CopyMatScaleTo(mgCFrame f)
    {
        // Goes through the setters so f's Unity node is updated as well.
        f.SetTransMatrix(Matrix);

        if (pScale)
        {
            f.SetScale(pScale.Pos);
        }
    }
    public void ResetFrame()
    {
        // Only overrides that exist are reset, to zero position, zero rotation and unit scale.
        if (pPos)
        {
            SetPosition(0, 0, 0);
        }

        if (pRot)
        {
            SetRotation(0, 0, 0);
        }

        if (pScale)
        {
            SetScale(1, 1, 1);
        }

        Matrix = Matrix4x4.identity;
        SetChangeParam();
    }

    public virtual void InitFrame()
    {
        // Matrix, LwMatrix, the frmPos values and refChildList are not reset here.
        Name = null;

        parent = null;
        child = null;
        brother = null;

        sister = null;

        pPos = null;
        pRot = null;
        pScale = null;

        DrawAttr = 1;
        reference = false;
        ChangeParam = true;

        unityNode = null;
        unityRoot = null;
        unityDefParent = null;
    }

    /*============================*/
    public Transform unityNode
    {
        get;
        private set;
    }
    /// <summary>
    /// unityRoot is the search root used when the frame has no node; unityDefParent is the node's
    /// parent at attach time, restored by UnityDefaultParent and UnityDeleteReference.
    /// </summary>
    private Transform unityRoot;
    private Transform unityDefParent;

    public void UnityAttachRoot(Transform root)
    {
        // Clearing the node lets the next name search attach a node found under the new root.
        unityRoot = root;
        UnityResetNode();
    }

    public void UnityResetNode()
    {
        unityNode = null;
        unityDefParent = null;
    }

    public void UnityAttachNode(Transform node)
    {
        unityNode = node;
        // A null node leaves the saved default parent unchanged.
        if (node)
        {
            unityDefParent = node.parent;
        }
    }

    public void UnityDefaultParent()
    {
        unityNode.parent = unityDefParent;
    }

    /// <summary>
    /// When a reference names a child node, only that child Transform is moved, and these fields
    /// remember it and its old parent.
    /// </summary>
    private string connectNodeName;
    private Transform connectNode;
    private Transform connectNodeDefParent;

    private void unitySetReference(mgCFrame parent_frame, string child_frmname = null)
    {
        if (!parent_frame)
        {
            return;
        }

        if (unityNode)
        {
            connectNodeName = child_frmname;
            // With no name the whole node moves under the parent's node keeping its local
            // transform; otherwise the named Transform found under this node is moved instead.
            if (string.IsNullOrEmpty(connectNodeName))
            {
                Utility.SetParentKeepLocal(unityNode, parent_frame.unityNode);
            }
            else
            {
                Transform t = unityNode.Find(connectNodeName);
				Debug.Assert(t != null);
                connectNode = t;
                connectNodeDefParent = t != null ? t.parent : null;
                Utility.SetParentKeepLocal(t, parent_frame.unityNode);
            }
        }
    }

    public void UnityDeleteReference()
    {
        if (unityNode)
        {
            if (string.IsNullOrEmpty(connectNodeName))
            {
                // Restores whichever Transform was moved to the parent it had before.
                Utility.SetParentKeepLocal(unityNode, unityDefParent);
            }
            else if (connectNode)
            {
                Utility.SetParentKeepLocal(connectNode, connectNodeDefParent);
            }
            connectNodeName = null;
            connectNode = null;
            connectNodeDefParent = null;
        }

		if (parent != null)
		{
			if(reference)
			{
				// Leaves the parent's refChildList while reference is still true.
				parent.UnityRemoveRefChildList(this);
			}
		}
    }
    public void UnityDeleteRefChild()
    {
        // Iterates over a copy because each DeleteReference removes its frame from refChildList,
        // which would break a loop over the list itself.
        mgCFrame[] tmpRefChildList = refChildList.ToArray();
        foreach(mgCFrame child in tmpRefChildList)
        {
            child.DeleteReference();
        }
        refChildList.Clear();
        refChildList.TrimExcess();
    }

    public List<mgCFrame> refChildList = new List<mgCFrame>();
    public void UnityRemoveRefChildList(mgCFrame child)
    {
        refChildList.Remove(child);
    }

    private mgCFrame unitySearchNode(mgCFrame frame)
    {
        // A frame that already has a node is returned unchanged; otherwise the node is looked up
        // under this frame's node, then under unityRoot.
        if (frame.unityNode)
        {
            return frame;
        }

        if (unityNode)
        {
            Transform child = mgCModel.UnityFindNode(unityNode, frame);
            frame.UnityAttachNode(child);
        }
        else if (unityRoot)
        {
            Transform child = mgCModel.UnityFindNode(unityRoot, frame);
            frame.UnityAttachNode(child);

        }

        // The frame is returned even when no Transform was found.
        return frame;
    }

    public Matrix4x4 UnityLWMatrixToDQ8()
    {
        if (!unityNode)
        {
            // Identity when there is no Unity node.
            return Matrix4x4.identity;
        }

        return Conversion.UnityMatrixToDQ8(unityNode.localToWorldMatrix);
    }
}
