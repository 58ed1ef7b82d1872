/*
 * Checks that DoFormat turns slashes into dashes, reads mm after hours as minutes, uses a 12-hour
 * clock, copies quoted text and falls back to ToString for an empty format.
 */
using System;
using OAControl;
using Xunit;

public class DateTimeFormatTests
{
    static readonly DateTime Afternoon = new DateTime(2026, 12, 11, 15, 7, 9);

    static string Format(string format, DateTime date)
    {
        return new DateTimeFormat(format, date).DoFormat();
    }

    [Fact]
    public void FormatsADateWithDashes()
    {
        Assert.Equal("2026-12-11", Format("yyyy/mm/dd", Afternoon));
    }

    [Theory]
    [InlineData("hh:mm", "15:07")]
    [InlineData("hh:nn:ss", "15:07:09")]
    public void ReadsMinutesAfterHours(string format, string expected)
    {
        Assert.Equal(expected, Format(format, Afternoon));
    }

    [Theory]
    [InlineData("h am/pm", 15, "3 pm")]
    [InlineData("h a/p", 15, "3 p")]
    [InlineData("h am/pm", 0, "12 am")]
    public void UsesTheTwelveHourClock(string format, int hour, string expected)
    {
        Assert.Equal(expected, Format(format, new DateTime(2026, 12, 11, hour, 7, 9)));
    }

    [Fact]
    public void CopiesQuotedText()
    {
        Assert.Equal("Date 26", Format("'Date' yy", Afternoon));
    }

    [Fact]
    public void FallsBackToTheFullDateForAnEmptyFormat()
    {
        // Pins the local time zone and clears cached zone data before comparing against
        // Afternoon.ToString().
        Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai");
        TimeZoneInfo.ClearCachedData();
        Assert.Equal(Afternoon.ToString(), Format("", Afternoon));
    }
}
