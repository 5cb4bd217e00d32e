/*
 * Loads a binary resource into a dictionary of T records. Each record decodes itself from a shared
 * stream and is indexed by the key it reports. Load clears earlier data, so the dictionary holds
 * one file at a time. The lookup, key-list and count methods all read that dictionary.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System;

namespace Assets.Core.DataManager
{
	/// <summary>
	/// 数据类，管理 .bytes 文件。
	/// </summary>
	public class DataManager<T> where T : DataBase
	{

		/// <summary>
		/// Keys are the boxed values returned by T.Key(), and equality follows the boxed type.
		/// </summary>
		private Dictionary<object, T> _data = new Dictionary<object, T>();

		public Dictionary<object, T> Data {
			get {
				return _data;
			}
		}

        public void Load(string dataFile) 
		{
            this._data.Clear();
            
            TextAsset textAsset = ResourceMgr.Load(dataFile) as TextAsset;
            MemoryStream ms = new MemoryStream(textAsset.bytes);
            T info;
			Type type = typeof(T);
            ConstructorInfo ctorInfo = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { }, new ParameterModifier[] { });
            // ReadByte only tests for the end of the data. The Seek back one byte lets Decode
            // start at the record's first byte.
            while (ms.ReadByte() != -1)
            {
                info = ctorInfo.Invoke(new object[] { }) as T;
                ms.Seek(-1, SeekOrigin.Current);
                info.Decode(ms);
                // On a duplicate key the first record is kept and the later one is logged and
                // dropped.
                if (this.Data.ContainsKey(info.Key()))
				{
                    Debug.LogError("Same key (" + info.Key() + ") already existed in file: " + dataFile);
					continue;
				}
                else this.Data.Add(info.Key(), info);
            }

		}

		public DataBase GetData(short key)
		{
			// The short is boxed, so it matches only keys that were stored as short with an equal
			// value.
			if (this.Data.ContainsKey(key))
				return this.Data[key];
			return null;
		}

		public void GetKeyList(ref List<object> keyList)
		{
			// A list passed in non-null is left unchanged.
			if (keyList == null)
				keyList = new List<object>(this.Data.Keys);
		}

		public int GetDataCount()
		{
			return this.Data.Count;
		}

	}

}
