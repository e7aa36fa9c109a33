/*
 * Toggles HeadLookController.activeEffect and shows the sprite that matches its current value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILookPlayerCustoms : MonoBehaviour
{
    [SerializeField]
    private Sprite spriteOn;

    [SerializeField]
    private Sprite SpriteOFF;

    [SerializeField]
    private Image imageShow;


    void Start()
    {
        if(imageShow == null)
        {
            return;
        }
        imageShow.sprite = HeadLookController.activeEffect ? spriteOn : SpriteOFF; 
    }

    /// <summary>
    /// Start is reused to refresh the image after the flag flips.
    /// </summary>
    public void ChangeLook()
    {
        HeadLookController.activeEffect = !HeadLookController.activeEffect;
        Start();
    }

}
