/*
 * Crossfades between two background music clips, driven either by time since the crossfade started
 * or by one object's x position between marker objects. Range entry, camera-view entry or a direct
 * call starts one coroutine. Each frame it lowers the first clip's volume from its starting value
 * and raises the second from a minimum to a maximum. It stops the first clip and starts the second
 * at set fractions of their fades. b_inExecution is set when the coroutine starts and is not
 * cleared in this class, so a component runs the crossfade once. DrawGizmos draws both fade
 * windows in the editor.
 */
using System.Collections;
using System.Collections.Generic;
using Games.GA;
using UnityEngine.Events;
using UnityEngine;


public class ChangeMusic : EnvironmentEventTrigger
{
    /// <summary>
    /// In positional mode, only this object's x coordinate is read, once per frame, to place it
    /// within each fade window.
    /// </summary>
    public GameObject go_objectReferenceToDisableEnableAudio;
    public AudioClipPlusBehaviour acp_firstMusic;
    /// <summary>
    /// The first fade's fraction is 1 at this marker's x and falls to 0 at the end marker's x, in
    /// either left-right order.
    /// </summary>
    public GameObject go_startPointToDisableFirstSound;
    public GameObject go_endPointToDisableFirstSound;
    public AudioClipPlusBehaviour audioSource_secondMusic;
    /// <summary>
    /// The second fade's fraction is 0 at this marker's x and reaches 1 at the end marker's x.
    /// </summary>
    public GameObject go_startPointToEnableSecondSound;
    public GameObject go_endPointToEnableSecondSound;
    /// <summary>
    /// When set, the first clip's volume may only fall and the second's may only rise, so moving
    /// back toward a start marker does not undo a fade.
    /// </summary>
    public bool b_disableReturn = false;
    [Range(0, 1)]
    public float f_minSecondMusicVolume = 0;
    [Range(0, 1)]
    public float f_maxSecondMusicVolume = 0.6f;
    [Range(0, 1)]
    public float f_disableFirstSoundPorcentage = 0.1f;
    [Range(0, 1)]
    public float f_enableSecondSoundPorcentage = 0.1f;
    [Range(0, 1)]
    public float f_completeSecondSoundPorcentage = 1;

    /// <summary>
    /// Selects the timed crossfade instead of the positional one.
    /// </summary>
    public bool b_transictionForTime = false;
    /// <summary>
    /// Upper bound for the two start times, and the length that DrawGizmos maps onto its 10-unit
    /// timeline.
    /// </summary>
    public float f_totalTransictionTime = 0;
    /// <summary>
    /// All four times are seconds measured by f_currentTransictionForTime.
    /// </summary>
    public float f_timeToStartDisableSound = 0;
    public float f_timeToEndDisableSound = 0;
    public float f_timeToStartEnableSound = 0;
    public float f_timeToEndEnableSound = 0;

    /// <summary>
    /// Sums Time.deltaTime across frames in timed mode. It is a field, so it is not reset when the
    /// coroutine starts.
    /// </summary>
    float f_currentTransictionForTime = 0;
    bool b_inExecution = false;

    /// <summary>
    /// Called by the base class after the range entry delay when b_activeInRangeCheck is set.
    /// </summary>
    protected override void InRange()
    {
        if (!b_inExecution)
        {
            StartCoroutine(ChangeMusics());
        }
    }

    /// <summary>
    /// Called by the base class after the camera-view delay when b_activeInFrustumCheck is set.
    /// </summary>
    protected override void InCameraFrustom()
    {
        if (!b_inExecution)
        {
            StartCoroutine(ChangeMusics());
        }
    }

    /// <summary>
    /// Starts the same crossfade for callers outside the base class trigger checks.
    /// </summary>
    public void StartChangeMusic()
    {
        if (!b_inExecution)
        {
            StartCoroutine(ChangeMusics());
        }
    }

    IEnumerator ChangeMusics()
    {
        b_inExecution = true;

        // The first clip's volume is captured once, so its fade scales this starting value rather
        // than the value from the previous frame.
        var firstAudioOrinalVolume = acp_firstMusic.acp_audioClip.f_volume;
        var secondAudioOrinalVolume = f_maxSecondMusicVolume;

        // Setting the minimum before PlaySoundBGM is reached means the second clip begins at that
        // level.
        audioSource_secondMusic.acp_audioClip.f_volume = f_minSecondMusicVolume;

        // fullTransition ends the loop (in timed mode once testFirst is cleared too), testFirst
        // stops fading the first track after it is stopped, and playSecond makes PlaySoundBGM
        // run only once.
        bool fullTransition = false, testFirst = true, playSecond = true;

        if (b_transictionForTime)
        {
            // Start times are clamped into [0, f_totalTransictionTime].
            f_timeToStartDisableSound = Mathf.Clamp(f_timeToStartDisableSound, 0, f_totalTransictionTime);
            f_timeToEndDisableSound = Mathf.Clamp(f_timeToEndDisableSound, 0, f_timeToEndDisableSound);
            f_timeToStartEnableSound = Mathf.Clamp(f_timeToStartEnableSound, 0, f_totalTransictionTime);
            f_timeToEndEnableSound = Mathf.Clamp(f_timeToEndEnableSound, 0, f_timeToEndEnableSound);

            // The loop also waits for the first track to stop, so a second fade that ends first
            // does not leave it playing.
            while (!fullTransition || testFirst)
            {
                f_currentTransictionForTime += Time.deltaTime;

                var start = f_timeToStartDisableSound;
                var end = f_timeToEndDisableSound;
                var objectBase = f_currentTransictionForTime;

                float distTotal = 0, distPorcentageReference = 0, percentageComplete = 0;
                if (testFirst)
                {
                    if (objectBase >= start)
                    {
                        // Remaining fraction = |end - t| / |end - start|. For example, with start
                        // 2, end 6 and t 3, it is 3 / 4 = 0.75, and the volume is 0.75 times the
                        // captured volume. Multiplying by 100 and dividing by 100 leaves the plain
                        // ratio.
                        distTotal = Mathf.Abs(end - start);
                        distPorcentageReference = Mathf.Abs(end - objectBase);
                        percentageComplete = ((distPorcentageReference * 100) / distTotal) / 100;
                        var calc = percentageComplete * firstAudioOrinalVolume;

                        if (b_disableReturn)
                        {
                            if (calc > acp_firstMusic.acp_audioClip.f_volume)
                            {
                                calc = acp_firstMusic.acp_audioClip.f_volume;
                            }
                        }

                        acp_firstMusic.acp_audioClip.f_volume = calc;

                        // Once the remaining fraction drops to the threshold, or the end time is
                        // reached, the track is muted and stopped. With the default 0.1, a track at
                        // 0.6 stops when it reaches about 0.06 rather than fading all the way out.
                        if (percentageComplete <= f_disableFirstSoundPorcentage || objectBase >= end)
                        {
                            testFirst = false;
                            acp_firstMusic.acp_audioClip.f_volume = 0;
                            acp_firstMusic.acp_audioClip.StopSource();
                        }
                    }
                }

                start = f_timeToStartEnableSound;
                end = f_timeToEndEnableSound;
                objectBase = f_currentTransictionForTime;

                // The second fade has no upper time check. Past its end time the fraction exceeds
                // 1, and the completion test then holds the volume at the maximum.
                if (objectBase >= start)
                {
                    // Rising fraction = |t - start| / |end - start|. For example, with start 4,
                    // end 8, t 6, min 0 and max 0.6, the fraction is 0.5 and the volume is 0.3.
                    distTotal = Mathf.Abs(end - start);
                    distPorcentageReference = Mathf.Abs(objectBase - start);
                    percentageComplete = ((distPorcentageReference * 100) / distTotal) / 100;
                    var calc = f_minSecondMusicVolume + percentageComplete * (secondAudioOrinalVolume - f_minSecondMusicVolume);

                    if (b_disableReturn)
                    {
                        if (calc < audioSource_secondMusic.acp_audioClip.f_volume)
                        {
                            calc = audioSource_secondMusic.acp_audioClip.f_volume;
                        }
                    }

                    audioSource_secondMusic.acp_audioClip.f_volume = calc;

                    // With the default 0.1 in the example above, playback begins at t = 4.4 with
                    // the volume at 0.06.
                    if (percentageComplete >= f_enableSecondSoundPorcentage)
                    {
                        if (playSecond)
                        {
                            audioSource_secondMusic.acp_audioClip.PlaySoundBGM();
                            playSecond = false;
                        }
                    }

                    // Reaching the completion fraction snaps the volume to the maximum and ends
                    // the transition once the first track has stopped too.
                    if (percentageComplete >= f_completeSecondSoundPorcentage)
                    {
                        audioSource_secondMusic.acp_audioClip.f_volume = f_maxSecondMusicVolume;
                        fullTransition = true;
                    }
                }

                // One step per rendered frame.
                yield return null;
            }
        }
        else
        {
            // Unlike the timed loop, this loop ends on completion of the second fade alone,
            // whether or not the first clip has stopped.
            while (!fullTransition)
            {
                var objectBase = go_objectReferenceToDisableEnableAudio.transform.position.x;
                var start = go_startPointToDisableFirstSound.transform.position.x;
                var end = go_endPointToDisableFirstSound.transform.position.x;
                float distTotal = 0, distPorcentageReference = 0, percentageComplete = 0;

                if (testFirst)
                {
                    // Remaining fraction = |x - end| / |end - start|. It is 1 at the start marker
                    // and 0 at the end marker.
                    distTotal = Mathf.Abs(end - start);
                    distPorcentageReference = Mathf.Abs(objectBase - end);
                    percentageComplete = ((distPorcentageReference * 100) / distTotal) / 100; // (per 100)porcentage 

                    bool mainTest;
                    // The object must lie between the two markers whatever their order. Outside
                    // them, the first clip's volume is left unchanged.
                    if (start > end)
                    {
                        mainTest = (objectBase <= start && objectBase >= end);
                    }
                    else
                    {
                        mainTest = (objectBase >= start && objectBase <= end);
                    }

                    if (mainTest)
                    {
                        var calc = percentageComplete * firstAudioOrinalVolume;

                        if (b_disableReturn)
                        {
                            if (calc > acp_firstMusic.acp_audioClip.f_volume)
                            {
                                calc = acp_firstMusic.acp_audioClip.f_volume;
                            }
                        }

                        acp_firstMusic.acp_audioClip.f_volume = calc;

                        // Positional mode has no end-marker test, so the first clip stops only
                        // when the fraction falls to the threshold while the object is between the
                        // markers.
                        if (percentageComplete <= f_disableFirstSoundPorcentage)
                        {
                            testFirst = false;

                            acp_firstMusic.acp_audioClip.f_volume = 0;
                            acp_firstMusic.acp_audioClip.StopSource();
                        }
                    }
                }

                start = go_startPointToEnableSecondSound.transform.position.x;
                end = go_endPointToEnableSecondSound.transform.position.x;

                // The two branches differ only in marker order. Both require the object to have
                // passed the start marker; past the end marker the fraction exceeds 1 and the
                // completion test ends the loop.
                if (start > end)
                {
                    // Markers placed right to left: the fade applies once x is at or left of the
                    // start marker.
                    if (objectBase <= start)
                    {
                        distTotal = Mathf.Abs(end - start);
                        // For example, with start 10, end 4 and x 7, the fraction is 3 / 6 = 0.5.
                        // The two statements that follow give the same ratio as the single
                        // expression in the other branch.
                        distPorcentageReference = Mathf.Abs(objectBase - start);
                        percentageComplete = (distPorcentageReference * 100); // (per 100)porcentage 
                        percentageComplete = (percentageComplete / distTotal) / 100;

                        var calc = f_minSecondMusicVolume + percentageComplete * (secondAudioOrinalVolume - f_minSecondMusicVolume);

                        if (b_disableReturn)
                        {
                            if (calc < audioSource_secondMusic.acp_audioClip.f_volume)
                            {
                                calc = audioSource_secondMusic.acp_audioClip.f_volume;
                            }
                        }

                        audioSource_secondMusic.acp_audioClip.f_volume = calc;

                        if (percentageComplete >= f_enableSecondSoundPorcentage)
                        {
                            if (playSecond)
                            {
                                audioSource_secondMusic.acp_audioClip.PlaySoundBGM();
                                playSecond = false;
                            }
                        }

                        if (percentageComplete >= f_completeSecondSoundPorcentage)
                        {
                            audioSource_secondMusic.acp_audioClip.f_volume = f_maxSecondMusicVolume;
                            fullTransition = true;
                        }
                    }
                }
                else
                {
                    // Markers placed left to right: the fade applies once x is at or right of the
                    // start marker.
                    if (objectBase >= start)
                    {
                        distTotal = Mathf.Abs(end - start);
                        distPorcentageReference = Mathf.Abs(objectBase - start);
                        percentageComplete = ((distPorcentageReference * 100) / distTotal) / 100;
                        var calc = f_minSecondMusicVolume + percentageComplete * (secondAudioOrinalVolume - f_minSecondMusicVolume);

                        if (b_disableReturn)
                        {
                            if (calc < audioSource_secondMusic.acp_audioClip.f_volume)
                            {
                                calc = audioSource_secondMusic.acp_audioClip.f_volume;
                            }
                        }

                        audioSource_secondMusic.acp_audioClip.f_volume = calc;

                        if (percentageComplete >= f_enableSecondSoundPorcentage)
                        {
                            if (playSecond)
                            {
                                audioSource_secondMusic.acp_audioClip.PlaySoundBGM();
                                playSecond = false;
                            }
                        }

                        if (percentageComplete >= f_completeSecondSoundPorcentage)
                        {
                            audioSource_secondMusic.acp_audioClip.f_volume = f_maxSecondMusicVolume;
                            fullTransition = true;
                        }
                    }
                }

                yield return null;
            }
        }
    }

    /// <summary>
    /// In timed mode, draws a red 10-unit timeline starting at this object's position, with ticks
    /// at both ends. Each time maps to an offset of 10 * time / f_totalTransictionTime. For
    /// example, with a total of 20, a start time of 5 sits 2.5 units along.
    /// </summary>
    public override void DrawGizmos()
    {
        Matrix4x4 defaultMtx = Gizmos.matrix;

        if (b_transictionForTime)
        {
            var defaultColor = Gizmos.color;

            var start = transform.position;
            var end = transform.position;
            float distTotal = 10;
            Gizmos.color = Color.red;

            end.x += distTotal;

            start.y -= 0.1f;
            end.y -= 0.1f;
            Gizmos.DrawLine(start, end);

            start = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
            end = new Vector3(transform.position.x, transform.position.y - 0.3f, transform.position.z);
            Gizmos.DrawLine(start, end);

            start = new Vector3(transform.position.x + distTotal, transform.position.y + 0.1f, transform.position.z);
            end = new Vector3(transform.position.x + distTotal, transform.position.y - 0.3f, transform.position.z);
            Gizmos.DrawLine(start, end);

            start = transform.position;
            end = transform.position;
            start.y += 0.05f;
            end.y += 0.05f;
            start.x = start.x + (distTotal * f_timeToStartDisableSound / f_totalTransictionTime);
            end.x = end.x + (distTotal * f_timeToEndDisableSound / f_totalTransictionTime);

            // The first fade is drawn in black with cubes, just above the timeline; the second is
            // drawn in yellow with spheres, just below it.
            Gizmos.color = Color.black;
            Gizmos.DrawLine(start, end);

            Vector3 sizeDistance = new Vector3(0.08f, 0.08f, 0.08f);
            Gizmos.DrawCube(end, sizeDistance);
            Gizmos.DrawCube(start, sizeDistance);

            start = transform.position;
            end = transform.position;
            start.y -= 0.05f;
            end.y -= 0.05f;
            start.x = start.x + (distTotal * f_timeToStartEnableSound / f_totalTransictionTime);
            end.x = end.x + (distTotal * f_timeToEndEnableSound / f_totalTransictionTime);

            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(start, end);

            var width = 0.04f;
            Gizmos.DrawSphere(end, width);
            Gizmos.DrawSphere(start, width);
        }
        else
        {
            var defaultColor = Gizmos.color;

            // In positional mode, the lines join the actual marker objects, raised or lowered by
            // 0.05 so the two windows stay apart where they overlap.
            var start = go_startPointToDisableFirstSound.transform.position;
            var end = go_endPointToDisableFirstSound.transform.position;

            start.y += 0.05f;
            end.y += 0.05f;

            Gizmos.color = Color.black;
            Gizmos.DrawLine(
                start,
                end);

            Vector3 sizeDistance = new Vector3(0.08f, 0.08f, 0.08f);
            Gizmos.DrawCube(end, sizeDistance);
            Gizmos.DrawCube(start, sizeDistance);


            start = go_startPointToEnableSecondSound.transform.position;
            end = go_endPointToEnableSecondSound.transform.position;

            start.y -= 0.05f;
            end.y -= 0.05f;

            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(
                start,
                end);

            var width = 0.04f;
            Gizmos.DrawSphere(end, width);
            Gizmos.DrawSphere(start, width);

            // Restores the gizmo state saved at the top of the method.
            Gizmos.matrix = defaultMtx;
            Gizmos.color = defaultColor;
        }
    }
}
