/*
 * Shows short text messages through a fixed pool of MessageLabel instances, alongside a standalone
 * MessageBubble that sizes a bordered bubble to its text and hides it after a delay. The manager
 * waits for PlacementManager's camera. It then takes that camera's position as the default spot,
 * clones the label prefab messageElementPool times and hooks each clone's AnimationFinished. The
 * DisplayMessage overloads fill in defaults and all lead to one method. That method applies the
 * case mode, refuses a message whose position is still taken, and starts the next label in
 * round-robin order. It returns the label's index as an id for StopMessageDisplay.
 */
using System.Collections.Generic;
using ParkingGame.Gameplay;
using UnityEngine;

public class MessageBubble : MonoBehaviour
{

    public exSpriteBorder border;
    public exSpriteFont font;
    public GameObjectAnimation offscreenAnimation;
    public GameObjectAnimation idleAnimation;

    public Vector2 margin;

    public void DisplayMessage(string text, float duration)
    {
        font.text = text;
        font.Commit();

        // The border is ten times the font's bounding rect plus the margin, and the collider is a
        // tenth of that; a 20 by 4 rect with margin (10, 6) gives a 210 by 46 border and a 21 by
        // 4.6 collider.
        border.width = font.boundingRect.width * 10 + margin.x;
        border.height = font.boundingRect.height * 10 + margin.y;

        BoxCollider collider = offscreenAnimation.GetComponent<Collider>() as BoxCollider;
        collider.size = new Vector3(border.width / 10, border.height / 10, 0);

        offscreenAnimation.Play();
        idleAnimation.Play();
        StartCoroutine(DisplayBubble(text, duration));
    }

    public void HideMessage()
    {
        // Cancels the pending auto-hide in DisplayBubble, so it cannot play the reverse animation
        // again later.
        StopAllCoroutines();
        idleAnimation.Stop();
        offscreenAnimation.PlayReverse();
    }

    public void HideMessageImmediate()
    {
        StopAllCoroutines();
        idleAnimation.Rewind();
        offscreenAnimation.Rewind();
    }

    System.Collections.IEnumerator DisplayBubble(string text, float duration)
    {
        // Waits the display time plus the slide-in length, so duration counts from the end of the
        // slide-in; duration 2 with animationTime 0.5 waits 2.5 seconds.
        yield return new WaitForSeconds(duration + offscreenAnimation.animationTime);
        offscreenAnimation.PlayReverse();
        idleAnimation.Stop();
    }
}

public class MessageDisplayManager : MonoBehaviour
{
    /// <summary>
    /// Applied to every message text before display.
    /// </summary>
    public enum TextDisplayMode
    {
        Normal,
        ForceUpper,
        ForceLower
    }
    public TextDisplayMode textDisplayMode;
    public class Message
    {
        public Vector3 position;
        public int priority;

        public string text;
        /// <summary>
        /// Pool slot of the label that shows this message.
        /// </summary>
        public int index;

        public Message()
        {
            priority = 1;
            position = Vector3.zero;
        }
    }

    public MessageLabel label;
    public MessageLabel[] labels;
    private Camera guiCamera;
    private Vector3 defaultPosition;
    /// <summary>
    /// Next pool slot to use; it wraps modulo messageElementPool.
    /// </summary>
    private int labelIndex = 0;

    MessageBubble currentBubble;

    /// <summary>
    /// Used by the overloads that take no timing values.
    /// </summary>
    float displayMessageDurationDefault = 0.5f;
    float messageTextAnimationTimeDefault = 0.25f;
    
    /// <summary>
    /// Number of labels cloned in Init and the modulus for labelIndex; DisplayMessage needs it to
    /// be at least 1.
    /// </summary>
    public int messageElementPool = 10;

    private List<Message> messages = new List<Message>();

    private static MessageDisplayManager instance;
    public static MessageDisplayManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(MessageDisplayManager)) as MessageDisplayManager;
            }
            return instance;
        }
    }

    public Vector3 DefaultPosition
    {
        get
        {
            return defaultPosition;
        }
    }

    void Start()
    {
        // Init needs the GUI camera, so it runs now if the camera exists and otherwise on
        // CameraLoaded.
        if (PlacementManager.Instance.Cam != null)
        {
            Init();
        }
        else
        {
            PlacementManager.Instance.CameraLoaded += HandleCameraLoaded;
        }
    }

    void OnDestroy()
    {
        PlacementManager.Instance.CameraLoaded -= HandleCameraLoaded;
    }

    void HandleCameraLoaded()
    {
        PlacementManager.Instance.CameraLoaded -= HandleCameraLoaded;
        Init();
    }

    void Init()
    {
        guiCamera = PlacementManager.Instance.Cam;
        // Messages appear by default at the camera's x and y, at this object's own z depth.
        defaultPosition = guiCamera.transform.position;
        defaultPosition.z = transform.position.z;

        InitializeLabelInstances();
        HideAllIcons();
        GameManager.Instance.GameFinished += HandleGameFinished;
        // All label animations are stopped both on game finish and on level load.
        GameManager.Instance.LevelLoaded += HandleGameFinished;
    }

    private void HandleGameFinished()
    {
        foreach (MessageLabel item in labels)
        {
            item.StopAnimation();
        }
    }

    void InitializeLabelInstances()
    {
        labels = new MessageLabel[messageElementPool];
        for (int i = 0; i < messageElementPool; i++)
        {
            labels[i] = Instantiate(label);
            labels[i].transform.parent = this.transform;
            // Each label hands its Message back when its animation ends, which removes it from
            // messages and frees its position.
            labels[i].AnimationFinished += HandleAnimationFinished;
        }
    }

    void HandleAnimationFinished(Message obj)
    {
        messages.Remove(obj);
    }

    void HideAllIcons()
    {
        foreach (MessageLabel item in labels)
        {
            item.HideAllIcons();
        }
    }

    public int DisplayMessage(string message)
    {
        return DisplayMessage(message, defaultPosition);
    }

    public int DisplayMessage(string message, float textAnimationTime, float duration)
    {
        return DisplayMessage(message, MessageStyle.Default, defaultPosition, textAnimationTime, duration);
    }

    public int DisplayMessage(string message, Vector3 position)
    {
        return DisplayMessage(message, MessageStyle.Default, position, messageTextAnimationTimeDefault, displayMessageDurationDefault);
    }

    public int DisplayMessage(string message, MessageStyle style)
    {
        return DisplayMessage(message, style, defaultPosition, messageTextAnimationTimeDefault, displayMessageDurationDefault);
    }

    public int DisplayMessage(string message, MessageStyle style, Vector3 position)
    {
        return DisplayMessage(message, style, position, messageTextAnimationTimeDefault, displayMessageDurationDefault);
    }

    public int DisplayMessage(string message, MessageStyle style, float textAnimationTime, float duration)
    {
        return DisplayMessage(message, style, defaultPosition, textAnimationTime, duration);
    }

    public int DisplayMessage(string messageText, MessageStyle style, Vector3 position, float textAnimationTime, float duration)
    {
        Message item = new Message();
        item.position = position;
        switch (textDisplayMode)
        {
            case TextDisplayMode.Normal:
                item.text = messageText;
                break;
            case TextDisplayMode.ForceUpper:
                item.text = messageText.ToUpper();
                break;
            case TextDisplayMode.ForceLower:
                item.text = messageText.ToLower();
                break;
            default:
                item.text = messageText;
                break;
        }

        item.index = labelIndex;

        Message existingMessage = GetMessageInPosition(position);

        // A new message replaces one at the same position only if it outranks it; every Message is
        // built here with priority 1, so a message still at that position makes this return -1.
        if (existingMessage != null)
        {
            //check priority

            if (existingMessage.priority >= item.priority)
                return -1;

            labels[item.index].StopAnimation();
        }

        messages.Add(item);

        MessageLabel label = labels[labelIndex];
        label.StopAnimation();
        label.ApplyStyle(style);
        label.StartAnimation(duration, textAnimationTime, item);
        
        int result = labelIndex;
        // With a pool of 10, slot 9 is returned and labelIndex wraps to 0, so the eleventh message
        // reuses the first label.
        labelIndex = (labelIndex + 1) % messageElementPool;
        return result;
    }

    /// <summary>
    /// Ids outside the pool, including the -1 returned for a refused message, are ignored.
    /// </summary>
    public void StopMessageDisplay(int messageId)
    {
        if (messageId >= 0 && messageId < labels.Length)
            labels[messageId].StopAnimation();
    }

    /// <summary>
    /// Unity's Vector3 equality is approximate, so positions within a tiny tolerance count as the
    /// same spot; returns the first match or null.
    /// </summary>
    Message GetMessageInPosition(Vector3 position)
    {
        foreach (Message message in messages)
        {
            if (message.position == position)
                return message;
        }

        return null;
    }
}
