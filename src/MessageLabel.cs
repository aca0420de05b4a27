using System.Collections;
using UnityEngine;

public enum MessageStyle
{
    Default
}

public class MessageLabel : MonoBehaviour
{
    public exSpriteFont font;
    public GameObject[] styleIcons = new GameObject[0];

    MessageDisplayManager.Message current;
    Vector3 scale;

    public event System.Action<MessageDisplayManager.Message> AnimationFinished;
    private void OnAnimationFinished(MessageDisplayManager.Message message)
    {
        if (AnimationFinished != null)
            AnimationFinished(message);
    }

    void Awake()
    {
        scale = transform.localScale;
        if (font == null)
            font = GetComponent<exSpriteFont>();
    }

    public void HideAllIcons()
    {
        foreach (GameObject icon in styleIcons)
            icon.SetActive(false);
    }

    public void ApplyStyle(MessageStyle style)
    {
        HideAllIcons();
        if ((int)style < styleIcons.Length)
            styleIcons[(int)style].SetActive(true);
    }

    public void StartAnimation(float duration, float textAnimationTime, MessageDisplayManager.Message message)
    {
        current = message;
        transform.position = message.position;
        font.text = message.text;
        font.Commit();
        StartCoroutine(Animate(duration, textAnimationTime));
    }

    public void StopAnimation()
    {
        StopAllCoroutines();
        Finish();
    }

    void Finish()
    {
        if (current == null)
            return;
        MessageDisplayManager.Message message = current;
        current = null;
        transform.localScale = scale;
        font.text = string.Empty;
        font.Commit();
        HideAllIcons();
        OnAnimationFinished(message);
    }

    IEnumerator Animate(float duration, float textAnimationTime)
    {
        for (float t = 0; t < textAnimationTime; t += Time.deltaTime)
        {
            transform.localScale = scale * (t / textAnimationTime);
            yield return null;
        }
        transform.localScale = scale;
        yield return new WaitForSeconds(duration);
        Finish();
    }
}
