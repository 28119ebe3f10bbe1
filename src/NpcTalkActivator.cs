/*
 * Puts the parent NpcBehaviour into its talk state while this object is enabled, and calls
 * talkExit when it is disabled.
 */
using UnityEngine;

public class NpcTalkActivator : MonoBehaviour
{
    private NpcBehaviour npcBehaviour;

    private void Awake()
    {
        npcBehaviour = GetComponentInParent<NpcBehaviour>();
    }

    private void OnEnable()
    {
        npcBehaviour.TalkEnter();
    }

    private void OnDisable()
    {
        npcBehaviour.talkExit();
    }

}
