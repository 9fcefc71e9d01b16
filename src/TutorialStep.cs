/*
 * Runs one step in a chain of tutorial steps, each on its own game object; enabling the object
 * starts the step, and stepping out enables NextStep. The step passes straight to NextStep when
 * its StepKey is already stored as 1 or any SineQuaNon condition on it fails. Otherwise it may
 * wait for a StepInVerified message, then shows its text, toggles its linked objects and calls
 * each WorkStep's WorkStepIn. It may then wait for StepOutVerified before fading out, undoing the
 * toggles, calling WorkStepOut, storing StepKey and handing over. The Wait components send those
 * messages.
 */
using System;
using UI.Tutorial.game_specifics.Work;
using UnityEngine;

public class TutorialStep : MonoBehaviour, IDisposable {

    public TutorialPanel TutoPanel;

    public string TextToSay;
    public TutorialPanel.Characters Character;
    public TutorialPanel.Panels WhichPanel;
    public TutorialStep NextStep;

    [Tooltip("The panel will fade into the screen")]public bool FadeIn = false;
    [Tooltip("The panel will fade out of the screen")]public bool FadeOut = false;

    [Tooltip("This object will be activated when stepping in, and deactivated when stepping out")]
    public GameObject ActivateWhenSteppingIn;
    [Tooltip("This object will be deactivated when stepping in, and activated when stepping out")]
    public GameObject DeactivateWhenSteppingIn;
    
    [Tooltip("On StepIn, the step will wait for a 'ConditionVerified' message to actually start.")]public bool StepInOnCondition;
    [Tooltip("On StepOut, the step will wait for a 'StepOutVerified' message to actually start.")]public bool StepOutOnCondition;

    [Tooltip("If given a key, this step will be played only once in the game, and will skip to the next step instead.")]
    public string StepKey;

    private bool _waitingForStepInCondition;
    private bool _waitingForStepOutCondition;

    void Awake()
    {
        _waitingForStepInCondition = false;
        _waitingForStepOutCondition = false;
        // Keeps the step-in object hidden until this step actually starts.
        if (ActivateWhenSteppingIn) ActivateWhenSteppingIn.SetActive(false);
    }
    
    void OnEnable()
    {
        ReadyToStepIn();
    }

    public void ReadyToStepIn()
    {
        // StepOut stores 1 under StepKey, so a finished step passes control on at once.
        if (!String.IsNullOrEmpty(StepKey) && PlayerPrefs.GetInt(StepKey) == 1)
        {
            if (NextStep) NextStep.gameObject.SetActive(true);
            gameObject.SetActive(false);
            return;
        }

        var conditions = GetComponents<SineQuaNon>();
        foreach (var condition in conditions)
        {
            if (!condition.Query())
            {
                if (NextStep) NextStep.gameObject.SetActive(true);
                gameObject.SetActive(false);
                return;
            }
        }

        
        if (!StepInOnCondition)
        {
            StepIn();
        }
        else
        {
            _waitingForStepInCondition = true;
        }
    }

    void StepInVerified()
    {
        // Ignores messages that arrive while not waiting, such as the ones a Wait component sends
        // every frame after step-in.
        if (!_waitingForStepInCondition) return;
        
        _waitingForStepInCondition = false;
        StepIn();
    }

    void StepIn()
    {
        if (ActivateWhenSteppingIn) ActivateWhenSteppingIn.SetActive(true);
        if (DeactivateWhenSteppingIn) DeactivateWhenSteppingIn.SetActive(false);
        
        TutoPanel.Say(TextToSay, Character, WhichPanel);
        if (FadeIn) TutoPanel.FadeIn(WhichPanel);

        // Work steps run in component order after the panel text is set.
        var workSteps = GetComponents<WorkStep>();
        foreach (var workStep in workSteps)
        {
            workStep.WorkStepIn();
        }

        ReadyToStepOut();
    }

    void ReadyToStepOut()
    {
        if (!StepOutOnCondition)
        {
            StepOut();
        }
        else
        {
            _waitingForStepOutCondition = true;
        }
    }
    
    void StepOutVerified()
    {
        if (!_waitingForStepOutCondition) return;

        _waitingForStepOutCondition = false;
        StepOut();
    }

    void StepOut()
    {
        if (FadeOut) TutoPanel.FadeOut(WhichPanel);
        if (ActivateWhenSteppingIn) ActivateWhenSteppingIn.SetActive(false);
        if (DeactivateWhenSteppingIn) DeactivateWhenSteppingIn.SetActive(true);

        var workSteps = GetComponents<WorkStep>();
        foreach (var workStep in workSteps)
        {
            workStep.WorkStepOut();
        }

        if (!String.IsNullOrEmpty(StepKey))
        {
            PlayerPrefs.SetInt(StepKey, 1);
        }

        // Without a NextStep the object stays active, and the chain ends on this step.
        if (NextStep)
        {
            gameObject.SetActive(false);
            NextStep.gameObject.SetActive(true);
        }
    }

    public void Dispose()
    {
        // Disposing destroys this step and, recursively, every step after it.
        if (NextStep)
            NextStep.Dispose();

        Destroy(gameObject);
    }
}
