/*
 * Provides a typed list over CollectionBase whose changes can be watched. The typed members
 * forward to base.List, and CollectionBase then calls the protected OnX and OnXComplete overrides
 * before and after each change. Each override calls its own handler first, then the general
 * OnCollectionChanged handler. Clear, RemoveAt and the set indexer reach the same hooks, so every
 * change made through List or the public API is reported twice: before and after.
 */
using System;
using System.Collections;

namespace TalnoZa
{
	public class Collection<TYPE> : CollectionBase
	{
		#region	Event Arguments
		#region	ColectionChanged
		/// <summary>
		/// Receives the event kind, the index (-1 for Clear events), the previous value and the new
		/// value.
		/// </summary>
		public delegate void ColectionChangedHandler(CollectionEvents colEv, int index, object oldValue, object newValue);
		private ColectionChangedHandler mobjCollectionChanged;
		#endregion
		#region	Clear
		public delegate void ClearHandler();
		private ClearHandler mobjClearAction;
		private ClearHandler mobjClearCompleteAction;
		#endregion
		#region	Insert
		public delegate void InsertHandler(int index, object value);
		private InsertHandler mobjInsertAction;
		private InsertHandler mobjInsertCompleteAction;
		#endregion
		#region	Remove
		public delegate void RemoveHandler(int index, object value);
		private RemoveHandler mobjRemoveAction;
		private RemoveHandler mobjRemoveCompleteAction;
		#endregion
		#region	Set
		public delegate void SetHandler(int index, object oldValue, object newValue);
		private SetHandler mobjSetAction;
		private SetHandler mobjSetCompleteAction;
		#endregion
		#region	FireCollectionChanged
		/// <summary>
		/// The parameters are ordered new then old, but the handler is called with old then new.
		/// Callers pass (value, null) for an insert and (null, value) for a remove, so subscribers
		/// see oldValue = null on insert and newValue = null on remove.
		/// </summary>
		private void FireCollectionChanged(CollectionEvents colEv, int index, object newValue, object oldValue)
		{
			if (mobjCollectionChanged != null)
				mobjCollectionChanged(colEv, index, oldValue, newValue);
		}
		#endregion
		#region	Sync/ASync
		public void CopyTo(Array array, int index)
		{
			base.List.CopyTo(array, index);
		}

		public bool IsSynchronized
		{
			get{ return base.List.IsSynchronized; }
		}

		public object SyncRoot
		{
			get{ return base.List.SyncRoot; }
		}
		#endregion
		#region	Add/Contains/Indexof/Insert/IsFixed/IsReadOnly/Remove
		/// <summary>
		/// Returns the index the item was stored at; Insert/InsertComplete fire during the call.
		/// </summary>
		public int Add(TYPE value)
		{
			return base.List.Add(value);
		}

		public bool Contains(TYPE value)
		{
			return base.List.Contains(value);
		}

		public int IndexOf(TYPE value)
		{
			return base.List.IndexOf(value);
		}

		public void Insert(int index, TYPE value)
		{
			base.List.Insert(index, value);
		}

		public bool IsFixedSize
		{
			get{ return base.List.IsFixedSize; }
		}

		public bool IsReadOnly
		{
			get{ return base.List.IsReadOnly; }
		}

		/// <summary>
		/// When several equal items are present, CollectionBase removes only the first match; the
		/// remove hooks fire once for it.
		/// </summary>
		public void Remove(TYPE value)
		{
			base.List.Remove(value);
		}
		#endregion
		#region	Item indexer
		/// <summary>
		/// The setter raises Set and SetComplete with both the replaced value and the new one.
		/// </summary>
		public TYPE this[int index]
		{
			get{return (TYPE)base.List[index];}
			set{(base.List)[index] = value;}
		}
		#endregion
		#region	CollectionEvents
		public enum CollectionEvents{Clear, ClearComplete, Insert, InsertComplete, Remove, RemoveComplete, Set, SetComplete};
		#endregion
		#endregion
		public Collection()
			: base()
		{
		}

        #region Events
		public event ColectionChangedHandler OnCollectionChanged
		{
			add{mobjCollectionChanged += value;}
			remove{mobjCollectionChanged -= value;}
		}
		#region	ClearEvents
		public event ClearHandler OnClearEvent
		{
			add{mobjClearAction += value;}
			remove{mobjClearAction -= value;}
		}

		public event ClearHandler OnClearCompleteEvent
		{
			add{mobjClearCompleteAction += value;}
			remove{mobjClearCompleteAction -= value;}
		}
		#endregion
		#region	Insert
		public event InsertHandler OnInsertEvent
		{
			add	{mobjInsertAction += value;}
			remove{mobjInsertAction -= value;}
		}

		public event InsertHandler OnInsertCompleteEvent
		{
			add	{mobjInsertCompleteAction += value;}
			remove	{mobjInsertCompleteAction -= value;}
		}
		#endregion
		#region	Remove
		public event RemoveHandler OnRemoveEvent
		{
			add	{mobjRemoveAction += value;}
			remove{mobjRemoveAction -= value;}
		}

		public event RemoveHandler OnRemoveCompleteEvent
		{
			add	{mobjRemoveCompleteAction += value;}
			remove	{mobjRemoveCompleteAction -= value;}
		}
		#endregion
		#region	Set
		public event SetHandler OnSetEvent
		{
			add	{mobjSetAction += value;}
			remove{mobjSetAction-= value;}
		}

		public event SetHandler OnSetCompleteEvent
		{
			add	{mobjSetCompleteAction+= value;}
			remove	{mobjSetCompleteAction-= value;}
		}

		#endregion
		#endregion

		#region	CollectionBase overrides
		/// <summary>
		/// CollectionBase runs this before emptying the list, so the items are still present here.
		/// </summary>
		protected override void OnClear()
		{
			if (mobjClearAction != null)
				mobjClearAction();
			// Index -1 marks that the event concerns the whole list, not one slot.
			FireCollectionChanged(CollectionEvents.Clear, -1, null, null);
		}

		protected override void OnClearComplete()
		{
			if (mobjClearCompleteAction != null)
				mobjClearCompleteAction();
			FireCollectionChanged(CollectionEvents.ClearComplete, -1, null, null);
		}

		/// <summary>
		/// An exception thrown from a handler here propagates out of Add/Insert before the item is
		/// stored.
		/// </summary>
		protected override void OnInsert(int index, Object value)
		{
			if (mobjInsertAction != null)
				mobjInsertAction(index, value);
			FireCollectionChanged(CollectionEvents.Insert, index, value, null);
		}

		/// <summary>
		/// Runs after the item is stored; CollectionBase rolls back the insertion if this throws.
		/// </summary>
		protected override void OnInsertComplete(int index, Object value)
		{
			if (mobjInsertCompleteAction != null)
				mobjInsertCompleteAction(index, value);
			FireCollectionChanged(CollectionEvents.InsertComplete, index, value, null);
		}

		protected override void OnRemove(int index, Object value)
		{
			if (mobjRemoveAction != null)
				mobjRemoveAction(index, value);
			// The removed item is passed as the old value, so subscribers receive (index, value,
			// null).
			FireCollectionChanged(CollectionEvents.Remove, index, null, value);
		}

		protected override void OnRemoveComplete(int index, Object value)
		{
			if (mobjRemoveCompleteAction != null)
				mobjRemoveCompleteAction(index, value);
			FireCollectionChanged(CollectionEvents.RemoveComplete, index, null, value);
		}

		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			if (mobjSetAction != null)
				mobjSetAction(index, oldValue, newValue);
			// Arguments are given as new then old to match FireCollectionChanged's order;
			// subscribers still receive oldValue before newValue.
			FireCollectionChanged(CollectionEvents.Set, index, newValue, oldValue);
		}

		protected override void OnSetComplete(int index, Object oldValue, Object newValue)
		{
			if (mobjSetCompleteAction != null)
				mobjSetCompleteAction(index, oldValue, newValue);
			FireCollectionChanged(CollectionEvents.SetComplete, index, newValue, oldValue);
		}
		#endregion
	}
}
