/// <summary>
/// True on the first call and whenever the value differs by Equals from the last one.
/// </summary>
public class UiFieldUpdater<T>
{
    private T _lastData;
    private bool _first = true;

    public bool IsChange(T value)
    {
    	if(!_first && Equals(_lastData, value))
            return false;
    	
    	_first = false;
        _lastData = value;
        return true;
    }
}
