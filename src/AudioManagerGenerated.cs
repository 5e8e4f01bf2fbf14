/// <summary>
/// The game's audio, one entry a clip, named after the clip's path.
/// </summary>
public static class AudioManagerGenerated
{
    public static readonly AudioEntry Assets_Music_Taltelio_Draralor_Game_Over_mp3 = new AudioEntry("Assets/Music/Taltelio_Draralor_Game_Over.mp3");
    public static readonly AudioEntry Assets_Resources_BundleResources_Internal_Audio_Fireworks_Explode_wav = new AudioEntry("Assets/Resources/BundleResources/Internal/Audio/Fireworks_Explode.wav");
}
