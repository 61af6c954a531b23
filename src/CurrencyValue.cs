using System;

/// <summary>
/// An amount of one currency, e.g. 100 Daliton.
/// </summary>
[Serializable]
public class CurrencyValue
{
    public Currency Currency;
    public int Value;
}
