/*
 * Holds one car's persisted values (flags, counters, float stats, strings, references to item
 * objects and four item lists) and keeps each in sync with GDEDataManager under a store key made
 * of the object key, an underscore and the field key; for example, object key "car1" and field key
 * "speed" give "car1_speed". LoadFromDict sets the object key, fills the fields from a defaults
 * dictionary and then overlays any saved store values through LoadFromSavedData. After loading,
 * each scalar or reference property setter writes a changed value straight back to the store, but
 * the lists are written only when their Set_ helper is called. The Reset_ methods ask the store to
 * reset one key and reread that field from GDEDataManager.Get. For reference fields and lists they
 * also run ResetAll on the nested items. ResetAll does this for every key and finishes by
 * reloading through LoadFromDict.
 */
using UnityEngine;
using GameDataEditor;
using System.Collections.Generic;
using System;
    
namespace GameDataEditor
{
    /// <summary>
    /// Serializable lets Unity serialize the object along with its [SerializeField] backing fields;
    /// the interface list names one property interface per persisted value.
    /// </summary>
    [Serializable]
	public class GDECarData : IGDEData
        , 
        IGDEPropertyFullUpdatekey, IGDEPropertyHandl, IGDEPropertyHandlAdd, IGDEPropertyIsunlock, IGDEPropertyNowLanLevel, IGDEPropertyNowLevel, IGDEPropertyNowpaint, IGDEPropertyNowskin, IGDEPropertyNowwheel, IGDEPropertyNumber, IGDEPropertySpeed, IGDEPropertySpeedAdd, IGDEPropertyTemppaint, IGDEPropertyTempskin, IGDEPropertyTempwheel, IGDEPropertyToshow, IGDEPropertyUnLockItem, IGDEPropertyUpDateMoney
    {
		/// <summary>
		/// instantiate a data container with no data initialized nor any linkage to a GDEDataProject
		/// </summary>
		public GDECarData()
		{
			// Every store key is prefixed with _key, so a setter used before LoadFromDict or
			// LoadFromSavedData assigns a key would write under a key with no object part.
			_key = string.Empty;
		}
			
		/// <summary>
		/// instantiate a data container with a unique key linking to a data object that was previously loaded with a GDEDataProject object
		/// </summary>
		/// <param name="key">Key.</param>
		public GDECarData(string key)
		{
			// Only records the key; the fields keep their type defaults until LoadFromDict or
			// LoadFromSavedData reads values for it.
			_key = key;
		}
    
        // wrapper properties for each key to allow easy data setting/saving
        
        static string isunlockKey = "isunlock";
        /// <summary>
        /// Write-through property: the setter compares against the cached field and calls
        /// GDEDataManager.SetBool under _key + "_" + "isunlock" only when the value changes, so
        /// setting the same value again makes no store call. The getter never reads the store; it
        /// returns whatever the last load, reset or set left in the field.
        /// </summary>
        public bool isunlock
        {
            get
            {
                return _isunlock;
            }
            set
            {
                if (_isunlock != value)
                {
                    _isunlock = value;
                    
					GDEDataManager.SetBool(_key + "_" + isunlockKey, _isunlock);
                }
            }
        }
        /// <summary>
        /// The backing field is filled directly by LoadFromDict, LoadFromSavedData and
        /// Reset_isunlock, which bypass the setter and therefore never write to the store while
        /// loading or resetting.
        /// </summary>
        [SerializeField]
        private bool _isunlock;
            
        
        static string numberKey = "number";
        /// <summary>
        /// Same write-through pattern as isunlock, persisted with SetInt; the change test is exact
        /// integer equality.
        /// </summary>
        public int number
        {
            get
            {
                return _number;
            }
            set
            {
                if (_number != value)
                {
                    _number = value;
                    
					GDEDataManager.SetInt(_key + "_" + numberKey, _number);
                }
            }
        }
        [SerializeField]
        private int _number;
            
        
        static string nowLanLevelKey = "nowLanLevel";
        /// <summary>
        /// Stored under its own key "nowLanLevel" and kept separate from nowLevel, with its own
        /// store entry and reset method.
        /// </summary>
        public int nowLanLevel
        {
            get
            {
                return _nowLanLevel;
            }
            set
            {
                if (_nowLanLevel != value)
                {
                    _nowLanLevel = value;
                    
					GDEDataManager.SetInt(_key + "_" + nowLanLevelKey, _nowLanLevel);
                }
            }
        }
        [SerializeField]
        private int _nowLanLevel;
            
        
        static string nowLevelKey = "nowLevel";
        public int nowLevel
        {
            get
            {
                return _nowLevel;
            }
            set
            {
                if (_nowLevel != value)
                {
                    _nowLevel = value;
                    
					GDEDataManager.SetInt(_key + "_" + nowLevelKey, _nowLevel);
                }
            }
        }
        [SerializeField]
        private int _nowLevel;
            
        
        static string upDateMoneyKey = "upDateMoney";
        /// <summary>
        /// Int value persisted with SetInt under "upDateMoney"; the setter skips the store when the
        /// amount is unchanged.
        /// </summary>
        public int upDateMoney
        {
            get
            {
                return _upDateMoney;
            }
            set
            {
                if (_upDateMoney != value)
                {
                    _upDateMoney = value;
                    
					GDEDataManager.SetInt(_key + "_" + upDateMoneyKey, _upDateMoney);
                }
            }
        }
        [SerializeField]
        private int _upDateMoney;
            
        
        static string speedKey = "speed";
        /// <summary>
        /// Float properties compare with an exact !=, so NaN never equals itself and every
        /// assignment of NaN calls SetFloat again, while 1.0f assigned over 1.0f writes nothing.
        /// </summary>
        public float speed
        {
            get
            {
                return _speed;
            }
            set
            {
                if (_speed != value)
                {
                    _speed = value;
                    
					GDEDataManager.SetFloat(_key + "_" + speedKey, _speed);
                }
            }
        }
        [SerializeField]
        private float _speed;
            
        
        static string handlKey = "handl";
        /// <summary>
        /// Persisted with SetFloat under "handl"; speedAdd and handlAdd below follow the same
        /// pattern with their own keys.
        /// </summary>
        public float handl
        {
            get
            {
                return _handl;
            }
            set
            {
                if (_handl != value)
                {
                    _handl = value;
                    
					GDEDataManager.SetFloat(_key + "_" + handlKey, _handl);
                }
            }
        }
        [SerializeField]
        private float _handl;
            
        
        static string speedAddKey = "speedAdd";
        public float speedAdd
        {
            get
            {
                return _speedAdd;
            }
            set
            {
                if (_speedAdd != value)
                {
                    _speedAdd = value;
                    
					GDEDataManager.SetFloat(_key + "_" + speedAddKey, _speedAdd);
                }
            }
        }
        [SerializeField]
        private float _speedAdd;
            
        
        static string handlAddKey = "handlAdd";
        public float handlAdd
        {
            get
            {
                return _handlAdd;
            }
            set
            {
                if (_handlAdd != value)
                {
                    _handlAdd = value;
                    
					GDEDataManager.SetFloat(_key + "_" + handlAddKey, _handlAdd);
                }
            }
        }
        [SerializeField]
        private float _handlAdd;
            
        
        static string toshowKey = "toshow";
        /// <summary>
        /// String properties compare by value, so assigning an equal string built elsewhere writes
        /// nothing, while assigning null over a non-null string counts as a change and is passed to
        /// SetString.
        /// </summary>
        public string toshow
        {
            get
            {
                return _toshow;
            }
            set
            {
                if (_toshow != value)
                {
                    _toshow = value;
                    
					GDEDataManager.SetString(_key + "_" + toshowKey, _toshow);
                }
            }
        }
        [SerializeField]
        private string _toshow;
            
        
        static string fullUpdatekeyKey = "fullUpdatekey";
        /// <summary>
        /// Same string write-through as toshow, stored under "fullUpdatekey".
        /// </summary>
        public string fullUpdatekey
        {
            get
            {
                return _fullUpdatekey;
            }
            set
            {
                if (_fullUpdatekey != value)
                {
                    _fullUpdatekey = value;
                    
					GDEDataManager.SetString(_key + "_" + fullUpdatekeyKey, _fullUpdatekey);
                }
            }
        }
        [SerializeField]
        private string _fullUpdatekey;
            
        
        static string unLockItemKey = "unLockItem";
        
        /// <summary>
        /// Unlike unLockItem, this public field has no store key, setter or reset, and none of the
        /// load or reset methods in this class read or write it.
        /// </summary>
        public GDEUnLockItemData upgradeItem;
        
        /// <summary>
        /// Reference property: the setter uses the != operator available for GDEUnLockItemData and,
        /// on a change, stores the object through SetCustom under "&lt;key&gt;_unLockItem".
        /// </summary>
        public GDEUnLockItemData unLockItem
        {
            get
            {
                return _unLockItem;
            }
            set
            {
                if (_unLockItem != value)
                {
                    _unLockItem = value;
                    
					GDEDataManager.SetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
                }
            }
        }
        [SerializeField]
        private GDEUnLockItemData _unLockItem;
        
        static string nowpaintKey = "nowpaint";
        /// <summary>
        /// The item slots come in now/temp pairs for paint, wheel and skin; each of the six has its
        /// own store entry, so setting nowpaint leaves temppaint untouched and the other way round.
        /// </summary>
        public GDEItemData nowpaint
        {
            get
            {
                return _nowpaint;
            }
            set
            {
                if (_nowpaint != value)
                {
                    _nowpaint = value;
                    
					GDEDataManager.SetCustom<GDEItemData>(_key + "_" + nowpaintKey, _nowpaint);
                }
            }
        }
        [SerializeField]
        private GDEItemData _nowpaint;
        
        static string temppaintKey = "temppaint";
        /// <summary>
        /// Same reference write-through as nowpaint, stored under "temppaint".
        /// </summary>
        public GDEItemData temppaint
        {
            get
            {
                return _temppaint;
            }
            set
            {
                if (_temppaint != value)
                {
                    _temppaint = value;
                    
					GDEDataManager.SetCustom<GDEItemData>(_key + "_" + temppaintKey, _temppaint);
                }
            }
        }
        [SerializeField]
        private GDEItemData _temppaint;
        
        static string nowwheelKey = "nowwheel";
        /// <summary>
        /// Same pattern for the wheel pair: nowwheel here and tempwheel below.
        /// </summary>
        public GDEItemData nowwheel
        {
            get
            {
                return _nowwheel;
            }
            set
            {
                if (_nowwheel != value)
                {
                    _nowwheel = value;
                    
					GDEDataManager.SetCustom<GDEItemData>(_key + "_" + nowwheelKey, _nowwheel);
                }
            }
        }
        [SerializeField]
        private GDEItemData _nowwheel;
        
        static string tempwheelKey = "tempwheel";
        public GDEItemData tempwheel
        {
            get
            {
                return _tempwheel;
            }
            set
            {
                if (_tempwheel != value)
                {
                    _tempwheel = value;
                    
					GDEDataManager.SetCustom<GDEItemData>(_key + "_" + tempwheelKey, _tempwheel);
                }
            }
        }
        [SerializeField]
        private GDEItemData _tempwheel;
        
        static string nowskinKey = "nowskin";
        /// <summary>
        /// Same pattern for the skin pair: nowskin here and tempskin below.
        /// </summary>
        public GDEItemData nowskin
        {
            get
            {
                return _nowskin;
            }
            set
            {
                if (_nowskin != value)
                {
                    _nowskin = value;
                    
					GDEDataManager.SetCustom<GDEItemData>(_key + "_" + nowskinKey, _nowskin);
                }
            }
        }
        [SerializeField]
        private GDEItemData _nowskin;
        
        static string tempskinKey = "tempskin";
        public GDEItemData tempskin
        {
            get
            {
                return _tempskin;
            }
            set
            {
                if (_tempskin != value)
                {
                    _tempskin = value;
                    
					GDEDataManager.SetCustom<GDEItemData>(_key + "_" + tempskinKey, _tempskin);
                }
            }
        }
        [SerializeField]
        private GDEItemData _tempskin;
        
        static string paint_listKey = "paint_list";
        // helper function to aid with adding and deleting items
        public void Set_paint_list()
        {
            GDEDataManager.SetCustomList<GDEItemData>(_key + "_" + paint_listKey, paint_list);
        }
        
        static string wheel_listKey = "wheel_list";
        // helper function to aid with adding and deleting items
        public void Set_wheel_list()
        {
            // Same as Set_paint_list, but for wheel_list under "<key>_wheel_list".
            GDEDataManager.SetCustomList<GDEItemData>(_key + "_" + wheel_listKey, wheel_list);
        }
        
        static string skin_listKey = "skin_list";
        // helper function to aid with adding and deleting items
        public void Set_skin_list()
        {
            // Same as Set_paint_list, but for skin_list under "<key>_skin_list".
            GDEDataManager.SetCustomList<GDEItemData>(_key + "_" + skin_listKey, skin_list);
        }
        
        static string borad_listKey = "borad_list";
        // helper function to aid with adding and deleting items
        public void Set_borad_list()
        {
            // Same as Set_paint_list, but for borad_list under "<key>_borad_list".
            GDEDataManager.SetCustomList<GDEItemData>(_key + "_" + borad_listKey, borad_list);
        }
        /// <summary>
        /// These list fields are reassigned by LoadFromDict, LoadFromSavedData and the list reset
        /// methods, so a reference kept elsewhere can stop being the list this object holds after a
        /// reload or reset.
        /// </summary>
        public List<GDEItemData> paint_list;
        public List<GDEItemData> wheel_list;
        public List<GDEItemData> skin_list;
        public List<GDEItemData> borad_list;
			
		/// <summary>
		/// loads the item from dictionary, usually used when GDEDataManager.cs first initializes or when any GDEItemKeys are added or removed
		/// </summary>
		/// <param name="dict">Dict.</param>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			// The key is set first because LoadFromSavedData, the setters and the reset methods
			// all build their store keys from it.
			_key = dataKey;
			// With no defaults dictionary, the fields keep their current values and only the saved
			// store values are applied on top of them.
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}            
			
			// These out calls write the backing fields directly and bypass the setters, so loading
			// defaults never writes anything to the store.
			dict.TryGetBool(isunlockKey, out _isunlock);
			dict.TryGetInt(numberKey, out _number);
			dict.TryGetInt(nowLanLevelKey, out _nowLanLevel);
			dict.TryGetInt(nowLevelKey, out _nowLevel);
			dict.TryGetInt(upDateMoneyKey, out _upDateMoney);
			dict.TryGetFloat(speedKey, out _speed);
			dict.TryGetFloat(handlKey, out _handl);
			dict.TryGetFloat(speedAddKey, out _speedAdd);
			dict.TryGetFloat(handlAddKey, out _handlAdd);
			dict.TryGetString(toshowKey, out _toshow);
			dict.TryGetString(fullUpdatekeyKey, out _fullUpdatekey);
            
            // A reference field is held in the dictionary as the key of another data object; that
            // string is read first and then resolved to the object through
            // GDEDataManager.DataDictionary.
            string customKey;
            dict.TryGetString(unLockItemKey, out customKey);
            GDEDataManager.DataDictionary.TryGetCustom( customKey, out _unLockItem );
            
            // customKey is reused for each reference, and each TryGetString overwrites it before
            // the matching TryGetCustom lookup.
            dict.TryGetString(nowpaintKey, out customKey);
            GDEDataManager.DataDictionary.TryGetCustom( customKey, out _nowpaint );
            
            dict.TryGetString(temppaintKey, out customKey);
            GDEDataManager.DataDictionary.TryGetCustom( customKey, out _temppaint );
            
            dict.TryGetString(nowwheelKey, out customKey);
            GDEDataManager.DataDictionary.TryGetCustom( customKey, out _nowwheel );
            
            dict.TryGetString(tempwheelKey, out customKey);
            GDEDataManager.DataDictionary.TryGetCustom( customKey, out _tempwheel );
            
            dict.TryGetString(nowskinKey, out customKey);
            GDEDataManager.DataDictionary.TryGetCustom( customKey, out _nowskin );
            
            dict.TryGetString(tempskinKey, out customKey);
            GDEDataManager.DataDictionary.TryGetCustom( customKey, out _tempskin );
            
            // Lists are read as whole GDEItemData lists straight from this dictionary, with no
            // separate key lookup.
            dict.TryGetCustomList<GDEItemData>(paint_listKey, out paint_list);
            
            dict.TryGetCustomList<GDEItemData>(wheel_listKey, out wheel_list);
            
            dict.TryGetCustomList<GDEItemData>(skin_listKey, out skin_list);
            
            dict.TryGetCustomList<GDEItemData>(borad_listKey, out borad_list);
            

			// Saved values are applied last, so they take priority over the dictionary defaults
			// read above.
			LoadFromSavedData(dataKey);            
		}
				
		/// <summary>
		/// queries the GDEManager for the data object, usually used after LoadFromDict has been called.
		/// </summary>
		public override void LoadFromSavedData(string dataKey)
		{
			// Each Get call gets the current field as its fallback, so a key with no saved value
			// leaves the field as LoadFromDict or the previous state left it.
			_key = dataKey;
			_isunlock= GDEDataManager.GetBool(_key + "_" + isunlockKey, _isunlock);
			_number= GDEDataManager.GetInt(_key + "_" + numberKey, _number);
			_nowLanLevel= GDEDataManager.GetInt(_key + "_" + nowLanLevelKey, _nowLanLevel);
			_nowLevel= GDEDataManager.GetInt(_key + "_" + nowLevelKey, _nowLevel);
			_upDateMoney= GDEDataManager.GetInt(_key + "_" + upDateMoneyKey, _upDateMoney);
			_speed= GDEDataManager.GetFloat(_key + "_" + speedKey, _speed);
			_handl= GDEDataManager.GetFloat(_key + "_" + handlKey, _handl);
			_speedAdd= GDEDataManager.GetFloat(_key + "_" + speedAddKey, _speedAdd);
			_handlAdd= GDEDataManager.GetFloat(_key + "_" + handlAddKey, _handlAdd);
			_toshow= GDEDataManager.GetString(_key + "_" + toshowKey, _toshow);
			_fullUpdatekey= GDEDataManager.GetString(_key + "_" + fullUpdatekeyKey, _fullUpdatekey);
			// Reference and list fields follow the same fallback rule through GetCustom and
			// GetCustomList, assigned to the fields directly without going through the setters.
			_unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem  );
			_nowpaint = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + nowpaintKey, _nowpaint  );
			_temppaint = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + temppaintKey, _temppaint  );
			_nowwheel = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + nowwheelKey, _nowwheel  );
			_tempwheel = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + tempwheelKey, _tempwheel  );
			_nowskin = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + nowskinKey, _nowskin  );
			_tempskin = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + tempskinKey, _tempskin  );
			paint_list = GDEDataManager.GetCustomList<GDEItemData>(_key + "_" + paint_listKey, paint_list);
			wheel_list = GDEDataManager.GetCustomList<GDEItemData>(_key + "_" + wheel_listKey, wheel_list);
			skin_list = GDEDataManager.GetCustomList<GDEItemData>(_key + "_" + skin_listKey, skin_list);
			borad_list = GDEDataManager.GetCustomList<GDEItemData>(_key + "_" + borad_listKey, borad_list);
		}
		
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_isunlock()
        {
			// Asks GDEDataManager to reset this key, then fetches the object's dictionary and
			// reads the field from it; the field is written directly, so no SetBool follows.
			GDEDataManager.ResetToDefault(_key, isunlockKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
			dict.TryGetBool(isunlockKey, out _isunlock);
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_number()
        {
			// Same steps as Reset_isunlock for the int field number.
			GDEDataManager.ResetToDefault(_key, numberKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(numberKey, out _number);
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_nowLanLevel()
        {
			// Same steps for nowLanLevel, read back with TryGetInt.
			GDEDataManager.ResetToDefault(_key, nowLanLevelKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(nowLanLevelKey, out _nowLanLevel);
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_nowLevel()
        {
			// Same steps for nowLevel, read back with TryGetInt.
			GDEDataManager.ResetToDefault(_key, nowLevelKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(nowLevelKey, out _nowLevel);
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_upDateMoney()
        {
			// Same steps for upDateMoney, read back with TryGetInt.
			GDEDataManager.ResetToDefault(_key, upDateMoneyKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(upDateMoneyKey, out _upDateMoney);
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_speed()
        {
			// Same steps for the float speed, read back with TryGetFloat.
			GDEDataManager.ResetToDefault(_key, speedKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(speedKey, out _speed);
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_handl()
        {
			// Same steps for the float handl.
			GDEDataManager.ResetToDefault(_key, handlKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(handlKey, out _handl);
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_speedAdd()
        {
			// Same steps for the float speedAdd.
			GDEDataManager.ResetToDefault(_key, speedAddKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(speedAddKey, out _speedAdd);
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_handlAdd()
        {
			// Same steps for the float handlAdd.
			GDEDataManager.ResetToDefault(_key, handlAddKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(handlAddKey, out _handlAdd);
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_toshow()
        {
			// Same steps for the string toshow, read back with TryGetString.
			GDEDataManager.ResetToDefault(_key, toshowKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
			dict.TryGetString(toshowKey, out _toshow);
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_fullUpdatekey()
        {
			// Same steps for the string fullUpdatekey.
			GDEDataManager.ResetToDefault(_key, fullUpdatekeyKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
			dict.TryGetString(fullUpdatekeyKey, out _fullUpdatekey);
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_unLockItem()
        {
			// Restores the reference in two stages: first the default object named in the
			// dictionary is resolved into _unLockItem, then GetCustom is called with that default
			// as the fallback for any saved value.
			GDEDataManager.ResetToDefault(_key, unLockItemKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            
            string customKey;
            dict.TryGetString(unLockItemKey, out customKey);
            GDEDataManager.DataDictionary.TryGetCustom( customKey, out _unLockItem );
            
            // This assignment goes through the property, so if GetCustom returns an object that
            // differs from the default just resolved, the setter writes it back with SetCustom.
            unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem  );
            // The nested object's own keys are reset as well; a null reference, for example when
            // nothing was resolved, is skipped.
            if (unLockItem != null) unLockItem.ResetAll();
            
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_nowpaint()
        {
			// Same two-stage lookup and nested ResetAll as Reset_unLockItem, typed as GDEItemData.
			GDEDataManager.ResetToDefault(_key, nowpaintKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            
            string customKey;
            dict.TryGetString(nowpaintKey, out customKey);
            GDEDataManager.DataDictionary.TryGetCustom( customKey, out _nowpaint );
            
            nowpaint = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + nowpaintKey, _nowpaint  );
            if (nowpaint != null) nowpaint.ResetAll();
            
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_temppaint()
        {
			// Same steps for temppaint; resetting it does not touch nowpaint.
			GDEDataManager.ResetToDefault(_key, temppaintKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            
            string customKey;
            dict.TryGetString(temppaintKey, out customKey);
            GDEDataManager.DataDictionary.TryGetCustom( customKey, out _temppaint );
            
            temppaint = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + temppaintKey, _temppaint  );
            if (temppaint != null) temppaint.ResetAll();
            
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_nowwheel()
        {
			// Same steps for nowwheel.
			GDEDataManager.ResetToDefault(_key, nowwheelKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            
            string customKey;
            dict.TryGetString(nowwheelKey, out customKey);
            GDEDataManager.DataDictionary.TryGetCustom( customKey, out _nowwheel );
            
            nowwheel = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + nowwheelKey, _nowwheel  );
            if (nowwheel != null) nowwheel.ResetAll();
            
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_tempwheel()
        {
			// Same steps for tempwheel.
			GDEDataManager.ResetToDefault(_key, tempwheelKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            
            string customKey;
            dict.TryGetString(tempwheelKey, out customKey);
            GDEDataManager.DataDictionary.TryGetCustom( customKey, out _tempwheel );
            
            tempwheel = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + tempwheelKey, _tempwheel  );
            if (tempwheel != null) tempwheel.ResetAll();
            
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_nowskin()
        {
			// Same steps for nowskin.
			GDEDataManager.ResetToDefault(_key, nowskinKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            
            string customKey;
            dict.TryGetString(nowskinKey, out customKey);
            GDEDataManager.DataDictionary.TryGetCustom( customKey, out _nowskin );
            
            nowskin = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + nowskinKey, _nowskin  );
            if (nowskin != null) nowskin.ResetAll();
            
        }
        
		/// <summary>
		/// resets the data to its default state
		/// </summary>
		public void Reset_tempskin()
        {
			// Same steps for tempskin.
			GDEDataManager.ResetToDefault(_key, tempskinKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            
            string customKey;
            dict.TryGetString(tempskinKey, out customKey);
            GDEDataManager.DataDictionary.TryGetCustom( customKey, out _tempskin );
            
            tempskin = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + tempskinKey, _tempskin  );
            if (tempskin != null) tempskin.ResetAll();
            
        }
        
        /// <summary>
        /// resets paint_list to its default state
        /// if LoadFromDict is used, this will be the loaded state from the dictionary source
        /// if LoadFromSaveData is used, it will be the saved state in user preferences
        /// </summary>
        public void Reset_paint_list()
        {
			// Unlike the scalar resets, the list comes from the dictionary, is then replaced by
			// any saved list through GetCustomList, and each element has its own ResetAll called.
			GDEDataManager.ResetToDefault(_key, paint_listKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            
            dict.TryGetCustomList<GDEItemData>(paint_listKey, out paint_list);
            paint_list = GDEDataManager.GetCustomList<GDEItemData>(_key + "_" + paint_listKey, paint_list);
            // Items are reset in place; the list is assigned to the field directly, so nothing is
            // written back through Set_paint_list here.
            paint_list.ForEach(x=>x.ResetAll());
        }
        
        /// <summary>
        /// resets wheel_list to its default state
        /// if LoadFromDict is used, this will be the loaded state from the dictionary source
        /// if LoadFromSaveData is used, it will be the saved state in user preferences
        /// </summary>
        public void Reset_wheel_list()
        {
			// Same steps as Reset_paint_list, for wheel_list.
			GDEDataManager.ResetToDefault(_key, wheel_listKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            
            dict.TryGetCustomList<GDEItemData>(wheel_listKey, out wheel_list);
            wheel_list = GDEDataManager.GetCustomList<GDEItemData>(_key + "_" + wheel_listKey, wheel_list);
            wheel_list.ForEach(x=>x.ResetAll());
        }
        
        /// <summary>
        /// resets skin_list to its default state
        /// if LoadFromDict is used, this will be the loaded state from the dictionary source
        /// if LoadFromSaveData is used, it will be the saved state in user preferences
        /// </summary>
        public void Reset_skin_list()
        {
			// Same steps as Reset_paint_list, for skin_list.
			GDEDataManager.ResetToDefault(_key, skin_listKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            
            dict.TryGetCustomList<GDEItemData>(skin_listKey, out skin_list);
            skin_list = GDEDataManager.GetCustomList<GDEItemData>(_key + "_" + skin_listKey, skin_list);
            skin_list.ForEach(x=>x.ResetAll());
        }
        
        /// <summary>
        /// resets borad_list to its default state
        /// if LoadFromDict is used, this will be the loaded state from the dictionary source
        /// if LoadFromSaveData is used, it will be the saved state in user preferences
        /// </summary>
        public void Reset_borad_list()
        {
			// Same steps as Reset_paint_list, for borad_list.
			GDEDataManager.ResetToDefault(_key, borad_listKey);
			Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            
            dict.TryGetCustomList<GDEItemData>(borad_listKey, out borad_list);
            borad_list = GDEDataManager.GetCustomList<GDEItemData>(_key + "_" + borad_listKey, borad_list);
            borad_list.ForEach(x=>x.ResetAll());
        }
        
		/// <summary>
		/// resets all keys in this data object
		/// </summary>
        public void ResetAll()
        {
        	// All 22 keys of this class are reset in the store first, so the reloads below see
        	// defaults for every one of them.
        	GDEDataManager.ResetToDefault(_key, numberKey);
        	GDEDataManager.ResetToDefault(_key, isunlockKey);
        	GDEDataManager.ResetToDefault(_key, unLockItemKey);
        	GDEDataManager.ResetToDefault(_key, speedKey);
        	GDEDataManager.ResetToDefault(_key, handlKey);
        	GDEDataManager.ResetToDefault(_key, nowLanLevelKey);
        	GDEDataManager.ResetToDefault(_key, nowLevelKey);
        	GDEDataManager.ResetToDefault(_key, nowpaintKey);
        	GDEDataManager.ResetToDefault(_key, temppaintKey);
        	GDEDataManager.ResetToDefault(_key, nowwheelKey);
        	GDEDataManager.ResetToDefault(_key, tempwheelKey);
        	GDEDataManager.ResetToDefault(_key, nowskinKey);
        	GDEDataManager.ResetToDefault(_key, tempskinKey);
        	GDEDataManager.ResetToDefault(_key, toshowKey);
        	GDEDataManager.ResetToDefault(_key, paint_listKey);
        	GDEDataManager.ResetToDefault(_key, wheel_listKey);
        	GDEDataManager.ResetToDefault(_key, skin_listKey);
        	GDEDataManager.ResetToDefault(_key, borad_listKey);
        	GDEDataManager.ResetToDefault(_key, speedAddKey);
        	GDEDataManager.ResetToDefault(_key, handlAddKey);
        	GDEDataManager.ResetToDefault(_key, upDateMoneyKey);
        	GDEDataManager.ResetToDefault(_key, fullUpdatekeyKey);
            
            // These calls also run ResetAll on the nested item objects and on every list element,
            // and each repeats ResetToDefault for its own key before rereading its field.
            Reset_unLockItem();
            Reset_nowpaint();
            Reset_temppaint();
            Reset_nowwheel();
            Reset_tempwheel();
            Reset_nowskin();
            Reset_tempskin();
            Reset_paint_list();
            Reset_wheel_list();
            Reset_skin_list();
            Reset_borad_list();
            
			// Scalar fields get no individual reset call here; the final LoadFromDict rereads them
			// from the dictionary and, through LoadFromSavedData, reapplies reference and list
			// fields from the store.
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			// If Get yields a null dictionary, LoadFromDict skips the defaults and applies only
			// LoadFromSavedData.
			LoadFromDict(_key, dict);
        }
    }
}
