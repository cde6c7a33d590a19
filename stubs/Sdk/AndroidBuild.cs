// Stand-in for the phone's android.os.Build$VERSION (its Android API level), read through AndroidJavaClass.
namespace android.os
{
    public static class Build
    {
        public static class VERSION
        {
            public static int SDK_INT = 30;
        }
    }
}
