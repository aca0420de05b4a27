/*
 * Moves a HUD element with a GameObjectAnimation in step with story dialogs and the end of a game.
 * When a dialog starts, the element jumps to its last frame, and when the dialog ends, or the
 * mission description closes if one exists, it plays in reverse. The end-game animation plays it
 * forward. On game finish it is stopped and rewound unless placeOnScreenAtEndGame is false. Game
 * manager events are held only while the component is enabled, while story events are held from
 * Awake to OnDestroy.
 */
using ParkingGame;
using ParkingGame.Gameplay;
using ParkingGame.Story;
using UnityEngine;

public class HUDElementAnimationController : MonoBehaviour
{
    public GameObjectAnimation gameObjectAnimation;
    public GUIMember[] guiMembers;
	public bool placeOnScreenAtEndGame = true;

    private void Awake()
    {
        if (StoryManager.Instance != null)
        {
            // When a mission description exists, its closing replaces DialogFinished as the cue
            // for the reverse play.
            StoryManager.Instance.DialogStarted += HandleDialogStarted;

            if (StoryMissionDecription.Instance != null)
            {
                StoryMissionDecription.Instance.MissionDescriptionClosed += HandleDialogFinished;
            }
            else
            {
                StoryManager.Instance.DialogFinished += HandleDialogFinished;
            }
        }
    }

    void Start()
    {
        if (gameObjectAnimation == null)
        {
            gameObjectAnimation = gameObject.GetComponent<GameObjectAnimation>();
        }

        // Puts the element at its first frame before any dialog or end-game event arrives; null
        // guiMembers slots are skipped.
        gameObjectAnimation.Rewind();
        for (int i = 0; i < guiMembers.Length; i++)
        {
            if (guiMembers[i] != null)
            {
                guiMembers[i].Initialize();
            }
        }
    }

    private void HandleDialogFinished()
    {
        // Dialog events that arrive while the object is inactive in the hierarchy are ignored.
        if (gameObject.activeInHierarchy)
        {
            gameObjectAnimation.PlayReverse();
        }
    }

    private void HandleDialogStarted()
    {
        if (gameObject.activeInHierarchy)
        {
            gameObjectAnimation.SetLastFrame();
        }
    }

    void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.EndGameAnimationStarted -= HandleAnimationStarted;
        }

        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameFinished -= HandleGameFinished;
        }

        if (StoryManager.Instance != null)
        {
            // Both dialog-end sources are removed because Awake subscribed only one of them, and
            // removing an absent handler does nothing.
            StoryManager.Instance.DialogStarted -= HandleDialogStarted;
            StoryManager.Instance.DialogFinished -= HandleDialogFinished;
        }

        if (StoryMissionDecription.Instance != null)
        {
            StoryMissionDecription.Instance.MissionDescriptionClosed -= HandleDialogFinished;
        }
    }

    void OnEnable()
    {
        // Subscribed on each enable and removed on disable, so a disabled element misses end-game
        // events.
        GameManager.Instance.EndGameAnimationStarted += HandleAnimationStarted;
        GameManager.Instance.GameFinished += HandleGameFinished;
    }

    void OnDisable()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.EndGameAnimationStarted -= HandleAnimationStarted;
        }

        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameFinished -= HandleGameFinished;
        }
    }

    private void HandleAnimationStarted()
    {
        if (gameObjectAnimation != null)
        {
            gameObjectAnimation.Play();
        }
    }

    private void HandleGameFinished()
    {
		if(gameObjectAnimation != null && placeOnScreenAtEndGame)
		{
			// Stopping first halts any running end-game play before the rewind to the first frame.
			gameObjectAnimation.Stop();
			gameObjectAnimation.Rewind();
		}
    }
}
