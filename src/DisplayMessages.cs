/*
 * On Start, shows each configured message in order through the in-game message display, waiting
 * its Wait seconds before it and the display's ShownTime after it, then runs After.
 */
using System;
using UI.InGame;
using UnityEngine;
using System.Collections;

public class DisplayMessages : MonoBehaviour
{
    [Serializable]
    public class Message
    {
        public float Wait;
        public string Text;
    }

    public Message[] Messages;
    public Action After;

    protected void Start()
    {
        StartCoroutine("DoShowMessages", Messages);
    }

    protected IEnumerator DoShowMessages(Message[] messages)
    {
        for (int i = 0; i < messages.Length; i++)
        {
            yield return new WaitForSeconds(messages[i].Wait);

            InGameMessage.Instance.Show(messages[i].Text);
            yield return new WaitForSeconds(InGameMessage.Instance.ShownTime);
        }


        // After is read only at the end, so it may be set any time before the sequence finishes.
        if (After != null)
        {
            After.Invoke();
        }
    }
}
