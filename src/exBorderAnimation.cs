/*
 * Animates an exSpriteBorder's height and alpha over animationTime seconds using
 * Time.realtimeSinceStartup, so the timing ignores Time.timeScale. Play starts the height growth
 * and either a one-way fade or an endless ping-pong fade. PlayReverse fades back to alphaStart,
 * and Rewind stops the forward coroutines and snaps height and alpha to their start values.
 * Coroutines are started and stopped by name, so each name must match its method. Play and
 * PlayReverse do nothing while the border's object is inactive.
 */
using UnityEngine;
using System.Collections;

public class ExBorderAnimation : MonoBehaviour
{
    public float startHeight;
    public float endHeight;
    public float alphaStart;
    public float alphaEnd;

    public float animationTime = 0.5f;

    public exSpriteBorder border;
    public bool scale;
    public bool alpha;
    public bool pingpongAnim;

    Color borderCol;


	void Start ()
    {
        // The border starts at alphaStart only when alpha animation is on, and AlphaRewind skips
        // an inactive border.
        if (alpha)
        {
            AlphaRewind();
        }
	}
	
	public void Play()
    {
        if (!border.gameObject.activeInHierarchy)
        {
            return;
        }

        if (scale)
        {
            StartCoroutine("ScaleTo");
        }
        if (alpha)
        {
            if (pingpongAnim)
            {
                StartCoroutine("AlphaPingPong");
            }
            else
            {
                StartCoroutine("AlphaTo");
            }
        }
    }

    public void PlayReverse()
    {
        if (!border.gameObject.activeInHierarchy)
        {
            return;
        }

        // Only alpha is reversed; the height stays where ScaleTo left it.
        if (alpha)
        {
            StartCoroutine("AlphaFrom");
        }
    }

    public void Rewind()
    {
        if (scale)
        {
            StopCoroutine("ScaleTo");
            border.height = startHeight;
        }

        if (alpha)
        {
            if (pingpongAnim)
            {
                StopCoroutine("AlphaPingPong");
            }
            else
            {
                StopCoroutine("AlphaTo");
            }
            AlphaRewind();
        }

    }

    public IEnumerator ScaleTo()
    {
        float startTime = Time.realtimeSinceStartup;
        // elapsedTime starts at 0, so the first frame sets startHeight exactly. Each lerp uses the
        // time from before the last update, so the final assignment is what pins endHeight.
        float elapsedTime = Time.realtimeSinceStartup - startTime;

        do
        {
            // With animationTime 0.5, startHeight 10 and endHeight 20, the height is 15 at 0.25 s
            // elapsed.
            border.height = Mathf.Lerp(startHeight, endHeight, elapsedTime / animationTime);
            elapsedTime = Time.realtimeSinceStartup - startTime;
            yield return 0;
        } while (elapsedTime < animationTime);

        border.height = endHeight;
    }

    public IEnumerator AlphaTo()
    {
        float startTime = Time.realtimeSinceStartup;
        float elapsedTime = Time.realtimeSinceStartup - startTime;

        // Only alpha changes; the rest of the color is taken from the border when the fade starts.
        borderCol = border.color;
        do
        {
            borderCol.a = Mathf.Lerp(alphaStart, alphaEnd, elapsedTime / animationTime);
            border.color = borderCol;
            elapsedTime = Time.realtimeSinceStartup - startTime;
            yield return 0;
        } while (elapsedTime < animationTime);

        borderCol.a = alphaEnd;
        border.color = borderCol;
    }

    public IEnumerator AlphaFrom()
    {
        float startTime = Time.realtimeSinceStartup;
        float elapsedTime = Time.realtimeSinceStartup - startTime;

        borderCol = border.color;
        do
        {
            borderCol.a = Mathf.Lerp(alphaEnd, alphaStart, elapsedTime / animationTime);
            border.color = borderCol;
            elapsedTime = Time.realtimeSinceStartup - startTime;
            yield return 0;
        } while (elapsedTime < animationTime);

        borderCol.a = alphaStart;
        border.color = borderCol;
    }

    /// <summary>
    /// Runs until stopped by name, fading from start to end and back again and calling Commit each
    /// frame.
    /// </summary>
    IEnumerator AlphaPingPong()
    {
        while (true)
        {
            float startTime = Time.realtimeSinceStartup;
            float elapsedTime = Time.realtimeSinceStartup - startTime;

            borderCol = border.color;
            borderCol.a = alphaStart;
            do
            {
                borderCol.a = Mathf.Lerp(alphaStart, alphaEnd, elapsedTime / animationTime);
                border.color = borderCol;
                border.Commit();
                elapsedTime = Time.realtimeSinceStartup - startTime;
                yield return 0;
            } while (elapsedTime < animationTime);

            startTime = Time.realtimeSinceStartup;
            elapsedTime = Time.realtimeSinceStartup - startTime;

            borderCol.a = alphaEnd;
            do
            {
                borderCol.a = Mathf.Lerp(alphaEnd, alphaStart, elapsedTime / animationTime);
                border.color = borderCol;
                border.Commit();
                elapsedTime = Time.realtimeSinceStartup - startTime;
                yield return 0;
            } while (elapsedTime < animationTime);
        }
    }

    public void AlphaRewind()
    {
        // Returns early for an inactive border, so Rewind leaves that border's alpha unchanged.
        if (!border.gameObject.activeInHierarchy)
        {
            return;
        }

        borderCol = border.color;
        borderCol.a = alphaStart;
        border.color = borderCol;
    }

}
