/*
 * Plays a full-screen handheld video from a path and then runs the onVideoFinished delegates.
 * Callers start it through Play, which wraps the work in a coroutine.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class FullScreenVideoPlayer : MonoBehaviour
{
    public string videoPath;
    public List<EventDelegate> onVideoFinished = new List<EventDelegate>();

    public void Play(bool cancelVideoOnInput = false)
    {
        StartCoroutine(PlayVideo(cancelVideoOnInput));
    }

    IEnumerator PlayVideo(bool cancelVideoOnInput = false)
    {
        // Defers playback by one frame, so Play returns before the video starts.
        yield return null;

        // Handheld.PlayFullScreenMovie is blocking
        FullScreenMovieControlMode controlMode = FullScreenMovieControlMode.Hidden;
        if (cancelVideoOnInput)
        {
            // With CancelOnInput a tap ends the video early; with Hidden, no controls are shown
            // and the video plays to the end.
            controlMode = FullScreenMovieControlMode.CancelOnInput;
        }

        Handheld.PlayFullScreenMovie(videoPath, Color.black, controlMode);
        // Runs once playback returns, whether the video finished or was cancelled.
        StopVideo();
    }

    void StopVideo()
    {
        EventDelegate.Execute(onVideoFinished);
    }
}
