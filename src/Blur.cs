/*
 * Gives a sprite a motion trail. Awake builds BlurIterations disabled child copies of the sprite,
 * each drawn behind it and fainter than the one before. ActivateBlur and DeactivateBlur switch the
 * copies on and off. While the trail is on, Update keeps the sprite's last two positions and lines
 * the copies up behind it along the latest movement.
 */
using System.Collections.Generic;
using UnityEngine;

public class Blur : MonoBehaviour
{
    public SpriteRenderer BlurOriginSprite;
    public List<SpriteRenderer> blurPass = new List<SpriteRenderer>();
    public int BlurIterations = 2;
    public bool MotionBlur;
    /// <summary>
    /// Cleared in Awake when no sprite renderer is found, which stops Update from doing anything
    /// for good.
    /// </summary>
    bool blur = true;
    bool updated;
    Vector3 previousPos = Vector3.zero;
    Vector3 originPos = Vector3.zero;
    /// <summary>
    /// Holds the last non-zero per-frame movement, so a sprite that stops still leaves its trail
    /// spread by its last step.
    /// </summary>
    Vector3 deltaPos = Vector3.zero;


    void Awake ()
    {
        if (BlurOriginSprite == null) 
        {
            BlurOriginSprite = this.gameObject.GetComponent<SpriteRenderer>();
            if (BlurOriginSprite == null)
            {
                Debug.Log("There isnt any Sprite Renderer attached to (" + this.name + ") gameobject");
                blur = false;
                return;
            }            
        }

        // Alpha steps: with 2 iterations solidPass is 85, so copy 0 gets 170/255 (about 0.67) and
        // copy 1 gets 85/255 (about 0.33).
        float solidPass = (255f / (BlurIterations + 1));
        for (int i = 0; i < BlurIterations; i++)
        {
            GameObject newSprite = new GameObject("Blur_" + i);
            newSprite.transform.parent = BlurOriginSprite.transform;
            newSprite.transform.localPosition = Vector3.zero;
            newSprite.transform.localScale = Vector3.one;
            SpriteRenderer newSpriteRenderer = newSprite.AddComponent<SpriteRenderer>();
            // Each copy sorts one step further behind the sprite than the copy before it, on the
            // same sorting layer.
            newSpriteRenderer.sortingOrder = BlurOriginSprite.sortingOrder - (1 + i);
            newSpriteRenderer.sortingLayerID = BlurOriginSprite.sortingLayerID;
            Color c = BlurOriginSprite.color;
            float alpha = solidPass * (BlurIterations - i);
            c.a = alpha / 255f;
            newSpriteRenderer.color = c;
            newSpriteRenderer.sprite = BlurOriginSprite.sprite;
            newSpriteRenderer.enabled = false;
            blurPass.Add(newSpriteRenderer);
        }
    }
    public void ActivateBlur()
    {
        MotionBlur = true;
        foreach (SpriteRenderer s in blurPass)
        {
            s.enabled = true;
        }
        // Reset so the first frame after activation starts the trail at the sprite's own place; the
        // delta is only recomputed from the following frame.
        updated = false;
    }
    public void DeactivateBlur()
    {
        MotionBlur = false;
        foreach (SpriteRenderer s in blurPass)
        {
            s.enabled = false;
        }
    }

    void Update()
    {
        if (MotionBlur && blur)
        {
            if (!updated)
            {
                previousPos = BlurOriginSprite.transform.position;
            }
            else
            {
                previousPos = originPos;
            }

            originPos = BlurOriginSprite.transform.position;

            if (updated)
            {
                
                if ((originPos - previousPos) == Vector3.zero)
                {
                    Debug.Log("SAME COORDINATES");
                }
                else
                {
                    deltaPos = originPos - previousPos;
                }
            }
            


            // Copies are placed in world space: with previousPos (5,0,0) and deltaPos (1,0,0),
            // copy 0 sits at x 5 and copy 1 at x 3.
            for (int i = 0; i < blurPass.Count; i++)
            {
                if(i == 0)
                {
                    blurPass[0].transform.position = previousPos;
                }
                else
                {
                    blurPass[i].transform.position = previousPos - (deltaPos) * (i+1);
                }
            }
            updated = true;
        }
    }
}
