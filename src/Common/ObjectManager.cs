/*
 * Keeps IObject instances keyed by ulong guid and drives their per-frame updates through three
 * stages: pending additions, live objects and guids queued for destruction. Add only queues an
 * object; each Tick first destroys queued guids, then promotes pending additions to live, then
 * ticks every live object and queues those whose IsNeedDestroy flag is set. Queuing instead of
 * editing _objects directly keeps the live dictionary unchanged while it is being enumerated.
 * DestroyObject only raises the flag, whereas DestroyObjectImmediately and Destroy remove objects
 * at once.
 */
using System.Collections.Generic;
using System.Linq;

namespace com.bribevex.Common
{
    public abstract class ObjectManager<T> : IObjectManager where T : class, IObject
    {
        /// <summary>
        /// Live objects, enumerated in ascending guid order by Tick and FixedTick.
        /// </summary>
        private readonly SortedDictionary<ulong, T> _objects = new SortedDictionary<ulong, T>();
        private readonly List<ulong> _needDestroys = new List<ulong>();
        private readonly SortedDictionary<ulong, T> _needAdds = new SortedDictionary<ulong, T>();

        protected ObjectManager()
        {
        }

        public void Tick(float deltaTimeInSecond)
        {
            try
            {
                if (_objects == null)
                {
                    return;
                }

                // 通过destory方法加入销毁列表的
                if (_needDestroys.Count > 0)
                {
                    foreach (var guid in _needDestroys)
                    {
                        // Skips guids already removed, for example by DestroyObjectImmediately
                        // between the queueing Tick and this one.
                        if (!_objects.ContainsKey(guid))
                        {
                            continue;
                        }

                        var value = _objects[guid];
                        _objects.Remove(guid);
                        DestroyObjectReally(value);
                    }

                    _needDestroys.Clear();
                }

                // 需要加入createObject方法
                if (_needAdds.Count > 0)
                {
                    foreach (var keyValuePair in _needAdds)
                    {
                        if (keyValuePair.Value == null)
                        {
                            continue;
                        }

                        if (_objects.ContainsKey(keyValuePair.Key))
                        {
                            LogManager.LogError("_objects exist key, ", keyValuePair.Key);
                            continue;
                        }

                        _objects.Add(keyValuePair.Key, keyValuePair.Value);
                    }

                    _needAdds.Clear();
                }

                // An object flagged during Tick N is queued here and actually destroyed at the
                // start of Tick N+1; the flag is only checked after the object's own Tick call.
                foreach (var iObject in _objects.Values)
                {
                    if (iObject == null)
                    {
                        continue;
                    }

                    iObject.Tick(deltaTimeInSecond);

                    if (iObject.IsNeedDestroy)
                    {
                        Remove(iObject);
                    }
                }
            }
            catch (System.Exception e)
            {
                LogManager.LogException(e);
            }
        }

        public void FixedTick(float deltaTimeInSecond)
        {
            // Has no exception handling and does not process the pending queues, so newly added
            // objects receive FixedTick only after a Tick has promoted them.
            foreach (var iObject in _objects.Values)
            {
                if (iObject == null)
                {
                    continue;
                }

                iObject.FixedTick(deltaTimeInSecond);
            }
        }

        public T GetObjectByGUID(ulong guid)
        {
            if (!GUID.IsValid(guid))
            {
                return null;
            }

            // Live objects take precedence; an object still waiting for the next Tick is returned
            // from the pending set.
            var obj = _objects.TryGetValue(guid, out var t) ? t : null;
            return obj ?? (_needAdds.TryGetValue(guid, out t) ? t : null);
        }

        public virtual void DestroyObject(ulong guid)
        {
            DestroyObject(GetObjectByGUID(guid));
        }

        public virtual void DestroyObject(T obj)
        {
            if (obj == null)
            {
                return;
            }

            obj.IsNeedDestroy = true;
        }

        public virtual void DestroyObjectImmediately(ulong guid)
        {
            DestroyObjectImmediately(GetObjectByGUID(guid));
        }

        public void DestroyObjectImmediately(T obj)
        {
            if (obj == null)
            {
                return;
            }

            DestroyObjectReally(obj);

            _needAdds.Remove(obj.Guid);
            _needDestroys.Remove(obj.Guid);
            _objects.Remove(obj.Guid);
        }

        public List<ulong> GetAllAliveObjectGuids()
        {
            // Returns live guids in ascending order followed by pending guids, including objects
            // already flagged or queued for destruction.
            var guids = _objects.Keys.ToList(); // (SortedDictionary<ulong, T>).Keys
            guids.AddRange(_needAdds.Keys.ToList()); // (SortedDictionary<ulong, T>).Keys
            return guids;
        }

        public List<T> GetAllAliveObjects()
        {
            var objects = _objects.Values.ToList(); // (SortedDictionary<ulong, T>).values
            objects.AddRange(_needAdds.Values.ToList()); // (SortedDictionary<ulong, T>).values
            return objects;
        }

        public virtual void Destroy()
        {
            if (_objects == null)
            {
                return;
            }

            // Queued destroy guids need no separate handling because their objects are still held
            // in _objects at this point.
            foreach (var value in _objects.Values)
            {
                DestroyObjectReally(value);
            }

            _objects.Clear();

            foreach (var value in _needAdds.Values)
            {
                DestroyObjectReally(value);
            }

            _needAdds.Clear();
            _needDestroys.Clear();
        }

        protected virtual void Add(T obj)
        {
            if (obj == null)
            {
                return;
            }

            // Replacing a guid destroys the earlier object at once, so adding B with guid 5 while
            // A holds guid 5 destroys A and queues B.
            if (_objects.ContainsKey(obj.Guid) || _needAdds.ContainsKey(obj.Guid))
            {
                DestroyObjectImmediately(_objects.TryGetValue(obj.Guid, out var live) ? live : _needAdds[obj.Guid]);
            }

            _needAdds.Add(obj.Guid, obj);
        }

        private void Remove(T obj)
        {
            if (obj == null)
            {
                return;
            }

            _needDestroys.Add(obj.Guid);
        }

        /// <summary>
        /// Overridable hook called by Tick, DestroyObjectImmediately and Destroy when an object is
        /// released.
        /// </summary>
        protected virtual void DestroyObjectReally(T obj)
        {
            if (obj == null)
            {
                return;
            }

            obj.IsNeedDestroy = true; // 确保该物体最终会被销毁
            obj.Destroy();
        }
    }
}
