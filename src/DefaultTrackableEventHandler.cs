/*
 * Registers itself with the TrackableBehaviour on the same GameObject at Start and unregisters at
 * OnDestroy, so Vuforia forwards tracking-state changes to OnTrackableStateChanged. Detected,
 * tracked and extended-tracked states go to OnTrackingFound, which passes the trackable's name to
 * the onCardDetected delegate. Every other state goes to OnTrackingLost, which is virtual and
 * empty here.
 */
using UnityEngine;
using Vuforia;

/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class DefaultTrackableEventHandler : MonoBehaviour,
                                                ITrackableEventHandler
{
    #region PRIVATE_MEMBER_VARIABLES
  
    protected TrackableBehaviour mTrackableBehaviour;

    #endregion // PRIVATE_MEMBER_VARIABLES

    public delegate void OnCardDetected(string cardName);
    /// <summary>
    /// OnTrackingFound calls this directly, so a subscriber must be assigned before tracking is
    /// first found.
    /// </summary>
    public OnCardDetected onCardDetected;


    #region UNTIY_MONOBEHAVIOUR_METHODS

    protected virtual void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        // Unity's object-to-bool test: with no TrackableBehaviour attached, nothing registers and
        // no state changes arrive.
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    protected virtual void OnDestroy()
    {
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.UnregisterTrackableEventHandler(this);
        }
    }

    #endregion // UNTIY_MONOBEHAVIOUR_METHODS

    #region PUBLIC_METHODS

    /// <summary>
    /// Implementation of the ITrackableEventHandler function called when the
    /// tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // Any change into a found state fires again, so DETECTED then TRACKED calls
        // OnTrackingFound twice.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound(mTrackableBehaviour.TrackableName);
        }
        else if (previousStatus == TrackableBehaviour.Status.TRACKED &&
                 newStatus == TrackableBehaviour.Status.NO_POSE)
        {
            // Both this branch and the fallback call OnTrackingLost, so every non-found state gets
            // the same handling.
            OnTrackingLost();
        }
        else
        {
            // Vuforia is starting, but tracking has not been lost or found yet
            // Call OnTrackingLost() to hide the augmentations
            OnTrackingLost();
        }
    }

    #endregion // PUBLIC_METHODS

    #region PROTECTED_METHODS

    protected virtual void OnTrackingFound(string cardName)
    {
        onCardDetected(cardName);
    }

    protected virtual void OnTrackingLost()
    {
    }

    #endregion // PROTECTED_METHODS
}
