/// <summary>
/// Daily, weekly or monthly span, numbered 0 to 2 in declaration order.
/// </summary>
public enum DateRange
{
    Daily, Weekly, Monthly
}
