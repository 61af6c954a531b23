/*
 * Wraps typed values with change notification and, in the SaveParam subclasses, PlayerPrefs
 * persistence under a string key. Reading value loads the stored entry once and falls back to the
 * default when there is none. Assigning a different value writes it to PlayerPrefs, flags
 * PlayerPrefsSaver for a deferred disk save, then updates the cached value and raises OnChange.
 * Each concrete type only maps its value to an int, float or string entry.
 */
using System;
using UnityEngine;

namespace Game.ParamSystem
{
	/// <summary>
	/// Основная функциональность параметров, установка значения 
	/// </summary>
	public class BaseParam<T> 
	{
		public delegate void ChangeParam(T value);
		
		protected T _value;

		public event ChangeParam OnChange;

		
		public T value
		{
			get { return Get(); }
			set { Set(value); }
		}

		protected virtual T Get()
		{
			return _value;
		}

        protected virtual void Set(T val)
		{
			// Equal values return early, so subscribers hear only real changes.
			if (_value.Equals(val))
				return;
			_value = val;
			if (OnChange != null)
				OnChange(val);
		}

		/// <summary>
		/// Returns the parameter so subscriptions can be chained onto its creation.
		/// </summary>
		public BaseParam<T> Subscribe(ChangeParam onChange)
		{
			OnChange += onChange;
			return this;
		}
	}

	/// <summary>
	/// Основная функциональность параметров сохраняемых на диск
	/// </summary>
	public abstract class SaveParam<T> : BaseParam<T>
	{
		private string _key;
		private bool _loaded;
		/// <summary>
		/// Used only when PlayerPrefs has no entry for the key.
		/// </summary>
		protected T _defaultValue;

		public abstract T GetSavedValue();
		public abstract void SaveValue(T val);


		protected SaveParam(string saveKey, T defaultValue)
		{
			_key = saveKey;
			_loaded = false;
			_defaultValue = defaultValue;
		}

		public string GetKey()
		{
			return _key;
		}


        protected override void Set(T val)
		{
			// Comparing through value rather than _value forces the lazy load first, so the check
			// is against the stored entry and not the unloaded field.
			if (value.Equals(val))
				return;

			SaveValue(val);
			// PlayerPrefs is written at once, but flushing to disk is left to PlayerPrefsSaver.
			PlayerPrefsSaver.IsChange = true;
            base.Set(val);
		}

		protected override T Get()
		{
			// Loads on the first read only; later changes made directly in PlayerPrefs under the
			// same key are not seen.
			if (!_loaded)
			{
				_value = GetSavedValue();
				_loaded = true;
			}
			return base.Get();
		}
	}

	public class IntSaveParam : SaveParam<int>
	{
		public IntSaveParam(string saveKey, int defaultValue) : base(saveKey, defaultValue)
		{
		}

		public override int GetSavedValue()
		{
			return PlayerPrefs.GetInt(GetKey(), _defaultValue);
		}

		public override void SaveValue(int val)
		{
			PlayerPrefs.SetInt(GetKey(), val);
		}

		/// <summary>
		/// Repeats the base Subscribe with the concrete return type so chained calls keep
		/// IntSaveParam.
		/// </summary>
		public IntSaveParam Subscribe(ChangeParam onChange)
		{
			OnChange += onChange;
			return this;
		}
	}

	/// <summary>
	/// Параметр Float сохраняющийся на диск
	/// </summary>
	public class FloatSaveParam : SaveParam<float>
	{
		public FloatSaveParam(string saveKey, float defaultValue)
            : base(saveKey, defaultValue)
		{
        }

		public override float GetSavedValue()
		{
            return PlayerPrefs.GetFloat(GetKey(), _defaultValue);
		}

		public override void SaveValue(float val)
		{
            PlayerPrefs.SetFloat(GetKey(), val);
		}

        public FloatSaveParam Subscribe(ChangeParam onChange)
        {
            OnChange += onChange;
            return this;
        }
	}

	/// <summary>
	/// Параметр Boolean сохраняющийся на диск
	/// </summary>
	public class BoolSaveParam : SaveParam<bool>
	{
		public BoolSaveParam(string saveKey, bool defaultValue)
            : base(saveKey, defaultValue)
		{
        }

		public override bool GetSavedValue()
		{
            // Stored as 1 or 0; any other stored int reads as false.
            return PlayerPrefs.GetInt(GetKey(), _defaultValue ? 1 : 0) == 1;
		}

		public override void SaveValue(bool val)
		{
            PlayerPrefs.SetInt(GetKey(), val ? 1 : 0);
		}

		public BoolSaveParam Subscribe(ChangeParam onChange)
		{
			OnChange += onChange;
			return this;
		}
	}

	/// <summary>
	/// Параметр String сохраняющийся на диск
	/// </summary>
	public class StringSaveParam : SaveParam<string>
	{
		public StringSaveParam(string saveKey, string defaultValue)
            : base(saveKey, defaultValue)
		{
		}

		public override string GetSavedValue()
		{
            return PlayerPrefs.GetString(GetKey(), _defaultValue);
		}

		public override void SaveValue(string val)
		{
            PlayerPrefs.SetString(GetKey(), val);
		}

		public StringSaveParam Subscribe(ChangeParam onChange)
		{
			OnChange += onChange;
			return this;
		}
	}

	/// <summary>
	/// Параметр Enum сохраняющийся на диск
	/// </summary>
	public class EnumSaveParam<T> : SaveParam<T> where T : struct
	{
		public EnumSaveParam(string saveKey, T defaultValue)
            : base(saveKey, defaultValue)
		{
		}

		public override T GetSavedValue()
		{
            // Stored as the member name from ToString and parsed back with Enum.Parse.
            return (T)Enum.Parse(typeof(T), PlayerPrefs.GetString(GetKey(), _defaultValue.ToString()));
		}

		public override void SaveValue(T val)
		{
            PlayerPrefs.SetString(GetKey(), val.ToString());
		}

        public EnumSaveParam<T> Subscribe(ChangeParam onChange)
        {
            OnChange += onChange;
            return this;
        }
	}

	/// <summary>
	/// Параметр DateTime сохраняющийся на диск
	/// </summary>
	public class DateTimeSaveParam : SaveParam<DateTime>
	{
		public DateTimeSaveParam(string saveKey, DateTime defaultValue)
            : base(saveKey, defaultValue)
		{
		}

		public override DateTime GetSavedValue()
		{
            // Returns the default directly when the key was never written; saved values round-trip
            // through the current culture's date format in ToString and Parse.
            if (PlayerPrefs.HasKey(GetKey()))
                return DateTime.Parse(PlayerPrefs.GetString(GetKey(), string.Empty));
            else
                return _defaultValue;
		}

		public override void SaveValue(DateTime val)
		{
            PlayerPrefs.SetString(GetKey(), val.ToString());
		}

        public DateTimeSaveParam Subscribe(ChangeParam onChange)
        {
            OnChange += onChange;
            return this;
        }
	}
}
