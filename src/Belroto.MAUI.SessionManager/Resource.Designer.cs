namespace Belroto.MAUI.SessionManager
{
    public class Resource : _Microsoft.Android.Resource.Designer.Resource
    {
    }
}
