/*
 * Turns a pointer click into the onButtonClick event and plays the attached EffectAudioBehaviour
 * sound first; with no subscribers nothing happens, not even the sound.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class UIEventButton : MonoBehaviour, IPointerClickHandler
{
    public event ButtonEvent onButtonClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        if ((onButtonClick != null))
        {
            EffectAudioBehaviour effectAudio = this.GetComponent<EffectAudioBehaviour>();
            if (effectAudio != null)
            {
                effectAudio.PlaySFX();
            }
            onButtonClick(this.gameObject);
        }

    }
}
