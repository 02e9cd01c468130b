using System;
using System.Collections.Generic;
using System.Windows;
using BRINOFEN.UI;

namespace BRINOFEN.Common
{
	public class JsonObject : Dictionary<string, object>
	{
		/// <summary>Should only contain a JsonArray or a JsonObject object.</summary>
		/// <param name="json">JSON source string.</param>
		/// <param name="target">Target instance to fill.</param>
		/// <returns>True if able to parse.</returns>
		public static bool FromString(string json, ref JsonObject target)
		{
			try
			{
				// A root that decodes to anything other than a JsonObject, including a JsonArray,
				// returns false. On failure, target keeps its previous value and the exception is
				// reported, not thrown.
				JsonObject jobj = JSON.JsonDecode(json) as JsonObject;
				if (jobj != null)
				{
					target = jobj;
					return true;
				}
			}
			catch (Exception ex) { SceneManager.Report(ex.ToString()); }
			return false;
		}
		
		/// <summary>Outputs a JSON string for this instance.</summary>
		public override string ToString()
		{
			return JSON.JsonEncode(this);
		}

		public new object this[string key]
		{
			get
			{
				// A missing key, an empty key and a key stored with a null value all read as null,
				// so callers cannot tell them apart.
				if (!string.IsNullOrEmpty(key) && this.ContainsKey(key))
				{
					return base[key];
				}
				return null;
			}
			// The setter adds or overwrites. A null key is passed straight to Dictionary.
			set { base[key] = value; }
		}
		
		
		#region Static methods for value GETs (similar to Settings)
    #region Generic JsonObject Methods

    /// <summary>Gets the value for the setting if found. Otherwise, returns a default value.</summary>
    /// <param name="obj">Root JsonObject.</param>
    /// <param name="key">Setting name (value to return).</param>
    /// <typeparam name="T">Setting type.</typeparam>
    /// <returns>Value found otherwise default if not found.</returns>
    public static T Get<T>(JsonObject obj, string key)
    {
      if (obj != null)
      {
        object testValue = obj[key];
        if (testValue != null)
        {
          // The runtime type must equal T exactly. A base type or an interface falls through to
          // the string-conversion branch. For example, a stored double asked for as int passes "5"
          // to Util.Get<int>.
          if (typeof(T) == testValue.GetType())
          {
            return (T)testValue;
          }
          else
          {
            // will work with most primitive types. Cannot do Converison of object as they don't derive from IConvertable
            return Util.Get<T>(testValue.ToString());
          }
        }
      }
      return default(T);
    }
    
    /// <summary>Gets the value for the setting if found. Otherwise, returns a default value.</summary>
    /// <param name="obj">Root JsonObject.</param>
    /// <param name="key">Setting name (value to return).</param>
    /// <param name="target">Value found.</param>
    /// <typeparam name="T">Setting type.</typeparam>
    /// <returns>Value found otherwise default if not found.</returns>
    public static bool Get<T>(JsonObject obj, string key, out T target)
    {
      if (obj != null)
      {
        object testValue = obj[key];
        if (testValue != null)
        {
          if (typeof(T) == testValue.GetType())
          {
            target = (T)testValue;
            return true;
          }
          else
          {
            // will work with most primitive types. Cannot do Converison of object as they don't derive from IConvertable
            target = Util.Get<T>(testValue.ToString());
            return true;
          }
        }
      }
      target = default(T);
      return false;
    }
    /// <summary>Gets the value for the setting if found. Otherwise, returns a default value.</summary>
    /// <param name="obj">Root JsonObject.</param>
    /// <param name="key">Setting name (value to return).</param>
    /// <param name="target">Value found.</param>
    /// <param name="defaultValue">Value to use if not found.</param>
    /// <typeparam name="T">Setting type.</typeparam>
    /// <returns>Value found otherwise default if not found.</returns>
    public static bool Get<T>(JsonObject obj, string key, out T target, T defaultValue)
    {
      if (obj != null)
      {
        object testValue = obj[key];
        if (testValue != null)
        {
          if (typeof(T) == testValue.GetType())
          {
            target = (T)testValue;
            return true;
          }
          else
          {
            // will work with most primitive types. Cannot do Converison of object as they don't derive from IConvertable
            target = Util.Get<T>(testValue.ToString(), defaultValue);
            return true;
          }
        }
      }
      target = defaultValue;
      return false;
    }

    #endregion
    #region Instance Getters

    /// <summary>Gets the relative setting.</summary>
    /// <param name="path">Settings path. </param>
    /// <param name="target">Value to get.</param>
    public bool GetValue<T>(string path, out T target)
    {
      if (!string.IsNullOrEmpty(path))
      {
        object test = this;
        // Each dot-separated segment is looked up by key in objects, or passed as text to
        // JsonArray.GetValue in arrays. A missing key, or a segment below a plain value, makes
        // the value null, which ends in false.
        foreach (string p in path.Split('.'))
        {
          if (test is JsonObject)
          {
            test = (test as JsonObject)[p];
          }
          else if (test is JsonArray)
          {
            test = JsonArray.GetValue(test as JsonArray, p);
          }
          else
          {
            test = null;
          }
        }
        if (test != null)
        {
          // Unlike the static Get<T>, no conversion is tried here. Only an exact type match
          // succeeds.
          if (typeof(T) == test.GetType())
          {
            target = (T)test;
            return true;
          }
        }
      }
      target = default(T);
      return false;
    }

    /// <summary>Sets a value in a JsonObject. Returns true if set, false if it can't be found.</summary>
    /// <remarks>This setter doesn't throw exceptions (because it really can't).</remarks>
    /// <typeparam name="T">Data value primitive type.</typeparam>
    /// <param name="path">Relative path to object's value.</param>
    /// <param name="value">New value to set.</param>
    /// <returns>True is able to set or a Leaf key's value would be overwritten by a subtree.</returns>
    public bool SetValue<T>(string path, T value)
    {
      string key = string.Empty;
      // "a.b.c" splits into path "a.b" and key "c". A path without a dot leaves key empty and
      // returns false, so top-level keys cannot be set here.
      if (path.LastIndexOf('.') > -1)
      {
        key = path.Substring(path.LastIndexOf('.')+1);
        path = path.Substring(0, path.LastIndexOf('.'));
      }
      if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(key)) // means we have a top level object that cannot be set this way.
      {
        object test = this;
        foreach (string p in path.Split('.'))
        {
          if (test is JsonObject)
          {
            test = (test as JsonObject)[p];
          }
          else if (test is JsonArray)
          {
            test = JsonArray.GetValue(test as JsonArray, p);
          }
        }
        JsonObject jso = test as JsonObject;
        if (jso != null) // we can try
        {
          // Only an existing non-null value of exactly type T is replaced. New keys are never
          // created.
          if (jso[key] != null && jso[key].GetType() == typeof(T)) // set new value.
          {
            jso[key] = value;
            return true;
          }
        }
      }
      return false;
    }

    #endregion
    #region Static Getter/Setter

    /// <summary>Gets a relative setting.</summary>
    /// <param name="path">Settings path. </param>
    /// <param name="target">Value to get.</param>
    public static bool GetValue<T>(JsonObject json, string path, out T target)
    {
      // This is assigned up front because the null-json branch never reaches the instance method
      // that would set it.
      target = default(T);
      return (json != null) ? json.GetValue<T>(path, out target) : false;
    }

    /// <summary>Gets a relative setting.</summary>
    /// <param name="path">Settings path. </param>
    public T GetValue<T>(string path)
    {
      T target = default(T);
      GetValue<T>(path, out target);
      return target;
    }

    /// <summary>Gets a relative setting.</summary>
    /// <param name="path">Settings path. </param>
    public static T GetValue<T>(JsonObject json, string path)
    {
      return (json != null) ? json.GetValue<T>(path) : default(T);
    }

    /// <summary>Sets a value in a JsonObject. Returns true if set, false if it can't be found.</summary>
    /// <remarks>This setter doesn't throw exceptions (because it really can't).</remarks>
    /// <param name="path">Relative path to object's value.</param>
    /// <param name="value">New value to set.</param>
    /// <returns>True is able to set or a Leaf key's value would be overwritten by a subtree.</returns>
    public bool SetValue(string path, object value)
    {
      if (!string.IsNullOrEmpty(path))
      {
        object test = this;
        List<string> paths = new List<string>(path.Split('.'));
        // A single segment sets a top-level key. With "a.b", key "b" is set on this["a"].
        string key = paths[paths.Count - 1];
        if (paths.Count > 1)
        {
          paths.RemoveAt(paths.Count - 1);
          foreach (string p in paths)
          {
            if (test is JsonObject)
            {
              test = (test as JsonObject)[p];
            }
            else if (test is JsonArray)
            {
              test = JsonArray.GetValue(test as JsonArray, p);
            }
          }
        }
        // The key is created or overwritten with no type check. The result is false when the walk
        // ends on anything other than a JsonObject, such as a missing intermediate key.
        if (test is JsonObject)
        {
          (test as JsonObject)[key] = value;
          return true;
        }
      }
      return false;
    }

    /// <summary>Sets a value in a JsonObject. Returns true if set, false if it can't be found.</summary>
    /// <remarks>This setter doesn't throw exceptions (because it really can't).</remarks>
    /// <param name="json">Original JsonObject to modify.</param>
    /// <param name="path">Relative path to object's value.</param>
    /// <param name="value">New value to set.</param>
    /// <returns>True is able to set or a Leaf key's value would be overwritten by a subtree.</returns>
    public static bool SetValue(JsonObject json, string path, object value)
    {
      // A null json gives false instead of throwing.
      return (json != null) ? json.SetValue(path, value) : false;
    }
    #endregion
    #endregion
		
	}
}
