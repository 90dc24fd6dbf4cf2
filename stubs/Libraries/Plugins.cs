// Stand-in for Plugin.FirebasePushNotification, Plugin.Badge and Plugin.Multilingual: no push service (the token is null), no app-icon badge, no language switching.
namespace Plugin.FirebasePushNotification
{
    public static class CrossFirebasePushNotification
    {
        public static FirebasePushNotificationManager Current { get; } = new FirebasePushNotificationManager();
    }

    public class FirebasePushNotificationManager
    {
        public string Token => null;
    }
}

namespace Plugin.Badge
{
    public static class CrossBadge
    {
        public static BadgeImplementation Current { get; } = new BadgeImplementation();
    }

    public class BadgeImplementation
    {
        public void ClearBadge()
        {
        }
    }
}

namespace Plugin.Multilingual
{
    public static class CrossMultilingual
    {
    }
}
