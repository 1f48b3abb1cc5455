/*
 * Stores a calendar date as plain day, month and year fields so it can be saved. It turns them
 * back into DateTime to count the days between two dates, and it formats short texts that put the
 * month first.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using UnityEngine;

[Serializable]
public class GameDate
{
    public int Day;
    public int Month;
    public int Year;

    /// <summary>
    /// Returns To minus From in whole days: day 10 and day 3 of the same month give 7, and the
    /// reverse gives -7. A null date, or a Year of 0, is treated as unset and returns -1.
    /// </summary>
    public static int DaysBetween(GameDate dayMonthTo, GameDate dayMonthFrom)
    {
        if (dayMonthTo == null || dayMonthTo.Year == 0)
        {
            return -1;
        }
        if (dayMonthFrom == null || dayMonthFrom.Year == 0)
        {
            return -1;
        }
        // A Month or Day that is out of range makes the DateTime constructor throw.
        DateTime dateTo = new DateTime(dayMonthTo.Year, dayMonthTo.Month, dayMonthTo.Day);
        DateTime dateFrom = new DateTime(dayMonthFrom.Year, dayMonthFrom.Month, dayMonthFrom.Day);
        return (dateTo - dateFrom).Days;
    }

    public GameDate(DateTime date)
    {
        Day = date.Day;
        Month = date.Month;
        Year = date.Year;
    }

    public string AsText
    {
        get 
        {
            return $"{MonthText(Month)}-{Day}-{Year}";
        }
    }
    
    public string AsTextNoYear
    {
        get 
        {
            // Has no separator between month and day, so Month 3, Day 7 gives "Mar7".
            return $"{MonthText(Month)}{Day}";
        }
    }

    public string MonthText (int month)
    {
        switch (month)
        {
            case (1):
                return "Jan";
            case (2):
                return "Feb";
            case (3):
                return "Mar";
            case (4):
                return "Apr";
            case (5):
                return "May";
            case (6):
                return "Jun";
            case (7):
                return "Jul";
            case (8):
                return "Aug";
            case (9):
                return "Sep";
            case (10):
                return "Oct";
            case (11):
                return "Nov";
            case (12):
                return "Dec";
        }

        // A month outside 1 to 12 gives an empty name, so the texts then begin with the day.
        return "";
    }
}
