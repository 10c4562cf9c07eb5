/*
 * Keeps at most one handler per key and calls it by key. The indexer replaces any handler already
 * set for a key, and assigning null removes the entry, so Count only counts keys that have
 * handlers. Invoke throws for an unregistered key, while TryInvoke returns false.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Shared.Classes
{
	public class KeyEventHandler<TKey>
	{
		public delegate void Handler(object sender, TKey key);

		private readonly IDictionary<TKey, Handler> _dicHandler;

		public int Count
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _dicHandler.Count; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public KeyEventHandler()
		{
			_dicHandler = new Dictionary<TKey, Handler>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Invoke(TKey key, object sender)
		{
			_dicHandler[key](sender, key);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TryInvoke(TKey key, object sender)
		{
			Handler invoke;
			if (_dicHandler.TryGetValue(key, out invoke))
			{
				invoke(sender, key);
				return true;
			}
			return false;
		}

		public Handler this[TKey key]
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				Handler res;
				// Yields null when no handler is registered for the key.
				_dicHandler.TryGetValue(key, out res);
				return res;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (value == null)
					_dicHandler.Remove(key);
				else
					_dicHandler[key] = value;
			}
		}
	}
}
