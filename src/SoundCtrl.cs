using UnityEngine;

public class SoundCtrl : MonoBehaviour
{
    public static SoundCtrl instance;

    void Awake()
    {
        instance = this;
    }

    // Plays Resources/Sounds/<name> on the AudioSource beside this component.
    public void playSound(string name)
    {
        GetComponent<AudioSource>().PlayOneShot(Resources.Load<AudioClip>("Sounds/" + name));
    }
}
