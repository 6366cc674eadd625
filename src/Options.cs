/*
 * Keeps the global listener volume in PlayerPrefs under "volume". Start restores it to the slider
 * and listener, and ChangeVolume applies and saves the slider's value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour
{
    [SerializeField] private Slider volumeSlider;
    private const string VolumeKey = "volume";
    private const float DefaultVolume = 1f;

    private void Start()
    {
        LoadVolume();
    }

    public void ChangeVolume()
    {
        AudioListener.volume = volumeSlider.value;
        SaveVolume(volumeSlider.value);
        Debug.Log("Volume changed to: " + volumeSlider.value.ToString());
    }

    private void LoadVolume()
    {
        // If nothing has been saved yet, full volume 1 is used.
        float savedVolume = PlayerPrefs.GetFloat(VolumeKey, DefaultVolume);
        volumeSlider.value = savedVolume;
        AudioListener.volume = savedVolume;
    }

    private void SaveVolume(float volume)
    {
        PlayerPrefs.SetFloat(VolumeKey, volume);
        
    }
}
