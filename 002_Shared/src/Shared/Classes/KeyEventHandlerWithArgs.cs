/*
 * Keeps at most one handler per key and calls it with the key and an argument value. Setting a key
 * through the indexer replaces its handler, and setting null removes it. Invoke throws for an
 * unregistered key, while both TryInvoke overloads return false.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Shared.Classes
{
	public class KeyEventHandler<TKey, TArgs>
	{
		public delegate void Handler(object sender, TKey key, TArgs args);

		private readonly IDictionary<TKey, Handler> _dic;

		public int Count
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _dic.Count; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public KeyEventHandler()
		{
			_dic = new Dictionary<TKey, Handler>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Invoke(TKey key, object sender, TArgs args)
		{
			_dic[key](sender, key, args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TryInvoke(TKey key, object sender, TArgs args)
		{
			Handler invoke;
			if (_dic.TryGetValue(key, out invoke))
			{
				invoke(sender, key, args);
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ContainsInvocation(TKey key)
		{
			return _dic.ContainsKey(key);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TryInvoke(TKey key, object sender)
		{
			Handler invoke;
			if (_dic.TryGetValue(key, out invoke))
			{
				// Calls the handler with default(TArgs), e.g. null for a reference type or 0 for
				// int.
				invoke(sender, key, default(TArgs));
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
				// Yields null when no handler is registered, which matches what ContainsInvocation
				// reports.
				_dic.TryGetValue(key, out res);
				return res;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (value == null)
					_dic.Remove(key);
				else
					_dic[key] = value;
			}
		}
	}
}
