/*
 * Registers with the TrackableBehaviour on the same object. When Vuforia reports a tracking
 * change, it enables or disables every renderer, collider and audio source beneath that object.
 * Children such as a placed product are therefore shown only while the marker is seen.
 * RefreshTrackableState applies the same rule on demand to objects added after the last event.
 */
using UnityEngine;
using Vuforia;

/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class TrackableEventHandler : MonoBehaviour,
ITrackableEventHandler
{
	#region PRIVATE_MEMBER_VARIABLES
	
	private TrackableBehaviour mTrackableBehaviour;
	
	#endregion // PRIVATE_MEMBER_VARIABLES
	
	
	
	#region UNTIY_MONOBEHAVIOUR_METHODS
	
	void Start()
	{
		// Without a TrackableBehaviour, no events arrive, and RefreshTrackableState would fail on
		// the null field.
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler (this);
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
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED ||
			newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
		{
			OnTrackingFound();
		}
		else
		{
			OnTrackingLost();
		}
	}

	public void RefreshTrackableState() 
	{
		// The same rule as a tracking event, applied to the current status.
		OnTrackableStateChanged(mTrackableBehaviour.CurrentStatus, mTrackableBehaviour.CurrentStatus);
	}
	#endregion // PUBLIC_METHODS
	
	
	
	#region PRIVATE_METHODS
	
	private void OnTrackingFound()
	{
		// Passing true also collects components on inactive objects, so they are already in the
		// right state when reactivated.
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
		AudioSource[] arrayASource = GetComponentsInChildren<AudioSource> (true);

		// Enable rendering:
		foreach (Renderer component in rendererComponents)
		{
			component.enabled = true;
		}
		
		// Enable colliders:
		foreach (Collider component in colliderComponents)
		{
			component.enabled = true;
		}

		foreach (AudioSource asource in arrayASource)
		{
			asource.enabled = true;
			// Play starts each clip again from the beginning every time tracking is found.
			asource.Play ();
		}
	
		Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
	}
	
	
	private void OnTrackingLost()
	{
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
		AudioSource[] arrayASource = GetComponentsInChildren<AudioSource> (true);

		// Disable rendering:
		foreach (Renderer component in rendererComponents)
		{
			component.enabled = false;
		}
		
		// Disable colliders:
		foreach (Collider component in colliderComponents)
		{
			component.enabled = false;
		}

		foreach (AudioSource asource in arrayASource)
		{
			// Stop comes before disabling, so no audio source is disabled while still playing.
			asource.Stop ();
			asource.enabled = false;
		}
	
		Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
	}
	
	#endregion // PRIVATE_METHODS
}
