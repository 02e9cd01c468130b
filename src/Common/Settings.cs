using System;
using System.IO.IsolatedStorage;

namespace BRINOFEN.Common
{
	public static class Settings
	{
		public static bool ReadIsoStoreValue<T>(string name, out T value)
		{
			// An empty or null name, or any exception, gives false with value set to default(T).
			try
			{
				if (!string.IsNullOrEmpty(name))
				{
					if (IsolatedStorageSettings.ApplicationSettings.TryGetValue<T>(name, out value))
					{
						return true;
					}
				}
			}
			catch { }
			value = default(T);
			return false;
		}
		
		private static void SetIsoStoreValue(string name, object value)
		{
			try
			{
				// A null value or an empty name is ignored without error, so a setting cannot be
				// cleared by setting it to null.
				if (value != null)
				{
					if (!string.IsNullOrEmpty(name))
					{
						IsolatedStorageSettings.ApplicationSettings[name] = value;
					}
				}
			}
			catch
			{ }
		}

		
		/// <summary>Gets the specified setting.</summary>
		/// <param name="name">Settings key.</param>
		/// <param name="value">Value found.</param>
		/// <returns>True if found.</returns>
		public static bool Get<T>(string name, out T value)
		{
			if (ReadIsoStoreValue<T>(name, out value))
			{
				return true;
			}
			value = default(T);
			return false;
		}
		/// <summary>Gets the value for the setting if found, otherwise returns the default. See Get&lt;T&gt;(name, out value) to check for existance first.</summary>
		/// <param name="name">Settings key.</param>
		/// <param name="defaultValue">Default value.</param>
		/// <returns>Value found or default if not found.</returns>
		public static T Get<T>(string name, T defaultValue)
		{
			T value;
			if (ReadIsoStoreValue<T>(name, out value))
			{
				return value;
			}
			return defaultValue;
		}
		/// <summary>Saves or sets the setting value (creates if it doesn't exist, overwrites existing).</summary>
		/// <param name="name">Settings key name.</param>
		/// <param name="value">Settings value.</param>
		public static void Set(string name, Object value)
		{
			SetIsoStoreValue(name, value); 
		}
		
		
		
	}
}
