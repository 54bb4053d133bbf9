/*
 * Moves a point along a smooth 3D path through up to 16 keyed positions. Each key stores a start
 * frame, a frame span to the next key and per-axis cubic coefficients. SetUpSpline must run first:
 * it stores the positions, turns the spans into running start frames and fits a Hermite cubic to
 * each segment. Step advances one frame per call. StepS advances until the point has moved at
 * least the speed distance. Both update the shared current key, current frame and mParam position,
 * and return 1 once the end is reached. GetNowXYZ reads mParam, and Copy duplicates the whole
 * state from another instance.
 */
using UnityEngine;

public class C3DSpline {
    /// <summary>
    /// Capacity of the key table. SetUpSpline needs num not to exceed it, because mSplineKey and
    /// the working point array in SetUpSpline are both sized from it.
    /// </summary>
    public const int SPKEY_MAX = 16;
    //プロパティ
    protected int mKeyNum;	//キーフレームの数
    protected int mNowKey;	//現在のキー
    protected float mNowFrame;	//現在のフレーム
    protected float mSpeed;//スピード
    /// <summary>
    /// Allocated once per instance and reused. After SetUpSpline only the first mKeyNum entries
    /// hold data, and the rest stay zeroed by Initialize.
    /// </summary>
    protected readonly SPLINE_KEY[] mSplineKey = new SPLINE_KEY[SPKEY_MAX];
    /// <summary>
    /// Current position as x, y, z. SetUpSpline, Step, StepS and Copy write it. GetNowXYZ reads it,
    /// and StepS uses it as the point it measures distance from.
    /// </summary>
    protected readonly float[] mParam = new float[3];

    public C3DSpline() {
        // The key objects must exist before Initialize writes their fields; otherwise Initialize
        // would dereference null entries.
        for (int i = 0; i < mSplineKey.Length; i++) {
            mSplineKey[i] = new SPLINE_KEY();
        }
        Initialize();
    }

    /*-----------------------------------------------*/
	///	初期化
	/*-----------------------------------------------*/
    public void Initialize()
    {
	    // Clears every slot, not just the used ones, so keys from an earlier, longer path do not
	    // survive into a shorter one.
	    for(int i=0; i<mSplineKey.Length; i++){
		    mSplineKey[i].frame      = 0;
		    mSplineKey[i].frame_span = 0;
		    for(int j=0; j<3; j++){
			    mSplineKey[i].ai[j] = 0.0f;
			    mSplineKey[i].bi[j] = 0.0f;
			    mSplineKey[i].ci[j] = 0.0f;
			    mSplineKey[i].di[j] = 0.0f;
		    }
	    }
	    mKeyNum		= 0;
	    mNowKey		= 0;
	    mNowFrame	= 0;

	    mSpeed	= 0.0f;
    }

    /*-----------------------------------------------*/
    ///	スプライン曲線 スプラインキーの計算
    /*-----------------------------------------------*/
    public void SetUpSpline(Vector3[] pos, int[] frame, int num, float speed){
	    int i,j;
	    // The two extra slots take copies of the last point, so the slope formulas can read i+1
	    // and i+2 for the final keys without running past the array.
	    Vector3[] vctP = new Vector3[SPKEY_MAX + 2];

	    //初期化
	    Initialize();

	    // An empty path leaves the object cleared with mKeyNum 0, so Step and StepS return 1 at
	    // once.
	    if(num <= 0) return;

	    mKeyNum = num;

	    //スピードの設定
	    mSpeed = speed;
	
	    //座標の代入
	    for(i=0; i<mKeyNum; i++){
		    // pos must hold at least num entries. frame is read at indices below num-1, and also
		    // at index 0 when num is 1, because the last key gets a span of 0.
		    vctP[i] = pos[i];
	    }
	    //１つ前の座標データ
	    vctP[mKeyNum] = pos[mKeyNum-1];

	    //１つ後の座標データ
	    vctP[mKeyNum+1] = pos[mKeyNum-1];

	    //生成直後に動いてしまうのを防止する
	    mParam[0] = pos[0][0];
	    mParam[1] = pos[0][1];
	    mParam[2] = pos[0][2];

	    //フレーム数の代入
	    for(i=0; i<mKeyNum; i++){
		    // Start frames are running sums of the spans. Example: frame {30, 20, x} with num 3
		    // gives keys at frames 0, 30 and 50 with spans 30, 20 and 0.
		    if(i == 0){
			    mSplineKey[i].frame = 0;
			    mSplineKey[i].frame_span = frame[i];
		    }
		    else if(i == mKeyNum-1){//最後のキー
			    mSplineKey[i].frame = mSplineKey[i-1].frame + mSplineKey[i-1].frame_span;
			    mSplineKey[i].frame_span = 0;
		    }
		    else{
			    mSplineKey[i].frame = mSplineKey[i-1].frame + mSplineKey[i-1].frame_span;
			    mSplineKey[i].frame_span = frame[i];
		    }
	    }

	    //キーの計算
    	for(i=0; i<mKeyNum; i++){
            // For each axis the segment is a cubic Hermite curve p(t) = a t^3 + b t^2 + c t + d
            // over t in [0,1]. It runs from y0 to y1 with end slopes diff0 and diff1, both
            // measured per whole segment.
            for (j = 0; j < 3; j++)
            {
                float y0, y1, diff0, diff1;

                y0 = vctP[i][j];
                y1 = vctP[i + 1][j];
                if (i == 0)
                {
                    // The first key takes the plain chord to the next point as its start slope.
                    diff0 = vctP[i + 1][j] - vctP[i][j];
                }
                else
                {
                    // An inner key averages the incoming and outgoing chords, each weighted by the
                    // span of the other segment. The neighbouring segment gets the same slope at
                    // this key as its end slope, so the path stays smooth across the key.
                    diff0 = (((vctP[i + 1][j] - vctP[i][j]) * mSplineKey[i - 1].frame_span) + ((vctP[i][j] - vctP[i - 1][j]) * mSplineKey[i].frame_span)) / (mSplineKey[i - 1].frame_span + mSplineKey[i].frame_span);
                }

                if (i == mKeyNum - 1)
                {
                    // For the last key y0 and y1 are both the final point and this difference is
                    // 0. Its segment is therefore a fixed point whose d coefficients equal the end
                    // position.
                    diff1 = vctP[i + 2][j] - vctP[i + 1][j];
                }
                else
                {
                    // For the second-to-last key the next span is 0 and the chord reads the
                    // duplicated end point, so the formula reduces to 0. The path therefore
                    // arrives at the end with zero slope.
                    diff1 = (((vctP[i + 2][j] - vctP[i + 1][j]) * mSplineKey[i].frame_span) + ((vctP[i + 1][j] - vctP[i][j]) * mSplineKey[i + 1].frame_span)) / (mSplineKey[i].frame_span + mSplineKey[i + 1].frame_span);
                }

                // These follow from p(0)=y0, p(1)=y1, p'(0)=diff0 and p'(1)=diff1. Example: y0 0,
                // y1 10 and both slopes 0 give a -20, b 30, c 0 and d 0, so p(0.5) = -2.5 + 7.5 =
                // 5.
                mSplineKey[i].ai[j] = 2.0f * y0 - 2.0f * y1 + diff0 + diff1;
                mSplineKey[i].bi[j] = -3.0f * y0 + 3.0f * y1 - 2.0f * diff0 - diff1;
                mSplineKey[i].ci[j] = diff0;
                mSplineKey[i].di[j] = y0;
            }
    	}
    }

    /*-----------------------------------------------*/
    ///	現在のフレームをセットする
    /*-----------------------------------------------*/
    public void SetFrame(float frm){
	    // Only the frame changes; mNowKey is not recomputed. Step and StepS move the key forward
	    // by one each time the frame passes the current key's end.
	    mNowFrame = frm;
    }

    /*-----------------------------------------------*/
    ///	スプライン曲線 スプラインにスピードを設定してスプラインを進める
    ///	戻り値	0:移動中   1:移動終了
    /*-----------------------------------------------*/
    public int StepS(){
	    int i;
	    float per,per2,per3,dist;
        Vector3 OldXYZ, NewXYZ;
        OldXYZ = NewXYZ = Vector3.zero;
	    
        // With no path or a single key there is no segment to walk, so the movement is reported as
        // finished.
        if( mKeyNum <= 1 ) return 1;
	    if( mSpeed <= 0 ) return 1;
	    
	    // Advances in 0.001-frame increments until the curve point is at least mSpeed from the
	    // last stored position. This gives a near-constant distance per call whatever the frame
	    // spans are. A 30-frame segment can take up to 30000 iterations.
	    while(true){
		    //フレームを進める
		    mNowFrame += 0.001f;
	    
		    //現在のキーフレームが１つを超えたか
		    if(mNowFrame >= mSplineKey[mNowKey].frame + mSplineKey[mNowKey].frame_span){
			    mNowKey ++;
			
			    //最後のフレームを超えたか
			    if(mNowKey >= mKeyNum){
			    	for(i=0; i<3; i++) mParam[i] = mSplineKey[mKeyNum-1].di[i];
				    mNowKey = mKeyNum-1;
				    mNowFrame = mSplineKey[mNowKey].frame + mSplineKey[mNowKey].frame_span + 100;
				    return 1;
			    }
		    }
		
		    // per is the position within the current segment: 0 at its key, rising toward 1 at the
		    // next key.
		    per = (float)(mNowFrame - mSplineKey[mNowKey].frame) / mSplineKey[mNowKey].frame_span;
		    per2 = per * per;
		    per3 = per2 * per;
	    
		    //現在の座標
		    for(i=0; i<3; i++){
			    OldXYZ[i] = mParam[i];
			    NewXYZ[i] = mSplineKey[mNowKey].ai[i] * per3 + mSplineKey[mNowKey].bi[i] * per2 + mSplineKey[mNowKey].ci[i] * per + mSplineKey[mNowKey].di[i];
		    }
	    
		    //現座標と前回の位置の距離
		    dist = Vector3.Distance(OldXYZ,NewXYZ);
		
		    //距離がスピードを超えたため終了
		    if( dist >= mSpeed ){
			    mParam[0] = NewXYZ[0];
			    mParam[1] = NewXYZ[1];
			    mParam[2] = NewXYZ[2];
			    break;
		    }
	    }
        return 0;
    }

    /*-----------------------------------------------*/
    ///	スプライン曲線 現在のスプラインを進める
    ///	戻り値	0:移動中   1:移動終了
    /*-----------------------------------------------*/
    public int Step(){
	    int i;
        float per, per2, per3;

        if (mKeyNum <= 1) return 1;

	    //フレームを進める
	    mNowFrame +=1.0f;
    
	    //現在のキーフレームが１つを超えたか
	    if(mNowFrame >= mSplineKey[mNowKey].frame + mSplineKey[mNowKey].frame_span){
		    mNowKey ++;
		    
		    //最後のフレームを超えたか
		    if(mNowKey >= mKeyNum - 1){
			    for (i = 0; i < 3; i++) mParam[i] = mSplineKey[mKeyNum - 1].di[i];
                mNowKey = mKeyNum - 1;
			    mNowFrame = mSplineKey[mNowKey].frame + mSplineKey[mNowKey].frame_span + 100.0f;
			    return 1;
		    }
	    }
	    
	    per = ((float)mNowFrame - mSplineKey[mNowKey].frame) / mSplineKey[mNowKey].frame_span;
	    per2 = per * per;
	    per3 = per2 * per;
		
        //現在の座標
        for (i = 0; i < 3; i++)
        {
            // Evaluates the cubic straight into mParam, with no distance check as in StepS.
            mParam[i] = mSplineKey[mNowKey].ai[i] * per3 + mSplineKey[mNowKey].bi[i] * per2 + mSplineKey[mNowKey].ci[i] * per + mSplineKey[mNowKey].di[i];
        }
	    
	    return 0;
    }

    /*-----------------------------------------------*/
    ///	現在のスプライン座標を取得
    /*-----------------------------------------------*/
    public Vector3 GetNowXYZ(){
	    return new Vector3( mParam[0], mParam[1], mParam[2] );
    }

    /*-----------------------------------------------*/
    ///	現在のスプライン座標を取得
    /*-----------------------------------------------*/
    public void GetNowXYZ(ref Vector3 pos){
	    // Same result as the parameterless overload, written through the ref argument.
	    pos = GetNowXYZ();
    }

    /*-----------------------------------------------*/
    ///	現在のスプライン座標を取得
    /*-----------------------------------------------*/
    public void GetNowXYZ(ref float x, ref float y, ref float z){
	    x = mParam[0];
	    y = mParam[1];
	    z = mParam[2];
    }

    /*-----------------------------------------------*/
	///	デバッグ表示
	/*-----------------------------------------------*/
    public void DebugShow()
    {
	    Debug.Log("====================");
	    Debug.Log("mSplineKey");
	    for(int i=0; i<mSplineKey.Length ; i++){
		    Debug.Log("-[" + i + "]");
		    mSplineKey[i].DebugShow();
	    }

        Debug.Log("mKeyNum[" + mKeyNum + "]");
        Debug.Log("mNowKey[" + mNowKey + "]");
        Debug.Log("mNowFrame[" + mNowFrame + "]");

        Debug.Log("mParam["+mParam[0]+"]["+mParam[1]+"]["+mParam[2]+"]");
        Debug.Log("mSpeed[" + mSpeed + "]");
	    Debug.Log("====================");
    }

    /*-----------------------------------------------*/
    ///	スプライン曲線 スプラインの結果をコピー
    /*-----------------------------------------------*/
    public void Copy(C3DSpline obj){

	    // Copies values element by element into this instance's own arrays. Afterwards both
	    // objects hold equal but independent state, including the current key and frame.
	    mKeyNum =  obj.mKeyNum;		//キーフレームの数
	    mNowKey =  obj.mNowKey;		//現在のキー
	    mNowFrame =  obj.mNowFrame;	//現在のフレーム
	    mSpeed = obj.mSpeed;		//スピード

	    for(int i=0; i<mParam.Length; i++) mParam[i] = obj.mParam[i];

	    for(int i=0; i<mSplineKey.Length; i++) mSplineKey[i].Copy(obj.mSplineKey[i]);
    }

    /// <summary>
    /// One key of the path. frame is its running start frame and frame_span the frames until the
    /// next key. ai to di hold the x, y and z coefficients for the powers 3 down to 0, indexed like
    /// Vector3.
    /// </summary>
    protected class SPLINE_KEY{
        public int	frame;
	    public int	frame_span;
	    public readonly float[]	ai;
        public readonly float[] bi;
        public readonly float[] ci;
        public readonly float[] di;

        public SPLINE_KEY()
        {
            // The arrays are created once and never replaced, so Copy and Initialize write into
            // them in place.
            ai = new float[3];
            bi = new float[3];
            ci = new float[3];
            di = new float[3];
        }

        /*-----------------------------------------------*/
        ///	スプライン曲線 スプラインの結果をコピー
        /*-----------------------------------------------*/
        public void Copy(C3DSpline.SPLINE_KEY obj)
        {
            frame = obj.frame;
            frame_span = obj.frame_span;

            for (int i = 0; i < ai.Length; i++) ai[i] = obj.ai[i];
            for (int i = 0; i < bi.Length; i++) bi[i] = obj.bi[i];
            for (int i = 0; i < ci.Length; i++) ci[i] = obj.ci[i];
            for (int i = 0; i < di.Length; i++) di[i] = obj.di[i];
        }

        /*-----------------------------------------------*/
        ///	デバッグ表示
        /*-----------------------------------------------*/
        public void DebugShow()
        {
            Debug.Log("frame[" + frame + "]");
            Debug.Log("frame_span[" + frame_span + "]");

            Debug.Log("ai[" + ai[0] + "][" + ai[1] + "][" + ai[2] + "]");
            Debug.Log("bi[" + bi[0] + "][" + bi[1] + "][" + bi[2] + "]");
            Debug.Log("ci[" + ci[0] + "][" + ci[1] + "][" + ci[2] + "]");
            Debug.Log("di[" + di[0] + "][" + di[1] + "][" + di[2] + "]");
        }
    }
}
