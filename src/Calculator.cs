/*
 * Converts integer percentages and milliseconds to float fractions and seconds, and seconds back
 * to whole milliseconds.
 */
using UnityEngine;

public static class Calculator
{
    public static float ConvertPercentage(int value)
    {
        return (((float) value) / 100f);
    }

    public static float GetCalcMillisecond(int timeValue)
    {
        return (((float) timeValue) / 1000f);
    }

    public static int ConversionMillisecond(float timeValue)
    {
        // Truncates toward zero, so 1.2349 s gives 1234.
        return (int) (timeValue * 1000f);
    }
}
