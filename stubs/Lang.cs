// A plain stand-in for UnityScript's Array, not the UnityScript runtime.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();

		public int length
		{
			get { return this.items.Count; }
		}

		/// <summary>Setting the index length appends.</summary>
		public object this[int index]
		{
			get { return this.items[index]; }
			set
			{
				if (index == this.items.Count)
				{
					this.items.Add(value);
				}
				else
				{
					this.items[index] = value;
				}
			}
		}
	}
}
