namespace Miterex.Services;

/// <summary>
/// Cross-platform contract for locking / unlocking screen orientation.
/// </summary>
public interface IOrientationService
{
    /// <summary>Lock the screen to portrait orientation.</summary>
    void LockPortrait();

    /// <summary>Lock the screen to landscape orientation.</summary>
    void LockLandscape();

    /// <summary>Release any orientation lock and follow the sensor.</summary>
    void Unlock();
}
