/*
 * Base for tutorial steps. Awake caches the step id and Start runs Init. Subclasses report
 * progress through OnLogicallyCompleted and then OnCompleted, which unsubscribes through Cleanup,
 * notifies TutorialController and destroys the object.
 */
using System;
using UnityEngine;


public abstract class TutorialStepBase : MonoBehaviour
{
    [NonSerialized]
    protected TutorialStepId tutorialStepId;
    protected bool saveProgress;
    protected bool skipOnGameRestart;


    private bool isLogicallyCompleted;


    public abstract TutorialStepId GetTutorialStepId();

    protected virtual void Init()
    {
    }

    protected virtual void OnSkip()
    {
    }

    protected virtual void Cleanup()
    {
    }


    private void Awake()
    {
        tutorialStepId = GetTutorialStepId();
    }

    private void Start()
    {
        Init();
    }

    /// <summary>
    /// A step destroyed before it completes, as by a scene load, leaves the static events too.
    /// </summary>
    private void OnDestroy()
    {
        Cleanup();
    }

    protected void OnLogicallyCompleted()
    {
        TutorialController.OnTutorialStepLogicallyCompleted();
        isLogicallyCompleted = true;
    }

    protected void OnCompleted()
    {
        // Cleanup runs here and again from OnDestroy, so subclasses must allow a second call.
        // Removing a C# event handler that was already removed does nothing.
        Cleanup();

        TutorialController.OnTutorialStepCompleted();
        Destroy(gameObject);
    }

    public void Skip()
    {
        OnSkip();
        // The flag stops a skip from reporting logical completion a second time when the step has
        // already done so.
        if (!isLogicallyCompleted)
        {
            OnLogicallyCompleted();
        }
        OnCompleted();
    }
}
