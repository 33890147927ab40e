/*
 * Lists the icons a notification can be shown with.
 */
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Clock, Event, Heart, Message, Star }
}
