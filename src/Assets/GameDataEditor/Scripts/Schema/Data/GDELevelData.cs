/*
 * Holds one level's record as fields that mirror values kept by GDEDataManager under the item key
 * _key: two flags, four integers, a state string and lastDiePosition. Each property setter writes
 * through to the manager only when the value changes. LoadFromDict and LoadFromSavedData fill the
 * backing fields directly and never write back. Loading takes values from a given dictionary first
 * and then from saved data. SaveToDict builds the reverse dictionary, tagged with schema "Level".
 * The Reset methods ask the manager to reset keys and then reread the affected fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;


namespace GameDataEditor
{
    public class GDELevelData : IGDEData
    {
        /// <summary>
        /// Passes key to the base and then registers the item with the manager under SchemaName();
        /// ShallowClone calls this with a fresh key before it assigns any property.
        /// </summary>
        public GDELevelData(string key): base(key)
        {
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }

        /// <summary>
        /// These key strings name each value in the manager, in loaded and saved dictionaries, and
        /// in the Reset methods, so renaming one stops data stored under the old name from being
        /// read through this class.
        /// </summary>
        static string shownShowAnimationKey = "shownShowAnimation";
        static string registeredKey = "registered";
        static string rootIndexKey = "rootIndex";
        static string subIndexKey = "subIndex";
        static string starNumKey = "starNum";
        static string percentKey = "percent";
        static string stateKey = "state";
        static string lastDiePositionKey = "lastDiePosition";
        bool _shownShowAnimation;
        public bool shownShowAnimation
        {
            get
            {
                return _shownShowAnimation;
            }
            set
            {
                // The inequality check skips the manager call when the value is unchanged, so
                // assigning the same value repeatedly causes at most one write; every property
                // below follows this pattern.
                if(_shownShowAnimation != value)
                {
                    _shownShowAnimation = value;
                    GDEDataManager.SetBool(_key, shownShowAnimationKey, _shownShowAnimation);
                }
            }
        }
        bool _registered;
        public bool registered
        {
            get
            {
                return _registered;
            }
            set
            {
                if(_registered != value)
                {
                    _registered = value;
                    GDEDataManager.SetBool(_key, registeredKey, _registered);
                }
            }
        }
        int _rootIndex;
        public int rootIndex
        {
            get
            {
                return _rootIndex;
            }
            set
            {
                if(_rootIndex != value)
                {
                    _rootIndex = value;
                    GDEDataManager.SetInt(_key, rootIndexKey, _rootIndex);
                }
            }
        }
        int _subIndex;
        public int subIndex
        {
            get
            {
                return _subIndex;
            }
            set
            {
                if(_subIndex != value)
                {
                    _subIndex = value;
                    GDEDataManager.SetInt(_key, subIndexKey, _subIndex);
                }
            }
        }
        int _starNum;
        public int starNum
        {
            get
            {
                return _starNum;
            }
            set
            {
                if(_starNum != value)
                {
                    _starNum = value;
                    GDEDataManager.SetInt(_key, starNumKey, _starNum);
                }
            }
        }
        int _percent;
        public int percent
        {
            get
            {
                return _percent;
            }
            set
            {
                if(_percent != value)
                {
                    _percent = value;
                    GDEDataManager.SetInt(_key, percentKey, _percent);
                }
            }
        }
        string _state;
        public string state
        {
            get
            {
                return _state;
            }
            set
            {
                // Strings compare by value here, and null equals null, so assigning null to a null
                // state writes nothing.
                if(_state != value)
                {
                    _state = value;
                    GDEDataManager.SetString(_key, stateKey, _state);
                }
            }
        }
        Vector3 _lastDiePosition;
        public Vector3 lastDiePosition
        {
            get
            {
                return _lastDiePosition;
            }
            set
            {
                // Unity's Vector3 inequality treats nearly equal vectors as equal, so a very small
                // change of position is neither stored nor written.
                if(_lastDiePosition != value)
                {
                    _lastDiePosition = value;
                    GDEDataManager.SetVector3(_key, lastDiePositionKey, _lastDiePosition);
                }
            }
        }
        /// <summary>
        /// Builds a fresh dictionary tagged with schema Level and merges in the entries ToGDEDict
        /// produces for each field under its key; it reads the properties, so it reflects current
        /// in-memory values rather than anything re-read from the manager.
        /// </summary>
        public override Dictionary<string,object> SaveToDict()
        {
            Dictionary<string,object> dict = new Dictionary<string,object>{
                {"_gdeSchema", "Level"}
                
            };
            dict.Merge<string,object>(true, shownShowAnimation.ToGDEDict(shownShowAnimationKey));
            dict.Merge<string,object>(true, registered.ToGDEDict(registeredKey));
            dict.Merge<string,object>(true, rootIndex.ToGDEDict(rootIndexKey));
            dict.Merge<string,object>(true, subIndex.ToGDEDict(subIndexKey));
            dict.Merge<string,object>(true, starNum.ToGDEDict(starNumKey));
            dict.Merge<string,object>(true, percent.ToGDEDict(percentKey));
            dict.Merge<string,object>(true, state.ToGDEDict(stateKey));
            dict.Merge<string,object>(true, lastDiePosition.ToGDEDict(lastDiePositionKey));
            return dict;
        }
        /// <summary>
        /// Has an empty body, so the rebuildKeyList flag has no effect for this type.
        /// </summary>
        public override void UpdateCustomItems(bool rebuildKeyList = true)
        {
        }

        public override void LoadFromDict(string dataKey = null, Dictionary<string,object> dict = null)
        {
            this._key = dataKey;
            // With no dictionary, the fields come only from saved data for dataKey.
            if(dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }
            // Each TryGet fills its backing field directly and bypasses the setter, so loading a
            // dictionary never writes back to the manager.
            dict.TryGetBool(shownShowAnimationKey, out _shownShowAnimation);
            dict.TryGetBool(registeredKey, out _registered);
            dict.TryGetInt(rootIndexKey, out _rootIndex);
            dict.TryGetInt(subIndexKey, out _subIndex);
            dict.TryGetInt(starNumKey, out _starNum);
            dict.TryGetInt(percentKey, out _percent);
            dict.TryGetString(stateKey, out _state);
            dict.TryGetVector3(lastDiePositionKey, out _lastDiePosition);
            // Saved data is read after the dictionary, and the values just taken from the
            // dictionary are passed as the third argument of each Get call.
            LoadFromSavedData(dataKey);
        }

        public override void LoadFromSavedData(string dataKey)
        {
            this._key = dataKey;
            // Each Get call receives the field's current value as its third argument; on a newly
            // constructed object these values are false, 0, null and a zero vector.
            _shownShowAnimation = GDEDataManager.GetBool(_key, shownShowAnimationKey, _shownShowAnimation); 
            _registered = GDEDataManager.GetBool(_key, registeredKey, _registered); 
            _rootIndex = GDEDataManager.GetInt(_key, rootIndexKey, _rootIndex); 
            _subIndex = GDEDataManager.GetInt(_key, subIndexKey, _subIndex); 
            _starNum = GDEDataManager.GetInt(_key, starNumKey, _starNum); 
            _percent = GDEDataManager.GetInt(_key, percentKey, _percent); 
            _state = GDEDataManager.GetString(_key, stateKey, _state); 
            _lastDiePosition = GDEDataManager.GetVector3(_key, lastDiePositionKey, _lastDiePosition); 
        }


        public GDELevelData ShallowClone()
        {
            // A new Guid string gives the copy its own key, so later writes to the copy land under
            // a key separate from this item's.
            string new_key = System.Guid.NewGuid().ToString();
            GDELevelData new_obj = new GDELevelData(new_key);
            // Copying goes through the setters, which write only values that differ from the new
            // object's defaults; for example, with starNum 3 and percent 0, SetInt is called for
            // starNum but not for percent.
            new_obj.shownShowAnimation = shownShowAnimation;
            new_obj.registered = registered;
            new_obj.rootIndex = rootIndex;
            new_obj.subIndex = subIndex;
            new_obj.starNum = starNum;
            new_obj.percent = percent;
            new_obj.state = state;
            new_obj.lastDiePosition = lastDiePosition;
            return new_obj;
        }
     
        public GDELevelData DeepClone()
        {
            // Every member is a value type or an immutable string, so the shallow copy already
            // shares nothing mutable with this object.
            GDELevelData new_obj = this.ShallowClone();
            return new_obj;
        }
       

        public void Reset_shownShowAnimation()
        {
            // Resets the stored value first, then fetches the item's dictionary and rereads only
            // this field from it, bypassing the setter; each Reset_ method below follows the same
            // order.
            GDEDataManager.ResetToDefault(_key, shownShowAnimationKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(shownShowAnimationKey, out _shownShowAnimation);
        }

        public void Reset_registered()
        {
            GDEDataManager.ResetToDefault(_key, registeredKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(registeredKey, out _registered);
        }

        public void Reset_rootIndex()
        {
            GDEDataManager.ResetToDefault(_key, rootIndexKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(rootIndexKey, out _rootIndex);
        }

        public void Reset_subIndex()
        {
            GDEDataManager.ResetToDefault(_key, subIndexKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(subIndexKey, out _subIndex);
        }

        public void Reset_starNum()
        {
            GDEDataManager.ResetToDefault(_key, starNumKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(starNumKey, out _starNum);
        }

        public void Reset_percent()
        {
            GDEDataManager.ResetToDefault(_key, percentKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(percentKey, out _percent);
        }

        public void Reset_state()
        {
            GDEDataManager.ResetToDefault(_key, stateKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(stateKey, out _state);
        }

        public void Reset_lastDiePosition()
        {
            GDEDataManager.ResetToDefault(_key, lastDiePositionKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetVector3(lastDiePositionKey, out _lastDiePosition);
        }

        public void ResetAll()
        {
            // Resets all eight keys, in a different order from their declarations, and then
            // reloads every field in one pass instead of one field at a time.
            GDEDataManager.ResetToDefault(_key, rootIndexKey);
            GDEDataManager.ResetToDefault(_key, subIndexKey);
            GDEDataManager.ResetToDefault(_key, stateKey);
            GDEDataManager.ResetToDefault(_key, shownShowAnimationKey);
            GDEDataManager.ResetToDefault(_key, lastDiePositionKey);
            GDEDataManager.ResetToDefault(_key, starNumKey);
            GDEDataManager.ResetToDefault(_key, percentKey);
            GDEDataManager.ResetToDefault(_key, registeredKey);
            Dictionary<string,object> dict;
            GDEDataManager.Get(_key, out dict);
            // LoadFromDict fills the fields from the fetched dictionary and then rereads saved
            // data; if Get yields a null dictionary, LoadFromDict falls back to saved data alone.
            LoadFromDict(_key, dict);
        }

    }
}
