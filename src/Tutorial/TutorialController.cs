/*
 * Base for the tutorial controllers: it keeps an ordered list of step actions and runs the one at
 * currentStep, moving on by one each time a matching TutorialDoneStateEvent arrives. Subclasses
 * seed the first action in Awake and append later ones as steps run, so the list is usually only
 * one step ahead of the player. OnEnable registers the listener, starts the first step and sets
 * the back-button and tutorial flags; OnDestroy removes the listener and gives the flags back.
 */
using UnityEngine;
using Common;
using Common.Utilities;
using GameEvent;
using System.Collections.Generic;

namespace Tutorial
{
    public abstract class TutorialController : MonoBehaviour
    {
        public TutorialType tutType;

        protected int currentStep = 0;
        protected TutorialManager tutorialManager;
        protected EventDispatcher eventDispatcher;
        protected ScreenCoverManager screenCoverManager;

        /// <summary>
        /// An action must be appended before the done event that should run it arrives; otherwise
        /// DoStep finds nothing at currentStep and does nothing.
        /// </summary>
        protected List<System.Action> serializeTutAction = new List<System.Action>();

        protected virtual void Awake()
        {
            eventDispatcher = Singleton<EventDispatcher>.Instance;
            screenCoverManager = GameSingleton.Instance.ScreenCoverManager;
            tutorialManager = GameSingleton.Instance.TutorialManager;

            MakeValidConditionToPerform();
        }

        protected virtual void MakeValidConditionToPerform()
        {
            
        }

        protected virtual void OnEnable()
        {
            ApplicationHandler.IsAllowBack = false;
            ApplicationHandler.IsForceByTutorial = true;
            // Keeps the controller alive across scene loads so its steps can carry on after a
            // scene change.
            DontDestroyOnLoad(gameObject);
            eventDispatcher.AddListener<TutorialDoneStateEvent>(HandleOnDoneTutorialState);
            DoStep();
        }

        protected virtual void OnDestroy()
        {
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<TutorialDoneStateEvent>(HandleOnDoneTutorialState);
            }
            serializeTutAction.Clear();
            ApplicationHandler.IsForceByTutorial = false;
            ApplicationHandler.IsAllowBack = true;
        }

        protected virtual void HandleOnDoneTutorialState(TutorialDoneStateEvent @event)
        {
            // TutorialType.Any advances every controller listening at the time, not just the
            // matching one.
            if (tutType == @event.tutType || @event.tutType == TutorialType.Any)
            {
                NextStep();
            }
        }

        protected virtual void NextStep()
        {
            currentStep++;
            DoStep();
        }

        protected virtual void DoStep()
        {
            // Past the end nothing runs, and currentStep stays where it is.
            if (currentStep >= serializeTutAction.Count)
            {
                Debug.Log("All Steps are passed.");
                return;
            }

            // A null entry is skipped without advancing.
            if (serializeTutAction[currentStep] != null)
            {
                serializeTutAction[currentStep]();
            }
        }

        public void ResetStep()
        {
            currentStep = 0;
            serializeTutAction.Clear();
            // Awake is virtual, so this runs the subclass override, fetching the managers again
            // and re-seeding the first step before DoStep runs it; the done listener is not added
            // again.
            Awake();
            DoStep();
        }
    }
}
