/*
 * Lets a BaseParam route reads and writes through supplied delegates: Get uses the getter when one
 * is given, otherwise the base value, and Set calls the setter and then also stores the value in
 * the base.
 */
using UnityEngine;

using Game.ParamSystem;

public class ProgressParam<T> : BaseParam<T> {
    public delegate T ProgressParamGetter();
    public delegate void ProgressParamSetter(T value);

    public ProgressParam(ProgressParamGetter get, ProgressParamSetter set) {
        _get = get;
        _set = set;
    }

    private event ProgressParamGetter _get;
    private event ProgressParamSetter _set;

    protected override T Get() {
        if (_get != null) {
            return _get();
        }

        return base.Get();
    }

    protected override void Set(T val) {
        if (_set != null) {
            _set(val);
        }

        base.Set(val);
    }
}
