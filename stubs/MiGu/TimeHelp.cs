// Stand-in for the MetooPlatformIF SDK's TimeHelp: a DateTime as Unix time in milliseconds.
using System;

public static class TimeHelp
{
    public static long ConvertDateTimeToInt(DateTime time)
    {
        return (time.ToUniversalTime().Ticks - 621355968000000000L) / 10000;
    }
}
