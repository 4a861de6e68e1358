/*
 * Plays pressedSound on pointer release through the AudioSource on the object named Canvas, which
 * OnEnable looks up again each time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//ボタン要素を持つUI構造物の操作を感知してサウンドを流すスクリプト

[AddComponentMenu("UI/Effects/ButtonSound")]
public class ButtonSoundEffect : MonoBehaviour, IPointerUpHandler
{
    public AudioClip pressedSound;
    AudioSource audioSource;

    void OnEnable()
    {
        audioSource = GameObject.Find("Canvas").GetComponent<AudioSource>();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // An object without a Button always plays the sound, and only a Button that is not
        // interactable stays silent.
        if (GetComponent<Button>() && !GetComponent<Button>().interactable)
        {
            return;
        }

        audioSource.PlayOneShot(pressedSound);
    }

}
