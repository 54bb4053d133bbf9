/*
 * Holds the pose record passed between effect layers, a transform matrix plus a color that
 * children combine with their own values. Enums name the billboard modes, control ids, parameter
 * slots, interpolation options and random types.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using MagicaString = System.String;


public static partial class geff
{
    // epv.
    public enum BBOARD
    {
        BBOARD_OFF,				// 直進方向まで決める（フレームが回転してもエミッタ軸がブレない）
        BBOARD_ON,				// 画面正面方向をｚに合わせる（画面回転すると全く別になる）
        BBOARD_ON_Y,			// Ｙ軸をみつめる
    }

    // epv.
    public class CEffPoseInfo
    {
        public Matrix4x4 Matrix;		// 座標変換行列
        public Vector4 Color;			// 色

        public CEffPoseInfo()
        {
            // Starts as the identity transform with the color from mgUnitVectorW.
            mg_calc.mgUnitMatrix(out Matrix);
            mg_calc.mgUnitVectorW(out Color);
        }

        public CEffPoseInfo Clone()
        {
            // MemberwiseClone copies Matrix and Color, both value types, so the emitter can move
            // the clone's translation without changing the original.
            return (CEffPoseInfo)this.MemberwiseClone();
        }
        
        // GetPose したＰｏｓｅをもとにして演算した値を獲得する
        public void ApplyPos(ref Vector4 p0, Vector4 p1)
        {
            mg_calc.mgApplyMatrixW1(out p0, Matrix, p1);
        }

        public void ApplyRot(ref Vector4 p0, Vector4 p1)
        {
            p0 = p1;
        }

        public void ApplyScl(ref Vector4 s0, Vector4 s1)
        {
            s0 = s1;
        }

        public void ApplyCol(ref Vector4 c0, Vector4 c1)
        {
            mg_calc.mgMulVector(out c0, Color, c1);
        }

        public void ApplyRgb(ref Vector4 c0, Vector4 c1)
        {
            // c0 is overwritten by the product, so its old alpha is saved first and only the RGB
            // part takes the pose color.
            float wk = c0.w;
            mg_calc.mgMulVector(out c0, Color, c1);
            c0.w = wk;
        }

        public void ApplyAlpha(ref float a0, float a1)
        {
            // Example: a1 of 0.5 with Color[3] of 0.8 gives 0.4.
            a0 = a1 * Color[ 3 ];
        }

        public void ScaleOff()
        {
            // Normalises the three axis columns, so the matrix keeps rotation and the translation
            // column but loses scale.
            Vector4 v0 = Matrix.GetColumn(0), v1 = Matrix.GetColumn(1), v2 = Matrix.GetColumn(2);

            mg_calc.mgVu0Normalize(out v0, v0);
            mg_calc.mgVu0Normalize(out v1, v1);
            mg_calc.mgVu0Normalize(out v2, v2);
            Matrix.SetColumn(0, v0);
            Matrix.SetColumn(1, v1);
            Matrix.SetColumn(2, v2);
        }

        public void GetScale(out Vector4 scale)
        {
            // The length of each axis column is the scale on that axis, and w is set to 0;
            // CEffectEmitter uses this to scale emitter vertices when scale is off.
            scale.x = mg_calc.mgDistVector(Matrix.GetColumn(0));
            scale.y = mg_calc.mgDistVector(Matrix.GetColumn(1));
            scale.z = mg_calc.mgDistVector(Matrix.GetColumn(2));
            scale.w = 0.0f;
        }
    }

    // epv.
    public interface EffListBase
    {
        string GetName();
        bool IsNull();
    }

    // 制御陣　必要？
    public enum ECTRL_LV
    { NONE = 0, STEP = 1, ANIME = 2, NUM };

    // 制御陣　必要？
    public enum EFF_CTRL_ID
    {
        ECTRL_ABSTRACT = -1,
        ECTRL_BASE = 0,
        ECTRL_INIT,
        ECTRL_VELO_ACC_INIT,
        ECTRL_VELO_ACC_POS,
        ECTRL_VELO_ACC_ROT,
        ECTRL_VELO_ACC_SCL,
        ECTRL_VELO_ACC_TEX,
        ECTRL_VELO_ACC_COL,
        ECTRL_VELO_ACC_RGBA,
        ECTRL_RAND_INIT,
        ECTRL_RAND_INIT_POS,
        ECTRL_RAND_INIT_ROT,
        ECTRL_RAND_INIT_SCL,
        ECTRL_RAND_INIT_TEX,
        ECTRL_RAND_INIT_RGB,
        ECTRL_RAND_INIT_ALPHA,
        ECTRL_RAND_INIT_RGBA,
        ECTRL_TEXRNDINDEX,
        ECTRL_TEXANIME,
        ECTRL_END
    };

    // インスの属性
    public enum INST
    {
        /// <summary>
        /// Aliases share values, with POS, X, R and U all 0, so the enum is only a set of indices.
        /// </summary>
        POS = 0, ROT = 1, SCL = 2, COL = 3, TEX = 4,		// パラメータ指定のためのスイッチ用など
        X = 0, Y = 1, Z = 2, W = 3,							// ベクトルアドレッシング用(queは固定なので、例外)
        R = 0, G = 1, B = 2, A = 3,							// 色
        U = 0, V = 1										// 墓
    };

    // オプションの何か
    public enum OPTION
    {
        IT_HOLD = 0, IT_LINEAR, IT_SPLINE, IT_BEZIER,				// 補間タイプ（IT_BEZIERは未実装）
        KIT_CLAMP = 0, KIT_REPEAT,							// キー超過時の動作
    };

    // 乱数の何か
    public enum RND
    {
        /// <summary>
        /// NONE equals SYNC_OFF, so the RND.NONE sync type set by GenRandVector.Reset means no
        /// syncing.
        /// </summary>
        NONE = 0, UNI = 1, NORM = 2,						// 乱数タイプ
        SYNC_OFF = 0, SYNC_XYZ = 1, SYNC_XY = 2, SYNC_XZ = 3, SYNC_YZ = 4	// 同調タイプ
    };
}
