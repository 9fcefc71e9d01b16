/*
 * Singleton queue that runs UI events one at a time. Dequeue starts the next event; when that
 * event reports it has finished with a delay, the following Dequeue is scheduled after that many
 * seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public interface UIQueueableEvent
{
    event UIEventQueue.OnUiEventFinishedHandler OnUiEventFinished;
    void GetDelayAfter();
    void StartUiEvent();
    void EndUiEvent();
}

public class UIEventQueue : MonoBehaviour
{
    public delegate void OnUiEventFinishedHandler(float delayAfter);

    private readonly Queue<UIQueueableEvent> _queue = new Queue<UIQueueableEvent>();

    public static UIEventQueue Instance { get; private set; }

    void Start()
    {
        Instance = this;
    }

    public void Dequeue()
    {
        // An empty queue ends the chain until Dequeue is called again.
        if(Instance._queue.Count <=0)
            return;
        var eventElem = _queue.Dequeue();
        eventElem.OnUiEventFinished += Instance.UIEventCompletedHandler;
        eventElem.StartUiEvent();
    }

    void UIEventCompletedHandler(float delay)
    {
        Invoke("Dequeue", delay);
    }

    public void Queue()
    {
        
    }
}
