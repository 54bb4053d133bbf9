using System;
using UnityEngine;

public class AlchemyPotAnimationPlayer
{
    /// <summary>
    /// アニメーション
    /// </summary>
    private Animation	anim;
    
    /// <summary>
    /// アニメーション名簿
    /// </summary>
    private String[]	animationName = null;
    /// <summary>
    /// Animのアクセサ
    /// </summary>
    public Animation Anim
    {
      get{ return anim; }
      set{ anim = value; }
    }
    /// <summary>
    /// AnimationNameのアクセサ
    /// </summary>
    public String[] AnimationName
    {
      get{ return animationName; }
      set{ animationName = value; }
    }
    /// <summary>
    /// アニメを実行させる
    /// </summary>
    /// <param name="id">If set to <c>true</c> identifier.</param>
    /// <param name="loop">If set to <c>true</c> loop.</param>
    public void Play( int id, bool loop = false )
    {
      if( loop )
      {
        anim.wrapMode = WrapMode.Loop;
      }
      else
      {
        anim.wrapMode = WrapMode.Once;
      }
      anim.Play( animationName[ id ] );
    }

    /// <summary>
    /// アニメ稼働中かどうかを返す
    /// </summary>
    /// <returns><c>true</c>, if play was ised, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool IsPlay( int id )
    {
      return anim.IsPlaying( animationName[ id ] );
    }
    /// <summary>
    /// Stop the specified id.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void Stop( int id )
    {
        anim.Stop( animationName[ id ] );
    }
}
