/*
 * Keeps the borders of a sliced MBSprite foreground in proportion as the bar shrinks. Each Update
 * clamps the value to 0..1 and works out the filled length along the bar's axis. Once that length
 * is no larger than the atlas sprite's size, it shrinks the two end borders in proportion and
 * pushes them to the sprite with SetBorder. OnEnable zeroes the stored borders and the sprite's
 * borders, so the next update recomputes them.
 */
using UnityEngine;

/// <summary>
/// A simple progress bar.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("IXRAREL/Progress Bar")]
public class MBProgressBar : UIProgressBar
{
    /// <summary>
    /// Border sizes in pixels. Zero, or a value at least the sprite's size, is replaced by a third
    /// of the sprite's width or height on the next update.
    /// </summary>
    protected float mBorderLeft   = 0.0f;
    protected float mBorderTop    = 0.0f;
    protected float mBorderRight  = 0.0f;
    protected float mBorderBottom = 0.0f;

    void OnEnable()
    {
        if (mFG != null)
        {
            mBorderLeft   = 0.0f;
            mBorderTop    = 0.0f;
            mBorderRight  = 0.0f;
            mBorderBottom = 0.0f;
            MBSprite spr = mFG as MBSprite;
            if (spr != null)
            {
                spr.SetBorder(0, 0, 0, 0);    
            }    
        }   
    }
    
    protected void Update()
    {
        UpdateProgressBar();
    }

    protected void UpdateProgressBar()
    {
        if (mFG == null)
        {
            return;
        }
        MBSprite mbSpr = mFG as MBSprite;
        // Only an MBSprite foreground is handled; any other kind leaves the bar untouched.
        if (mbSpr == null) return;
        UISpriteData atlasSpr = mbSpr.GetAtlasSprite();

        Vector4 border = mFG.border;

        float val = value;

        if (val < 0.0f)
        {
            val = 0.0f;
        }
        else if (val > 1.0f)
        {
            val = 1.0f;
        }
        
        // Horizontal bars adjust the left and right borders (x and z); otherwise top and bottom
        // are computed and also written into x and z.
        if(isHorizontal)
        {
            if(mBorderLeft >= atlasSpr.width || mBorderLeft <= 0.0f)
                mBorderLeft = atlasSpr.width * 0.33f;

            if(mBorderRight >= atlasSpr.width || mBorderRight <= 0.0f)
                mBorderRight = atlasSpr.width * 0.33f;

            // For example, value 0.5 on a 200-wide foreground gives 100. With a 60-wide atlas
            // sprite the left border becomes 60*0.33=19.8, used in full because 100 > 60.
            float imgWidth = val * mFG.width;
            
            if (imgWidth > atlasSpr.width)
            {
                border.x = mBorderLeft;
                border.z = mBorderRight;
            }
            else
            {
                // At or below the sprite's width, borders shrink linearly: a 30-wide fill gives
                // 19.8*30/60=9.9.
                border.x = mBorderLeft * imgWidth / atlasSpr.width;
                border.z = mBorderRight * imgWidth / atlasSpr.width;
            }
        }
        else
        {
            if(mBorderTop >= atlasSpr.height || mBorderTop <= 0.0f)
                mBorderTop = atlasSpr.height * 0.33f;

            if(mBorderBottom >= atlasSpr.height || mBorderBottom <= 0.0f)
                mBorderBottom = atlasSpr.height * 0.33f;

            float imgHeight = val * mFG.height;

            if (imgHeight > atlasSpr.height)
            {
                border.x = mBorderTop;
                border.z = mBorderBottom;
            }
            else
            {
                border.x = mBorderTop * imgHeight / atlasSpr.width;
                border.z = mBorderBottom * imgHeight / atlasSpr.width;
            }
        }
        
        // The int cast truncates, so 9.9 becomes 9. y and w keep the values read from mFG.border.
        mbSpr.SetBorder((int)border.x, (int)border.y, (int)border.z, (int)border.w);

        return;
    }
}
