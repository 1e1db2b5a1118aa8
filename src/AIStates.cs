/*
 * Maps the Monkey component's animState to the Animator each frame. It sets the trigger that
 * matches the state, and it keeps setting that trigger on every frame the state lasts. When
 * isHanuman is set, Idle turns the MonkeyBtnManager teleport button on and Walk turns it off.
 */
using UnityEngine;

public class AIStates : MonoBehaviour
{
    public bool isHanuman;
    private Monkey monkeyScript;
    private Animator anim;

    // Use this for initialization
    void Start()
    {
        // Update reads both cached components without null checks, so Monkey and Animator must sit
        // on this same GameObject.
        monkeyScript = GetComponent<Monkey>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        switch (monkeyScript.animState)
        {
            case AnimState.Idle:
                anim.SetTrigger("Idle");
                if (isHanuman) Singleton<MonkeyBtnManager>.instance.SetTeleportAvailability(true);
                break;
            case AnimState.Taunt:
                anim.SetTrigger("Taunt");
                break;
            case AnimState.Walk:
                anim.SetTrigger("Walk");
                if (isHanuman) Singleton<MonkeyBtnManager>.instance.SetTeleportAvailability(false);
                break;
            case AnimState.Attack:
                anim.SetTrigger("Attack");
                break;
            case AnimState.Berserk:
                anim.SetTrigger("Berserk");
                break;
            case AnimState.Die:
                // Die jumps straight to the MonkeyDie state with Play instead of setting a
                // trigger, so it starts at once whatever transitions the controller defines.
                anim.Play("MonkeyDie");
                break;
            case AnimState.Healing:
                anim.SetTrigger("Healing");
                break;
        }
    }
}
