// Stand-in for the Google Play Games plug-in's Android backend: an empty marker NativeClient is given.
namespace GooglePlayGames.Android
{
    public class AndroidClient
    {
    }
}
