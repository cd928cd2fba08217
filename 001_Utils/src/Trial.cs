/*
 * Holds compile-time trial settings: an on/off switch, the day count and the expiry message.
 */
namespace Utils
{
    public static class Trial
    {
        public const bool TRIAL_MODE = false;
        public const byte TRIAL_DAYS = 60; 

        public const string TRIAL_EXPIRED_MESSAGE = "Trial period has expired!\nPlease upgrade to Full version.";
    }
}
