// Stand-in for the Plugin.Maui.Audio package, which no registry here serves. The speaker is a
// device: the player takes the sound and plays nothing.
namespace Plugin.Maui.Audio;

public interface IAudioPlayer : IDisposable
{
    void Play();
}

public interface IAudioManager
{
    IAudioPlayer CreatePlayer(Stream audioStream);
}

public class AudioManager : IAudioManager
{
    public static IAudioManager Current { get; } = new AudioManager();

    public IAudioPlayer CreatePlayer(Stream audioStream) => new SilentPlayer(audioStream);

    private sealed class SilentPlayer(Stream stream) : IAudioPlayer
    {
        public void Play() { }
        public void Dispose() => stream.Dispose();
    }
}
