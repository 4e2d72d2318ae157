/*
 * Declares an empty public class with no members or behavior.
 */
namespace Belroto.MAUI.SessionManager
{
    public class PlatformClass1
    {
    }
}
