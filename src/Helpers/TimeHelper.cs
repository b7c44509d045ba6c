namespace API.Helpers;

public static class TimeHelper
{
    // The UAE keeps UTC+4 all year, with no daylight saving.
    public static DateTime GetCurrentTimeInAbuDhabi()
    {
        return DateTime.SpecifyKind(DateTime.UtcNow.AddHours(4), DateTimeKind.Unspecified);
    }
}
