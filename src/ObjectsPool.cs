/*
 * Reuses instances of a PooledObject prefab. GetObject takes an inactive instance from _available,
 * or instantiates a new one under Root, and tracks it in _used. Release and ReleaseAll run
 * OnRelease, deactivate the instances and return them to _available. Items can release themselves
 * on disable when the pool is set up to do so.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectsPool : MonoBehaviour
{
    [SerializeField] private Transform _root;
    [SerializeField] private PooledObject _prefab;
    [SerializeField] private int _count;
    [SerializeField] private bool _generateWithStart;
    [SerializeField] private bool _releaseObjectOnDisable;
    [SerializeField] private List<PooledObject> _available = new List<PooledObject>();
    [SerializeField] private List<PooledObject> _used = new List<PooledObject>();

    public Transform Root { get { return _root; } }

    public void Awake()
    {
        if (_root == null)
            _root = transform;

        if (_generateWithStart)
            Generate();
    }

    void Generate()
    {
        for (var i = 0; i < _count; i++)
        {
            var obj = InstantiatePooledObject();
            // Deactivated before Init, so ReleaseOnDisable is still false and OnDisable does not
            // call back into the pool.
            obj.gameObject.SetActive(false);
            _available.Add(obj);
        }
    }

    public T GetObject<T>(bool active = false) where T : Component
    {
        return GetObject(active).GetComponent<T>();
    }

    public PooledObject GetObject(bool active = false)
    {
        PooledObject item;
        if (_available.Count > 0)
        {
            item = _available[0];
            _available.RemoveAt(0);
        }
        else
        {
            // An empty pool grows rather than failing, so _count is only the prewarm size.
            item = InstantiatePooledObject();
        }

        item.gameObject.SetActive(active);
        // Init runs on every hand-out, so a reused item points at this pool with its current
        // release setting.
        item.Init(this, _releaseObjectOnDisable);
        _used.Add(item);
        item.OnSpawn();
        return item;
    }

    public void Release(PooledObject obj)
    {
        // Releasing an item that is not in _used, including a second release, does nothing.
        if (obj == null || !_used.Contains(obj))
            return;

        obj.OnRelease();
        _used.Remove(obj);

        if (!_available.Contains(obj))
            _available.Add(obj);

        // Deactivation comes last: with ReleaseOnDisable it triggers Release again, which returns
        // early because the item has already left _used.
        obj.gameObject.SetActive(false);
    }

    public void ReleaseAll()
    {
        // Empties the used list first, then calls OnRelease and deactivates directly instead of
        // Release, so disable-triggered releases find the object no longer in use and return early.
        var used = new List<PooledObject>(_used);
        _used.Clear();
        for (var i = 0; i < used.Count; i++)
        {
            var item = used[i];
            if (item == null)
                continue;

            item.OnRelease();
            item.gameObject.SetActive(false);
            if (!_available.Contains(item))
                _available.Add(item);
        }
    }

    private PooledObject InstantiatePooledObject()
    {
        var obj = Instantiate(_prefab);
        // Passing false keeps the prefab's local position, rotation and scale relative to the
        // root.
        obj.transform.SetParent(_root, false);
        return obj;
    }
}

public class PooledObject : MonoBehaviour
{
    public ObjectsPool Pool { get; private set; }
    public bool ReleaseOnDisable { get; private set; }

    public void Init(ObjectsPool pool, bool releaseOnDisable)
    {
        Pool = pool;
        ReleaseOnDisable = releaseOnDisable;
    }

    protected void OnEnable()
    {

    }

    protected void OnDisable()
    {
        if (ReleaseOnDisable) 
            Pool.Release(this);
    }

    public virtual void OnSpawn()
    {

    }

    public virtual void OnRelease()
    {

    }

    public void Release()
    {
        Pool.Release(this);
    }
}
