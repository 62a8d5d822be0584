/*
 * Runs a looping global animation phase: Start wires the play/pause button and caps the optional
 * slider at 3, the button callback zeroes or restores the speed controller's speed, and Update
 * advances the phase while playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class AtomControlBase : MonoBehaviour {
    
    public CoreUIEventButton playPauseButton;
    public CoreUISpeedSlider speedSlider;
    public ControlAtomSpeed speedController;
    
    private float speed;
    
    public bool isPlaying = true;
    
    protected virtual void Start () {
        playPauseButton.isActive = isPlaying;
        playPauseButton.callbackFunction =  PlayPauseButtonCallback;
        if (speedSlider != null) {
            speedSlider.maxValue = 3f;
        }
        // Read only once, here, so resuming restores this value rather than any later change to
        // speedController.speed.
        speed = speedController.speed;
    }

    protected virtual void  PlayPauseButtonCallback (){
        isPlaying = !isPlaying;
        playPauseButton.isActive = isPlaying;
        if (!isPlaying) {
            speedController.speed = 0f;
        } else {
            speedController.speed = speed;
        }
    }
    
    
    private void Update() {
        if (isPlaying) {
            if (speedSlider != null && !speedSlider.hidden) {
                // The modulo wraps the phase, so 0.9 plus a slider value of 2 over a 0.1 s frame
                // gives 0.1.
                HeartAnimatorBase.globalAnimPercent = (HeartAnimatorBase.globalAnimPercent + speedSlider.value * Time.smoothDeltaTime) % 1f;
            } else {
                HeartAnimatorBase.globalAnimPercent = (HeartAnimatorBase.globalAnimPercent + Time.smoothDeltaTime) % 1f;
            }
        }
    }
    
}
