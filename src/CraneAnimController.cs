/*
 * Fires Animator triggers for the crane's idle, reach-up and reach-down states, starting in idle;
 * the names must match the controller's trigger parameters.
 */
using UnityEngine;

public class CraneAnimController : MonoBehaviour
{
    [SerializeField]
    Animator anim;

    string anim_idle = "Idle";
    string anim_Reach_up = "Reach_up";
    string reach_down = "Reach_down";

    public GameObject currentLight;



    void Start ()
    {
        anim.SetTrigger(Animator.StringToHash(anim_idle));
    }


    public void Reach_up()
    {
        anim.SetTrigger(Animator.StringToHash(anim_Reach_up));
    }
    
    public void Reach_down()
    {
        anim.SetTrigger(Animator.StringToHash(reach_down));
    }
}
