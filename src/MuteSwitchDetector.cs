/// <summary>
/// The device's mute switch (an iOS plugin): while it is on, UI sounds are not played. Init starts
/// the detection; a device without the switch, as here, is never muted.
/// </summary>
public class MuteSwitchDetector : MonoSingleton<MuteSwitchDetector>
{
    public bool isMuted;

    public void Init()
    {
        isMuted = false;
    }
}
