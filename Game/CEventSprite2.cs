/*
 * Stores the look of one 2D event sprite (texture name, position, scale, rotation, color, output
 * size and source UV rectangle) and submits it through the draw manager's primitive drawer. The
 * setters only store values; NormalDraw calls Draw only while the draw flag is set, and Draw turns
 * the stored size, scale and rotation into vertices around mPos for the chosen sprite type.
 */
using UnityEngine;

public class CEventSprite2
{
	public enum SPRITETYPE
	{
		EST_NON = -1,
		EST_SCREEN,
		EST_PRIM,
		EST_MAX
	}

	protected string mTexName;
	protected Vector3 mPos;
	protected Color mColor;
	protected float mRotz;
	protected float mScaleW;
	protected float mScaleH;
	protected int[] mPutSize;
	protected int[] mGetUV;
	protected int[] mGetSize;
	protected SPRITETYPE mType;
	protected int mTexb;
	protected int mAlphab;
	protected bool mDrawFlag;

	public CEventSprite2()
	{
		mPutSize = new int[2];
		Initialize();
	}

	public void Initialize()
	{
		mTexName = string.Empty;
		mPos = Vector3.zero;
		// Channels start at 128 rather than Unity's usual 0 to 1 range; Draw hands mColor to
		// drawPrim.Color exactly as stored.
		mColor.r = mColor.g = mColor.b = mColor.a = 128f;
		mRotz = 0f;
		mScaleW = mScaleH = 1f;
		// Sizes and UV values start at zero, so the sprite covers no area until SetPutSize and
		// SetUvSize are called.
		mPutSize = new int[2];
		for (int i = 0; i < mPutSize.Length; i++)
		{
			mPutSize[i] = 0;
		}
		mGetUV = new int[2];
		for (int i = 0; i < mGetUV.Length; i++)
		{
			mGetUV[i] = 0;
		}
		mGetSize = new int[2];
		for (int i = 0; i < mGetSize.Length; i++)
		{
			mGetSize[i] = 0;
		}
		mType = SPRITETYPE.EST_NON;
		mTexb = -1;
		mAlphab = 1;
		mDrawFlag = false;
	}

	public void SetTexture(string name, int texb)
	{
		mTexName = name;
		mTexb = texb;
	}

	public void SetSpriteType(SPRITETYPE type)
	{
		mType = type;
	}

	public SPRITETYPE GetSpriteType()
	{
		return mType;
	}

	public void SetPosition(Vector3 pos)
	{
		mPos = pos;
	}

	public Vector3 GetPosition()
	{
		return mPos;
	}

	public void SetScale(float w, float h)
	{
		mScaleW = w;
		mScaleH = h;
	}

	public float GetScaleW()
	{
		return mScaleW;
	}

	public float GetScaleH()
	{
		return mScaleH;
	}

	public void SetRotZ(float rotz)
	{
		mRotz = rotz;
	}

	public float GetRotZ()
	{
		return mRotz;
	}

	public void SetColor(Color col)
	{
		mColor = col;
	}

	public Color GetColor()
	{
		return mColor;
	}

	public void SetPutSize(int width, int height)
	{
		mPutSize[0] = width;
		mPutSize[1] = height;
	}

	/// <summary>
	/// u, v is the region's origin and width, height its extent; Draw adds them together to get the
	/// far corner.
	/// </summary>
	public void SetUvSize(int u, int v, int width, int height)
	{
		mGetUV[0] = u;
		mGetUV[1] = v;
		mGetSize[0] = width;
		mGetSize[1] = height;
	}

	public void SetAlphaBlend(int alphab)
	{
		mAlphab = alphab;
	}

	public void SetDrawFlag(bool flag)
	{
		mDrawFlag = flag;
	}

	public void NormalDraw()
	{
		if (mDrawFlag)
		{
			Draw();
		}
	}

	public void Draw()
	{
		mgCDrawManager drawMgr = mglib.mgGetDrawManager();
		mgCTexture cTexture;
		// An empty name leaves cTexture null, which draws an untextured quad in mColor with
		// texture mapping off.
		if (mTexName.Length == 0)
		{
			cTexture = null;
		}
		else
		{
			cTexture = drawMgr.GetTextureManager().GetTexture(mTexName);
		}
		mgCDrawPrim drawPrim = drawMgr.BeginDrawPrim();
		drawPrim.DepthTestEnable(true);
		drawPrim.DepthTest(0);
		if (cTexture != null)
		{
			drawPrim.TextureMapEnable(true);
		}
		else
		{
			drawPrim.TextureMapEnable(false);
		}
		drawPrim.AlphaBlendEnable(true);
		drawPrim.AlphaBlend(mAlphab);
		drawPrim.AlphaTestEnable(false);
		drawPrim.Bilinear(1);
		// Put size times scale, halved below into extents, so mPos is the centre: a 64-wide sprite
		// at scale 1.5 spans 48 to either side.
		float width = (float)mPutSize[0] * mScaleW;
		float height = (float)mPutSize[1] * mScaleH;
		switch (mType)
		{
		case SPRITETYPE.EST_SCREEN:
			drawPrim.Coord(mgCDrawPrim.COORD.COORD_SCREEN);
			width /= 2f;
			height /= 2f;
			// A rotation past the threshold rotates the corners (-w,-h), (w,-h), (-w,h), (w,h) by
			// mRotz radians and sends them as a triangle strip in that order, so each meets its UV
			// corner; with w 48 and h 24 a quarter turn moves (-48,-24) to (24,-48).
			if (Mathf.Abs(mRotz) > 1.401298e-22f)
			{
				float sin = Mathf.Sin(mRotz);
				float cos = Mathf.Cos(mRotz);
				float x0 = -width * cos - -height * sin;
				float y0 = -width * sin + -height * cos;
				float x1 = width * cos - -height * sin;
				float y1 = width * sin + -height * cos;
				float x2 = -width * cos - height * sin;
				float y2 = -width * sin + height * cos;
				float x3 = width * cos - height * sin;
				float y3 = width * sin + height * cos;
				drawPrim.Begin(mgCDrawPrim.DRAW_PRIM.PRIM_TRIANGLE_STRIP);
				if (cTexture != null)
				{
					drawPrim.Texture(cTexture);
					drawPrim.Color(mColor);
					drawPrim.TextureCrd(mGetUV[0], mGetUV[1]);
					// The int cast truncates each vertex coordinate toward zero.
					drawPrim.Vertex((int)((float)mPos.x + x0), (int)((float)mPos.y + y0));
					drawPrim.TextureCrd(mGetUV[0] + mGetSize[0], mGetUV[1]);
					drawPrim.Vertex((int)((float)mPos.x + x1), (int)((float)mPos.y + y1));
					drawPrim.TextureCrd(mGetUV[0], mGetUV[1] + mGetSize[1]);
					drawPrim.Vertex((int)((float)mPos.x + x2), (int)((float)mPos.y + y2));
					drawPrim.TextureCrd(mGetUV[0] + mGetSize[0], mGetUV[1] + mGetSize[1]);
					drawPrim.Vertex((int)((float)mPos.x + x3), (int)((float)mPos.y + y3));
				}
				else
				{
					drawPrim.Color(mColor);
					drawPrim.Vertex((int)((float)mPos.x + x0), (int)((float)mPos.y + y0));
					drawPrim.Vertex((int)((float)mPos.x + x1), (int)((float)mPos.y + y1));
					drawPrim.Vertex((int)((float)mPos.x + x2), (int)((float)mPos.y + y2));
					drawPrim.Vertex((int)((float)mPos.x + x3), (int)((float)mPos.y + y3));
				}
				drawPrim.End();
			}
			else
			{
				// Without rotation, one sprite primitive is drawn from two opposite corners,
				// paired with the region's two opposite UV corners.
				drawPrim.Begin(mgCDrawPrim.DRAW_PRIM.PRIM_SPRITE);
				if (cTexture != null)
				{
					drawPrim.Texture(cTexture);
					drawPrim.Color(mColor);
					drawPrim.TextureCrd(mGetUV[0], mGetUV[1]);
					drawPrim.Vertex((int)((float)mPos.x - width), (int)((float)mPos.y - height));
					drawPrim.TextureCrd(mGetUV[0] + mGetSize[0], mGetUV[1] + mGetSize[1]);
					drawPrim.Vertex((int)((float)mPos.x + width), (int)((float)mPos.y + height));
				}
				else
				{
					drawPrim.Color(mColor);
					drawPrim.Vertex((int)((float)mPos.x - width), (int)((float)mPos.y - height));
					drawPrim.Vertex((int)((float)mPos.x + width), (int)((float)mPos.y + height));
				}
				drawPrim.End();
			}
			break;
		case SPRITETYPE.EST_PRIM:
			drawPrim.DepthTestEnable(true);
			drawPrim.DepthTest(mgCDrawPrim.ZTEST.ZTEST_GREATER);
			drawPrim.ZMask(1);
			drawPrim.Bilinear(0);
			drawPrim.Coord(mgCDrawPrim.COORD.COORD_PRIM);
			break;
		// Any other type clears the draw flag, so NormalDraw stops drawing until the flag is set
		// again.
		default:
			mDrawFlag = false;
			break;
		}
	}
}
