using System;
using System.Collections.Generic;
using UnityEngine;

namespace RENLAVO.Table
{
	/// <summary>
	/// One static dictionary per &lt;T, U&gt; pair, filled once by the constructor when Instance is
	/// first read.
	/// </summary>
	public class TableLoader<T, U> where T : new() where U : TableInfo
	{
		protected static T instance = default(T);
		protected static Dictionary<int, U> dicInfo = new Dictionary<int, U>();

		protected TableLoader()
		{
			LoadCSVTable();
		}

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static T Instance
		{
			get
			{
				// The null check is not locked, so creation assumes single-threaded access.
				if(null == instance)
				{
					instance = new T();
				}
				return instance;
			}
		}

		/// <summary>
		/// dictionry -> List
		/// </summary>
		public List<U> ToList()
		{
			return new List<U>(dicInfo.Values);
		}

		/// <summary>
		/// Gets the <see cref="DD.Table.TableLoader`2"/> with the specified index.
		/// </summary>
		/// <param name="index">Index.</param>
		public U this[int index]
		{
			// Indexing walks the dictionary's enumeration order and copies all values each call,
			// so a loop over [i] costs O(n) per step.
			get
			{
				return ToList()[index];
			}
		}

		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <value>The count.</value>
		public int Count
		{
			get{ return dicInfo.Count; }
		}

		/// <summary>
		/// Gets the info.
		/// </summary>
		/// <returns>The info.</returns>
		/// <param name="key">Key.</param>
		public U GetInfo(int key)
		{
			if (dicInfo.ContainsKey(key))
			{
				return dicInfo[key];
			}

			DDDebug.LogFormat("{0} not contain {1}", typeof(U), key);
			
			return null;
		}
		
		/// <summary>
		/// 다음 테이블의 값을 가져 옵니다.
		/// </summary>
		/// <returns>The next info.</returns>
		/// <param name="key">Key.</param>
		public U GetNextInfo(int key)
		{
			// "Next" means the entry enumerated after key, not key+1; null when key is the last
			// entry or absent.
			bool isNext = false;
			foreach(var item in dicInfo)
			{
				if(isNext)
					return item.Value;
				
				if(key == item.Key)
					isNext = true;
				
			}			
			return null;
		}

		/// <summary>
		/// Loaders that don't override this only log an error and leave the table empty.
		/// </summary>
		public virtual void LoadCSVTable()
		{
			DDDebug.LogError ("LoadCSVTable ------------------------------");
		}
	}
}
